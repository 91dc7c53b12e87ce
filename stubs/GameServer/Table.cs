// Stand-in for the game server's tables: a room opened for an invitation code it does not know yet
// (the code's last digit picks the blind set), seats, buy-ins and the host's limits, the button and
// blinds, hole cards, turn order, flop, turn and river, side pots, settlement with the winner found
// by the client's own CardUtility, the 7-2 bonus and the next hand; a bot that checks or calls when
// one player sits alone; time bank, shown cards, stand up, keep seat, leave, host operations, the
// black list, emotes and the game record when the host dismisses the room. The code's tens digit
// adds options: 1 a straddle (the seat after the big blind puts in two big blinds when three or more
// play), 2 insurance and 4 squeezing, both before the turn and the river of a board that runs out
// with fewer than two who can still bet: the one ahead may insure, then the one behind squeezes the
// card; no request to buy or to move the card is known, so each ends when its time is up.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using CfgDef;
using GameProtocol;

namespace GameServer
{
    public partial class Server
    {
        /// <summary>Seconds a player has to act before the server checks, or folds, for them.</summary>
        public int TurnSeconds = 20;
        /// <summary>Milliseconds the bot waits before it acts.</summary>
        public int BotDelayMs = 800;
        /// <summary>Milliseconds between a settlement and the next hand.</summary>
        public int NextHandDelayMs = 3000;
        /// <summary>
        /// Cards the next hand deals before the shuffled deck: two to each player in turn from the seat
        /// after the button, then flop, turn and river (cards are rank × 10 + suit, rank 2-14, suit 1-4).
        /// </summary>
        public readonly List<int> StackedCards = new List<int>();
        /// <summary>Seconds the one ahead has to buy insurance, and the one behind to squeeze a card.</summary>
        public int InsuranceSeconds = 15, SqueezeSeconds = 10;

        const int SEAT_COUNT = 6;
        const int DELAY_SECONDS = 20;   // one extra time
        // CardUtility's type names, weakest first
        static readonly string[] HAND_TYPES = { "高牌", "一对", "两对", "三条", "顺子", "同花", "葫芦", "四条", "同花顺", "皇家同花顺" };
        const int HAND_TYPE_TEXT = 20000060;    // the language table's ids of those names

        class Table
        {
            public RoomInfo info;   // the whole room, every hole card included; ViewFor hides what a player may not see
            public CFG_BetSet blind;
            public readonly Dictionary<int, RoleInfoInRoom> members = new Dictionary<int, RoleInfoInRoom>();   // everyone who entered, also after leaving
            public readonly Dictionary<int, RoleRecordInRoom> records = new Dictionary<int, RoleRecordInRoom>();
            public readonly HashSet<int> away = new HashSet<int>();          // keeping their seat
            public readonly HashSet<int> allowed = new HashSet<int>();       // let in by the host
            public readonly Dictionary<int, int> shown = new Dictionary<int, int>();   // seat → cards shown (bit 0 the first)
            public readonly HashSet<int> showdown = new HashSet<int>();      // seats whose cards were opened at settlement
            public readonly HashSet<int> toAct = new HashSet<int>();         // seats still to act this round
            public readonly Dictionary<int, int> delays = new Dictionary<int, int>();  // role → extra times this hand
            public readonly List<int> deck = new List<int>();
            public int code, dealer = -1, highest, minRaise, handNum, maxPot, startTime, serial, botId;
            public bool handRunning, insurance, squeeze;
            public int paused;      // before a card of a board that runs out: 1 insured, 2 squeezed
            public Timer timer;
        }

        readonly Dictionary<int, Table> tablesByCode = new Dictionary<int, Table>();
        readonly Dictionary<int, Table> tablesById = new Dictionary<int, Table>();
        readonly Random shuffle = new Random();
        int nextRoomId = Now - 1700000000;     // room ids (and the clients' review files named by them) differ from run to run
        List<CFG_BetSet> blindSets;
        List<CFG_BuyBlindCost> buyCosts;
        List<CFG_Delay> delayCosts;
        List<CFG_Action> emotes;

        void RegisterTable()
        {
            blindSets = Cfg.ConfLoader.LoadRows<CFG_BetSet>("BlindSet");
            buyCosts = Cfg.ConfLoader.LoadRows<CFG_BuyBlindCost>("BuyBlindCost");
            delayCosts = Cfg.ConfLoader.LoadRows<CFG_Delay>("Delay");
            emotes = Cfg.ConfLoader.LoadRows<CFG_Action>("Action");
            On<EnterRoom_Req>(OnEnterRoom);
            On<GetRoomInfo_Req>(OnGetRoomInfo);
            On<ApplyEnterRoom_Res>(OnEnterAnswer);
            On<SitDown_Req>(OnSitDown);
            On<BuyJettons_Req>(OnBuyJettons);
            On<ApplyMaxBuy_Req>(OnApplyMaxBuy);
            On<ApplyMaxBuyToHouseOwner_Res>(OnMaxBuyAnswer);
            On<HOSetRoleMaxBuy_Req>((s, req) => SetMaxBuy(s, req.role_id, req.new_maxbuy < -1 ? int.MinValue : req.new_maxbuy));
            On<OperGame_Req>(OnOperGame);
            On<OperOption_Req>(OnOperOption);
            On<HouseOwnerOper_Req>(OnHouseOwnerOper);
            On<InsertBlackList_Req>(OnBlackList);
            On<ShowPoker_Req>(OnShowPoker);
            On<ApplyDelay_Req>(OnApplyDelay);
            On<ChatInRoom_Req>(OnChatInRoom);
        }

        #region rooms and members
        // The room the role is in now
        Table TableOf(int roleId)
        {
            foreach (Table t in tablesById.Values)
                if (t.info.roleinfo.Exists(r => r.id == roleId)) return t;
            return null;
        }

        static PosInfo SeatOf(Table t, int roleId)
        {
            return t.info.pos.Find(p => RoleAt(p) == roleId && (p.roleid_cur == roleId || t.handRunning));
        }

        // The player of the seat: the one sitting, or the one who stood up from this hand
        static int RoleAt(PosInfo p)
        {
            return p.roleid_cur != 0 ? p.roleid_cur : p.roleid_pre;
        }

        static bool InHand(PosInfo p)
        {
            return p.roleStatus == RoleStatus.RS_GAME_PLAY || p.roleStatus == RoleStatus.RoleStatus_Allin;
        }

        static int MaxCarry(Table t)
        {
            return (t.info.option.small_buy / 50 + 8) * 50 * t.blind.m_BigBlind;
        }

        void ToRoom(Table t, object message, int except = 0)
        {
            foreach (RoleInfoInRoom r in t.info.roleinfo)
            {
                Session s = r.id == except ? null : SessionOf(r.id);
                if (s != null) s.Send(message, t.info.roomid);
            }
        }

        // What a player sees of the room: their own cards, and others' only once shown after the hand
        RoomInfo ViewFor(Table t, int viewer)
        {
            RoomInfo view = ProtoBuf.Serializer.DeepClone(t.info);
            foreach (PosInfo p in view.pos)
            {
                int mask = 0;
                if (RoleAt(p) == viewer) mask = 15;
                else if (!t.handRunning && t.showdown.Contains(p.posid)) mask = 15;
                else if (!t.handRunning) t.shown.TryGetValue(p.posid, out mask);
                if ((mask & 1) == 0) p.hand1 = 0;
                if ((mask & 2) == 0) p.hand2 = 0;
                if ((mask & 4) == 0) p.hand3 = 0;
                if ((mask & 8) == 0) p.hand4 = 0;
            }
            return view;
        }

        void SendRoomInfo(Table t)
        {
            foreach (RoleInfoInRoom r in t.info.roleinfo)
            {
                Session s = SessionOf(r.id);
                if (s != null) s.Send(new BroadcastRoomInfo { roominfo = ViewFor(t, r.id), time = Now }, t.info.roomid);
            }
        }

        void PushTreasure(RoleInfo role)
        {
            Session s = SessionOf(role.roleid);
            if (s == null) return;
            s.Send(new PropsChange { type = PropsType.EN_GOLD, newnum = role.roletreasure.gold });
            s.Send(new PropsChange { type = PropsType.EN_DIAMOND, newnum = role.roletreasure.diamond });
        }

        Table OpenTable(int code, RoleInfo owner)
        {
            Table t = new Table { code = code };
            int para = code % 10, options = code / 10 % 10;
            t.blind = blindSets.Find(b => b.m_idx == para) ?? blindSets.Find(b => b.m_idx == 4);
            t.insurance = (options & 2) != 0;
            t.squeeze = (options & 4) != 0;
            t.info = new RoomInfo
            {
                roomid = nextRoomId++,
                owner_id = owner.roleid,
                oper_pos = -1,
                room_status = (int)RoomStatus.RST_Waitting,
                option = new RoomOptions { name = owner.rolebaseinfo.name + "的牌局", para_id = t.blind.m_idx, small_buy = 100, game_type = GameType.TEXAS, voice = true, straddle = (options & 1) != 0 },
                potinfo = new PotInfo(),
            };
            for (int i = 0; i < SEAT_COUNT; i++) t.info.pos.Add(new PosInfo { posid = i });
            tablesByCode[code] = t;
            tablesById[t.info.roomid] = t;
            // A room opened by a club's founder is a game of that club.
            Club club = clubs.Values.FirstOrDefault(c => c.IsFounder(owner.roleid));
            if (club != null)
            {
                t.info.club_id = club.Info.club_id;
                ClubRoomOpened(new Discover_Runing { club_id = club.Info.club_id, room_id = t.info.roomid, builder_id = owner.roleid, builder_name = owner.rolebaseinfo.name });
            }
            return t;
        }

        RoleInfoInRoom JoinTable(Table t, RoleInfo role)
        {
            RoleInfoInRoom member;
            if (!t.members.TryGetValue(role.roleid, out member))
            {
                member = new RoleInfoInRoom { id = role.roleid, name = role.rolebaseinfo.name, icon = role.rolebaseinfo.icon, position = -1, maxbuy = -1 };
                t.members[role.roleid] = member;
                t.records[role.roleid] = new RoleRecordInRoom { roleid = role.roleid, rolename = member.name, icon = member.icon };
            }
            member.ban &= ~1;
            t.info.roleinfo.Add(member);
            return member;
        }

        void OnEnterRoom(Session s, EnterRoom_Req req)
        {
            RoleInfo role = RoleById(s.RoleId);
            if (role == null) return;
            Table t;
            if (!tablesByCode.TryGetValue(req.invitation_code, out t)) t = OpenTable(req.invitation_code, role);
            bool present = t.info.roleinfo.Exists(r => r.id == role.roleid);
            RoleInfoInRoom member;
            bool kicked = t.members.TryGetValue(role.roleid, out member) && (member.ban & 1) != 0;
            if (!present && role.roleid != t.info.owner_id && (t.info.option.stranger || kicked) && !t.allowed.Remove(role.roleid))
            {
                // a locked room, or a kicked player: the host decides
                Session owner = SessionOf(t.info.owner_id);
                if (owner != null)
                    owner.Send(new ApplyEnterRoom_Req { applyer_id = role.roleid, applyer_name = role.rolebaseinfo.name, room_id = t.info.roomid, room_name = t.info.option.name }, t.info.roomid);
                s.Send(new EnterRoom_Res { code = 202030, room_id = t.info.roomid });
                return;
            }
            // one room at a time: a room still held is left
            foreach (Table other in tablesById.Values.ToList())
            {
                RoleInfoInRoom there = other == t ? null : other.info.roleinfo.Find(r => r.id == role.roleid);
                if (there != null) Leave(other, there, OptionType.LEAVE_ROOM, there.id);
            }
            if (!present) ToRoom(t, new EnterRoom { info = JoinTable(t, role) }, role.roleid);
            s.Send(new EnterRoom_Res { code = 0, room_id = t.info.roomid, info = ViewFor(t, role.roleid) }, t.info.roomid);
        }

        void OnGetRoomInfo(Session s, GetRoomInfo_Req req)
        {
            Table t;
            if (tablesById.TryGetValue(req.roomid, out t)) s.Send(new GetRoomInfo_Res { code = 0, roominfo = ViewFor(t, s.RoleId) }, req.roomid);
            else s.Send(new GetRoomInfo_Res { code = 201001 }, req.roomid);
        }

        // The host lets a player in, or not
        void OnEnterAnswer(Session s, ApplyEnterRoom_Res res)
        {
            Table t;
            if (!tablesById.TryGetValue(res.room_id, out t) || t.info.owner_id != s.RoleId) return;
            if (res.code == 0) t.allowed.Add(res.applyer_id);
            Session applyer = SessionOf(res.applyer_id);
            if (applyer != null) applyer.Send(new ApplyEnterRoom { code = res.code, room_id = res.room_id }, res.room_id);
        }
        #endregion

        #region seats and chips
        void OnSitDown(Session s, SitDown_Req req)
        {
            Table t = TableOf(s.RoleId);
            if (t == null)
            {
                s.Send(new SitDown_Res { code = 201001 });
                return;
            }
            RoleInfoInRoom me = t.members[s.RoleId];
            PosInfo pos = t.info.pos.Find(p => p.posid == req.pos);
            int code = 0;
            if (pos == null || me.position != -1 || (me.ban & 2) != 0) code = 100002;
            else if (pos.roleid_cur != 0 || (t.handRunning && pos.roleStatus != 0)) code = 202010;
            else if (me.jetton < t.blind.m_BigBlind) code = 202011;
            if (code != 0)
            {
                s.Send(new SitDown_Res { code = code, pos = req.pos }, t.info.roomid);
                return;
            }
            if (!t.handRunning)
                ClearSeat(pos);
            pos.roleid_cur = me.id;
            me.position = pos.posid;
            s.Send(new SitDown_Res { code = 0, pos = pos.posid, time = Now }, t.info.roomid);
            ToRoom(t, new SitDown { roleid = me.id, topos = pos.posid }, me.id);
            TryStartHand(t);
        }

        static void ClearSeat(PosInfo p)
        {
            p.bet = p.num = p.hand1 = p.hand2 = p.hand3 = p.hand4 = 0;
            p.isallin = false;
            p.roleStatus = 0;
            p.status = PosStatus.PS_NOSEE;
            p.roleid_pre = 0;
        }

        long BuyCost(int num)
        {
            long cost = 0;
            foreach (CFG_BuyBlindCost row in buyCosts.OrderBy(r => r.m_Buy))
                if (num >= row.m_Buy) cost = row.m_Cost;
            return cost;
        }

        void OnBuyJettons(Session s, BuyJettons_Req req)
        {
            Table t = TableOf(s.RoleId);
            if (t == null)
                s.Send(new BuyJettons_Res { code = 201001 });
            else
                BuyChips(t, s, t.members[s.RoleId], req.num, req.position);
        }

        // Chips for gold (and the fee), within the room's cap and the player's limit
        void BuyChips(Table t, Session s, RoleInfoInRoom me, int num, int position)
        {
            RoleInfo role = RoleById(me.id);
            long cost = num + BuyCost(num);
            if (num <= 0 || role.roletreasure.gold < cost || me.jetton + num > MaxCarry(t) || (me.maxbuy != -1 && me.total + num > me.maxbuy))
            {
                s.Send(new BuyJettons_Res { code = 100002, num = num, position = position }, t.info.roomid);
                return;
            }
            role.roletreasure.gold -= (int)cost;
            me.jetton += num;
            me.total += num;
            t.records[me.id].buy += num;
            PushTreasure(role);
            s.Send(new BuyJettons_Res { code = 0, num = num, position = position, time = Now }, t.info.roomid);
            foreach (RoleInfoInRoom r in t.info.roleinfo)
            {
                Session other = r.id == me.id ? null : SessionOf(r.id);
                if (other != null) other.Send(new BuyJettons { position = me.position, roominfo = ViewFor(t, r.id), time = Now }, t.info.roomid);
            }
            TryStartHand(t);
        }

        // Above the personal limit: the host is asked (the host's own asking raises it at once); the
        // request is taken with the limit as it is
        void OnApplyMaxBuy(Session s, ApplyMaxBuy_Req req)
        {
            Table t = TableOf(s.RoleId);
            if (t == null || req.newMax <= 0)
            {
                s.Send(new ApplyMaxBuy_Res { code = 100002 });
                return;
            }
            RoleInfoInRoom me = t.members[s.RoleId];
            if (me.id != t.info.owner_id)
            {
                Session owner = SessionOf(t.info.owner_id);
                if (owner != null)
                    owner.Send(new ApplyMaxBuyToHouseOwner_Req { applyerid = me.id, name = me.name, curBuy = me.total, curMax = me.maxbuy, newMax = req.newMax, room_name = t.info.option.name }, t.info.roomid);
            }
            else
                me.maxbuy = req.newMax;
            s.Send(new ApplyMaxBuy_Res { code = 0, newMax = me.maxbuy }, t.info.roomid);
        }

        // The host answers: agreed, the limit is raised and the chips asked for (up to it) are bought;
        // refused, the player is told (202022)
        void OnMaxBuyAnswer(Session s, ApplyMaxBuyToHouseOwner_Res res)
        {
            RoleInfoInRoom role = SetMaxBuy(s, res.applyerid, res.code == 0 ? res.newMax : -2);
            Session player = role == null ? null : SessionOf(role.id);
            if (player == null) return;
            if (res.code != 0)
                player.Send(new ApplyMaxBuy_Res { code = 202022 }, TableOf(s.RoleId).info.roomid);
            else if (role.maxbuy > role.total)
                BuyChips(TableOf(s.RoleId), player, role, role.maxbuy - role.total, role.position);
        }

        // The host sets a player's limit (-1 none; -2 leaves it); the player, or null when refused
        RoleInfoInRoom SetMaxBuy(Session s, int roleId, int newMax)
        {
            Table t = TableOf(s.RoleId);
            RoleInfoInRoom role;
            if (t == null || t.info.owner_id != s.RoleId || !t.members.TryGetValue(roleId, out role) || newMax < -2)
            {
                s.Send(new HOSetRoleMaxBuy_Res { code = 100002, role_id = roleId });
                return null;
            }
            if (newMax == -2) return role;
            role.maxbuy = newMax;
            s.Send(new HOSetRoleMaxBuy_Res { code = 0, role_id = roleId, new_maxbuy = newMax }, t.info.roomid);
            Session player = roleId == s.RoleId ? null : SessionOf(roleId);
            if (player != null) player.Send(new HOSetRoleMaxBuy { new_maxbuy = newMax }, t.info.roomid);
            return role;
        }

        void OnOperOption(Session s, OperOption_Req req)
        {
            Table t = TableOf(s.RoleId);
            if (t == null)
            {
                s.Send(new OperOption_Res { code = 201001, type = req.type });
                return;
            }
            RoleInfoInRoom me = t.members[s.RoleId];
            bool seated = me.position != -1;
            if (!seated && req.type != OptionType.LEAVE_ROOM)
            {
                s.Send(new OperOption_Res { code = 100002, type = req.type }, t.info.roomid);
                return;
            }
            if (req.type == OptionType.KEEP_SEAT) t.away.Add(me.id);
            if (req.type == OptionType.CANCEL_KEEP_SEAT) t.away.Remove(me.id);
            bool leaves = req.type == OptionType.STAND_UP || req.type == OptionType.LEAVE_ROOM;
            PosInfo folded = leaves && seated ? Unseat(t, me) : null;
            s.Send(new OperOption_Res { code = 0, type = req.type, time = Now }, t.info.roomid);
            ToRoom(t, new OperOption { roleid = me.id, type = req.type, time = Now }, me.id);
            AfterLeave(t, me, req.type, folded);
            if (req.type == OptionType.CANCEL_KEEP_SEAT) TryStartHand(t);
        }

        // The player leaves the seat; one still in the hand folds first (an all-in stays in it).
        // Returns the seat that folded, for AfterFold once everyone is told.
        PosInfo Unseat(Table t, RoleInfoInRoom role)
        {
            PosInfo p = t.info.pos.Find(x => x.roleid_cur == role.id);
            role.position = -1;
            t.away.Remove(role.id);
            if (p == null) return null;
            p.roleid_cur = 0;
            if (!t.handRunning || p.roleStatus == 0)
            {
                ClearSeat(p);
                return null;
            }
            p.roleid_pre = role.id;
            if (p.roleStatus != RoleStatus.RS_GAME_PLAY) return null;
            p.roleStatus = RoleStatus.FOLD;
            t.toAct.Remove(p.posid);
            ToRoom(t, new OperGame { position = p.posid, type = OperType.Oper_FOLD, time = Now });
            return p;
        }

        void AfterFold(Table t, PosInfo p)
        {
            if (p == null || !t.handRunning) return;
            if (t.info.pos.Count(InHand) <= 1 || t.info.oper_pos == p.posid) Advance(t, p.posid);
            else SendRoomInfo(t);
        }

        void OnBlackList(Session s, InsertBlackList_Req req)
        {
            Table t = TableOf(s.RoleId);
            RoleInfoInRoom target = t == null ? null : t.info.roleinfo.Find(r => r.id == req.roleid);
            if (target == null || t.info.owner_id != s.RoleId || req.roleid == s.RoleId)
            {
                s.Send(new InsertBlackList_Res { code = 100002, roleid = req.roleid, ban = req.ban });
                return;
            }
            target.ban = req.ban;
            s.Send(new InsertBlackList_Res { code = 0, roleid = target.id, ban = target.ban, time = Now }, t.info.roomid);
            ToRoom(t, new InsertBlackList { roleid = target.id, ban = target.ban, time = Now }, s.RoleId);
            if ((req.ban & 1) != 0) Leave(t, target, OptionType.LEAVE_ROOM, 0);
            else if ((req.ban & 2) != 0 && target.position != -1) Leave(t, target, OptionType.STAND_UP, 0);
        }

        // Stands the player up (folding a hand still played) or takes it out of the room, and tells the room
        void Leave(Table t, RoleInfoInRoom m, OptionType type, int except)
        {
            PosInfo folded = m.position != -1 ? Unseat(t, m) : null;
            ToRoom(t, new OperOption { roleid = m.id, type = type, time = Now }, except);
            AfterLeave(t, m, type, folded);
        }

        // Once the room is told: one who left the room is gone, the hand goes on without a seat that
        // folded, and with no hand running the room's info shows the seat free again.
        void AfterLeave(Table t, RoleInfoInRoom m, OptionType type, PosInfo folded)
        {
            if (type == OptionType.LEAVE_ROOM) t.info.roleinfo.Remove(m);
            AfterFold(t, folded);
            if (type == OptionType.STAND_UP && !t.handRunning) SendRoomInfo(t);
        }
        #endregion

        #region host
        void OnHouseOwnerOper(Session s, HouseOwnerOper_Req req)
        {
            Table t = TableOf(s.RoleId);
            RoomInfo r = t == null ? null : t.info;
            RoomStatus status = r == null ? RoomStatus.RST_GameOver : (RoomStatus)r.room_status;
            bool ok = r != null && r.owner_id == s.RoleId;
            switch (req.oper)
            {
                case OperTypeByHouseOwner.START: ok &= status == RoomStatus.RST_Waitting; break;
                case OperTypeByHouseOwner.PAUSE: ok &= status == RoomStatus.RST_Playing; break;
                case OperTypeByHouseOwner.RESUME: ok &= status == RoomStatus.RST_Pause; break;
            }
            if (!ok)
            {
                s.Send(new HouseOwnerOper_Res { code = 100002, oper = req.oper });
                return;
            }
            switch (req.oper)
            {
                case OperTypeByHouseOwner.START:
                    t.startTime = Now;
                    r.room_status = (int)RoomStatus.RST_Playing;
                    break;
                case OperTypeByHouseOwner.RESUME:
                    r.room_status = (int)RoomStatus.RST_Playing;
                    break;
                case OperTypeByHouseOwner.PAUSE:
                    r.room_status = (int)RoomStatus.RST_Pause;
                    break;
                case OperTypeByHouseOwner.BAN_CHAT:
                case OperTypeByHouseOwner.ALLOW_CHAT:
                    r.option.voice = req.oper == OperTypeByHouseOwner.ALLOW_CHAT;
                    break;
                case OperTypeByHouseOwner.LOCK_ROOM:
                case OperTypeByHouseOwner.UNLOCK_ROOM:
                    r.option.stranger = req.oper == OperTypeByHouseOwner.LOCK_ROOM;
                    break;
                case OperTypeByHouseOwner.DISMISS:
                    EndGame(t);
                    break;
            }
            s.Send(new HouseOwnerOper_Res { code = 0, oper = req.oper }, r.roomid);
            ToRoom(t, new HouseOwnerOper { oper = req.oper }, s.RoleId);
            if (req.oper == OperTypeByHouseOwner.START || req.oper == OperTypeByHouseOwner.RESUME) TryStartHand(t);
        }

        // The room ends: bets of a running hand go back, everyone gets the record, chips turn back into gold
        void EndGame(Table t)
        {
            t.serial++;
            if (t.timer != null) t.timer.Dispose();
            RoomInfo r = t.info;
            foreach (PosInfo p in r.pos)
                if (t.handRunning && p.bet > 0) t.members[RoleAt(p)].jetton += p.bet;
            r.room_status = (int)RoomStatus.RST_GameOver;
            RoleInfo owner = RoleById(r.owner_id);
            RoomRecord record = new RoomRecord
            {
                roomid = r.roomid,
                roomname = r.option.name,
                honame = owner != null ? owner.rolebaseinfo.name : string.Empty,
                sb = t.blind.m_SmallBlind,
                bb = t.blind.m_BigBlind,
                ante = r.option.ante,
                straddle = r.option.straddle,
                game_type = r.option.game_type,
                starttime = t.startTime != 0 ? t.startTime : Now,
                end_time = Now,
                totalhand = t.handNum,
                max_pot = t.maxPot,
            };
            foreach (RoleRecordInRoom rec in t.records.Values)
            {
                RoleInfoInRoom m = t.members[rec.roleid];
                rec.result = m.jetton - m.total;
                record.totalbuy += rec.buy;
                record.roleinfo.Add(rec);
            }
            record.pos_num = record.roleinfo.Count;
            record.clubid = r.club_id;
            if (r.club_id != 0) ClubGameOver(record);     // the record gets the club's name
            ToRoom(t, new BroadcastGameRecord { result = record });
            foreach (RoleInfoInRoom m in t.members.Values)
            {
                RoleInfo role = RoleById(m.id);
                if (role == null || m.id == t.botId) continue;
                role.roletreasure.gold += m.jetton;
                m.jetton = 0;
                PushTreasure(role);
            }
            tablesByCode.Remove(t.code);
            tablesById.Remove(r.roomid);
        }
        #endregion

        #region the hand
        // Runs action under the lock after ms, unless something else was scheduled for the room since
        void ScheduleRoom(Table t, int ms, Action action)
        {
            if (t.timer != null) t.timer.Dispose();
            int serial = ++t.serial;
            t.timer = new Timer(_ =>
            {
                lock (state)
                {
                    if (serial == t.serial && tablesById.ContainsKey(t.info.roomid)) action();
                }
            }, null, Math.Max(0, ms), Timeout.Infinite);
        }

        List<PosInfo> ReadySeats(Table t)
        {
            return t.info.pos.FindAll(p => p.roleid_cur != 0 && t.members[p.roleid_cur].jetton > 0 && !t.away.Contains(p.roleid_cur));
        }

        void TryStartHand(Table t)
        {
            if (t.handRunning || t.info.room_status != (int)RoomStatus.RST_Playing) return;
            RoleInfoInRoom bot;
            if (t.members.TryGetValue(t.botId, out bot) && bot.position != -1 && bot.jetton == 0)
            {
                bot.jetton += MaxCarry(t);
                bot.total += MaxCarry(t);
                t.records[bot.id].buy += MaxCarry(t);
            }
            if (ReadySeats(t).Count == 1 && t.botId == 0) SeatBot(t);
            if (ReadySeats(t).Count >= 2) StartHand(t);
        }

        // A player alone at the table gets a bot opposite
        void SeatBot(Table t)
        {
            RoleInfo role = RoleOf("bot" + t.info.roomid);
            role.rolebaseinfo.name = "机器人";
            RoleInfoInRoom bot = JoinTable(t, role);
            bot.jetton = bot.total = MaxCarry(t);
            t.records[bot.id].buy = bot.total;
            t.botId = bot.id;
            ToRoom(t, new EnterRoom { info = bot });
            int player = ReadySeats(t)[0].posid;
            for (int i = 0; i < SEAT_COUNT; i++)
            {
                PosInfo p = t.info.pos[(player + SEAT_COUNT / 2 + i) % SEAT_COUNT];
                if (p.roleid_cur != 0) continue;
                ClearSeat(p);
                p.roleid_cur = bot.id;
                bot.position = p.posid;
                ToRoom(t, new SitDown { roleid = bot.id, topos = p.posid });
                return;
            }
        }

        // The next seat after from, clockwise, that the condition takes
        int NextSeat(Table t, int from, Func<PosInfo, bool> take)
        {
            for (int i = 1; i <= SEAT_COUNT; i++)
            {
                PosInfo p = t.info.pos[((from + i) % SEAT_COUNT + SEAT_COUNT) % SEAT_COUNT];
                if (take(p)) return p.posid;
            }
            return -1;
        }

        void StartHand(Table t)
        {
            RoomInfo r = t.info;
            foreach (PosInfo p in r.pos) ClearSeat(p);
            List<PosInfo> ready = ReadySeats(t);
            foreach (PosInfo p in ready)
            {
                p.roleStatus = RoleStatus.RS_GAME_PLAY;
                p.status = PosStatus.PosState_Play;
                t.records[p.roleid_cur].hand++;
            }
            t.handRunning = true;
            t.handNum++;
            t.paused = 0;
            t.showdown.Clear();
            t.shown.Clear();
            t.delays.Clear();
            r.potinfo = new PotInfo();
            r.game_status = GameStatus.GST_Shuffle;

            t.deck.Clear();
            t.deck.AddRange(StackedCards);
            StackedCards.Clear();
            List<int> rest = new List<int>();
            for (int rank = 2; rank <= 14; rank++)
                for (int suit = 1; suit <= 4; suit++)
                    if (!t.deck.Contains(rank * 10 + suit)) rest.Add(rank * 10 + suit);
            t.deck.AddRange(rest.OrderBy(c => shuffle.Next()));

            t.dealer = NextSeat(t, t.dealer, InHand);
            int sb = ready.Count == 2 ? t.dealer : NextSeat(t, t.dealer, InHand);
            int bb = NextSeat(t, sb, InHand);
            for (int seat = NextSeat(t, t.dealer, InHand), n = 0; n < ready.Count; seat = NextSeat(t, seat, InHand), n++)
            {
                r.pos[seat].hand1 = DrawCard(t);
                r.pos[seat].hand2 = DrawCard(t);
            }
            PutChips(t, r.pos[sb], t.blind.m_SmallBlind);
            PutChips(t, r.pos[bb], t.blind.m_BigBlind);
            int straddle = r.option.straddle && ready.Count >= 3 ? NextSeat(t, bb, InHand) : -1;
            if (straddle != -1) PutChips(t, r.pos[straddle], 2 * t.blind.m_BigBlind);
            t.highest = r.pos.Max(p => p.num);
            t.minRaise = t.blind.m_BigBlind;
            t.toAct.Clear();
            foreach (PosInfo p in ready)
                if (!p.isallin) t.toAct.Add(p.posid);

            int first = NextSeat(t, straddle != -1 ? straddle : bb, p => t.toAct.Contains(p.posid));
            // the blinds may put everyone but one all in
            bool runout = first == -1 || (t.toAct.Count == 1 && r.pos[first].num >= t.highest);
            r.oper_pos = -1;
            if (!runout) SetTurn(t, first);
            SendRoomInfo(t);
            if (straddle != -1) ToRoom(t, new ChooseStraddle { pos = straddle });
            DealHands(t);
            if (runout) NextStreet(t);
        }

        void DealHands(Table t)
        {
            foreach (PosInfo p in t.info.pos)
            {
                Session s = InHand(p) ? SessionOf(RoleAt(p)) : null;
                if (s != null) s.Send(new Deal { type = (int)GameStatus.GST_Shuffle, card = { p.hand1, p.hand2 }, time = Now }, t.info.roomid);
            }
        }

        int DrawCard(Table t)
        {
            int card = t.deck[0];
            t.deck.RemoveAt(0);
            return card;
        }

        // The seat puts chips in (at most all it has)
        static int PutChips(Table t, PosInfo p, int num)
        {
            RoleInfoInRoom m = t.members[RoleAt(p)];
            num = Math.Min(num, m.jetton);
            m.jetton -= num;
            p.num += num;
            p.bet += num;
            if (m.jetton == 0 && InHand(p))
            {
                p.isallin = true;
                p.roleStatus = RoleStatus.RoleStatus_Allin;
                t.toAct.Remove(p.posid);
            }
            return num;
        }

        void SetTurn(Table t, int posid)
        {
            t.info.oper_pos = posid;
            t.info.oper_endtime = Now + TurnSeconds;
            ScheduleTurn(t);
        }

        // The bot acts after a moment; a player who lets the time run out checks, or folds
        void ScheduleTurn(Table t)
        {
            PosInfo p = t.info.pos[t.info.oper_pos];
            bool bot = RoleAt(p) == t.botId;
            ScheduleRoom(t, bot ? BotDelayMs : (t.info.oper_endtime - Now) * 1000, () =>
            {
                int call = t.highest - p.num;
                if (bot && call > 0) Act(t, p, OperType.Oper_CALL, Math.Min(call, t.members[t.botId].jetton));
                else Act(t, p, call > 0 ? OperType.Oper_FOLD : OperType.Oper_CHECK, 0);
            });
        }

        void OnOperGame(Session s, OperGame_Req req)
        {
            Table t = TableOf(s.RoleId);
            PosInfo p = t == null ? null : SeatOf(t, s.RoleId);
            int code = p == null || !t.handRunning || t.info.oper_pos != p.posid ? 100002 : Act(t, p, req.type, req.num);
            if (code != 0) s.Send(new OperGame_Res { code = code, type = req.type, num = req.num }, t == null ? -1 : t.info.roomid);
        }

        /// <summary>The seat on turn acts; num is the chips this action puts in. 0 when done, else the error code.</summary>
        int Act(Table t, PosInfo p, OperType type, int num)
        {
            int chips = t.members[RoleAt(p)].jetton;
            int call = t.highest - p.num;
            switch (type)
            {
                case OperType.Oper_FOLD:
                    num = 0;
                    break;
                case OperType.Oper_CHECK:
                    if (call > 0) return 100002;
                    num = 0;
                    break;
                case OperType.Oper_CALL:
                    if (call <= 0 || num != Math.Min(call, chips)) return 100002;
                    break;
                case OperType.Oper_RAISE:
                    // the portrait control's all-in comes as a raise of every chip
                    if (num <= 0 || num > chips || (num < chips && p.num + num < t.highest + t.minRaise)) return 100002;
                    break;
                case OperType.Oper_ALLIN:
                    if (chips <= 0) return 100002;
                    num = chips;
                    break;
                default:
                    return 100002;
            }
            if (num > 0 && num == chips) type = OperType.Oper_ALLIN;
            t.toAct.Remove(p.posid);
            if (type == OperType.Oper_FOLD) p.roleStatus = RoleStatus.FOLD;
            PutChips(t, p, num);
            if (p.num > t.highest)
            {
                if (p.num - t.highest >= t.minRaise) t.minRaise = p.num - t.highest;
                t.highest = p.num;
                foreach (PosInfo other in t.info.pos)
                    if (other != p && other.roleStatus == RoleStatus.RS_GAME_PLAY) t.toAct.Add(other.posid);
            }
            int actor = RoleAt(p);
            Session s = p.roleid_cur == actor ? SessionOf(actor) : null;
            if (s != null) s.Send(new OperGame_Res { code = 0, type = type, num = num, time = Now }, t.info.roomid);
            ToRoom(t, new OperGame { position = p.posid, type = type, num = num, time = Now }, s != null ? actor : 0);
            Advance(t, p.posid);
            return 0;
        }

        // After an action: the next player, the next street, or the end of the hand
        void Advance(Table t, int last)
        {
            if (t.info.pos.Count(InHand) <= 1)
            {
                Settle(t);
                return;
            }
            if (t.toAct.Count > 0)
            {
                SetTurn(t, NextSeat(t, last, p => t.toAct.Contains(p.posid)));
                SendRoomInfo(t);
                return;
            }
            NextStreet(t);
        }

        // The bets go into the pots and the next cards are dealt; with fewer than two who can still bet, the board runs out
        void NextStreet(Table t)
        {
            RoomInfo r = t.info;
            while (true)
            {
                r.potinfo.pot = Pots(t).ConvertAll(pot => pot.Key);
                foreach (PosInfo p in r.pos) p.num = 0;
                t.highest = 0;
                t.minRaise = t.blind.m_BigBlind;
                if (r.game_status == GameStatus.GST_River)
                {
                    Settle(t);
                    return;
                }
                if (r.game_status != GameStatus.GST_Shuffle && r.pos.Count(p => p.roleStatus == RoleStatus.RS_GAME_PLAY) < 2 && Pause(t)) return;
                GameStatus next = r.game_status == GameStatus.GST_Shuffle ? GameStatus.GST_Flop : r.game_status == GameStatus.GST_Flop ? GameStatus.GST_Turn : GameStatus.GST_River;
                Deal deal = new Deal { type = (int)next, time = Now };
                for (int i = next == GameStatus.GST_Flop ? 3 : 1; i > 0; i--) deal.card.Add(DrawCard(t));
                r.potinfo.card.AddRange(deal.card);
                r.game_status = next;
                ToRoom(t, deal);
                t.toAct.Clear();
                foreach (PosInfo p in r.pos)
                    if (p.roleStatus == RoleStatus.RS_GAME_PLAY) t.toAct.Add(p.posid);
                if (t.toAct.Count >= 2)
                {
                    SetTurn(t, NextSeat(t, t.dealer, p => t.toAct.Contains(p.posid)));
                    SendRoomInfo(t);
                    return;
                }
                t.toAct.Clear();
                r.oper_pos = -1;
                SendRoomInfo(t);
            }
        }

        // Before the turn or the river of a board that runs out: in an insurance room the one ahead may
        // insure, in a squeeze room the one behind squeezes the card (only that player is told which);
        // the card waits while either lasts. True while it waits.
        bool Pause(Table t)
        {
            if (!t.insurance && !t.squeeze) return false;
            List<PosInfo> live = t.info.pos.FindAll(InHand);
            Dictionary<PosInfo, long> strength = live.ToDictionary(p => p, p => Strength(p, t.info.potinfo.card));
            long best = strength.Values.Max();
            if (t.paused == 0)
            {
                t.paused = 1;
                if (t.insurance && strength.Values.Count(v => v == best) == 1)
                {
                    ToRoom(t, new InsuranceBegin());
                    return HoldCard(t, InsuranceSeconds, new InsuranceTimeOut());
                }
            }
            if (t.paused == 1)
            {
                t.paused = 2;
                if (t.squeeze)
                {
                    int behind = RoleAt(live.OrderBy(p => strength[p]).First());
                    RubBegin rub = new RubBegin { rub_role_id = behind, end_time = Now + SqueezeSeconds };
                    ToRoom(t, rub, behind);
                    Session s = SessionOf(behind);
                    if (s != null) s.Send(new RubBegin { rub_role_id = behind, end_time = rub.end_time, rub_card = t.deck[0] }, t.info.roomid);
                    return HoldCard(t, SqueezeSeconds, new RubTimeOut());
                }
            }
            t.paused = 0;
            return false;
        }

        // The card waits that long; then the room is told the wait is over and the board goes on
        bool HoldCard(Table t, int seconds, object end)
        {
            ScheduleRoom(t, seconds * 1000, () =>
            {
                ToRoom(t, end);
                NextStreet(t);
            });
            return true;
        }

        // Main pot and side pots: amount → the seats that can win it, of the bets as far as they were matched
        static List<KeyValuePair<int, List<PosInfo>>> Pots(Table t)
        {
            List<KeyValuePair<int, List<PosInfo>>> pots = new List<KeyValuePair<int, List<PosInfo>>>();
            List<PosInfo> live = t.info.pos.FindAll(InHand);
            Dictionary<PosInfo, int> bet = t.info.pos.ToDictionary(p => p, p => p.bet - Uncalled(t, p));
            int prev = 0;
            foreach (int cap in live.Select(p => bet[p]).Distinct().OrderBy(b => b))
            {
                int amount = t.info.pos.Sum(p => Math.Min(bet[p], cap) - Math.Min(bet[p], prev));
                List<PosInfo> can = live.FindAll(p => bet[p] >= cap);
                if (pots.Count > 0 && pots[pots.Count - 1].Value.Count == can.Count)
                    pots[pots.Count - 1] = new KeyValuePair<int, List<PosInfo>>(pots[pots.Count - 1].Key + amount, can);
                else if (amount > 0)
                    pots.Add(new KeyValuePair<int, List<PosInfo>>(amount, can));
                prev = cap;
            }
            int rest = t.info.pos.Sum(p => Math.Max(0, bet[p] - prev));
            if (rest > 0 && pots.Count > 0) pots[pots.Count - 1] = new KeyValuePair<int, List<PosInfo>>(pots[pots.Count - 1].Key + rest, pots[pots.Count - 1].Value);
            return pots;
        }

        // The part of a bet that no other seat matched is no pot: it goes back to that player
        static int Uncalled(Table t, PosInfo p)
        {
            return InHand(p) ? Math.Max(0, p.bet - t.info.pos.Where(o => o != p).Max(o => o.bet)) : 0;
        }

        // The hand's strength by the client's CardUtility: type, then the five cards' ranks in its order
        static long Strength(PosInfo p, List<int> board)
        {
            List<int> cards = new List<int> { p.hand1, p.hand2 };
            cards.AddRange(board);
            CardTypeTips tips = CardUtility.GetPokerType(cards, false);
            // CardUtility names the type in the client's language, which under the UnityPlayer is this process's
            long score = Enumerable.Range(0, HAND_TYPES.Length).First(i => StringUtility.Localize(HAND_TYPE_TEXT + i, HAND_TYPES[i]) == tips.m_strTypeName);
            foreach (Poker card in tips.m_lstChooseCard) score = score * 16 + card.getNum();
            return score;
        }

        void Settle(Table t)
        {
            RoomInfo r = t.info;
            t.serial++;
            t.toAct.Clear();
            r.oper_pos = -1;
            List<PosInfo> live = r.pos.FindAll(InHand);
            bool showdown = live.Count > 1;
            Dictionary<PosInfo, int> won = live.ToDictionary(p => p, p => 0);
            List<KeyValuePair<int, List<PosInfo>>> pots = Pots(t);
            t.maxPot = Math.Max(t.maxPot, pots.Sum(pot => pot.Key));
            foreach (KeyValuePair<int, List<PosInfo>> pot in pots)
            {
                List<PosInfo> winners = pot.Value;
                if (showdown)
                {
                    long best = winners.Max(p => Strength(p, r.potinfo.card));
                    winners = winners.FindAll(p => Strength(p, r.potinfo.card) == best);
                }
                for (int i = 0; i < winners.Count; i++)
                    won[winners[i]] += pot.Key / winners.Count + (i < pot.Key % winners.Count ? 1 : 0);
            }
            foreach (PosInfo p in live)
                won[p] += Uncalled(t, p);
            BroadcastSettle settle = new BroadcastSettle { hand_num = t.handNum, time = Now };
            foreach (PosInfo p in live)
            {
                t.members[RoleAt(p)].jetton += won[p];
                settle.result.Add(new SettltNode { posnum = p.posid, grade = won[p], hand1 = showdown ? p.hand1 : 0, hand2 = showdown ? p.hand2 : 0 });
                if (won[p] > 0) CountWin(t, RoleAt(p));
                if (showdown) t.showdown.Add(p.posid);
            }

            // 7-2: the one who takes the pot with a seven and a two gets a big blind from everyone else dealt in
            List<PosInfo> takers = live.FindAll(p => won[p] > 0);
            if (takers.Count == 1 && new[] { takers[0].hand1 / 10, takers[0].hand2 / 10 }.OrderBy(x => x).SequenceEqual(new[] { 2, 7 }))
            {
                RoleInfoInRoom winner = t.members[RoleAt(takers[0])];
                BCDeuceSeven bonus = new BCDeuceSeven { winer_id = winner.id, player_pay = t.blind.m_BigBlind };
                foreach (PosInfo p in r.pos)
                {
                    RoleInfoInRoom payer = p.roleStatus == 0 || p == takers[0] ? null : t.members[RoleAt(p)];
                    if (payer == null || payer.jetton < bonus.player_pay) continue;
                    payer.jetton -= bonus.player_pay;
                    winner.jetton += bonus.player_pay;
                    bonus.lst_player_id.Add(payer.id);
                }
                if (bonus.lst_player_id.Count > 0) ToRoom(t, bonus);
            }
            ToRoom(t, settle);
            t.handRunning = false;
            foreach (KeyValuePair<int, int> shown in t.shown)
                if (!t.showdown.Contains(shown.Key)) ToRoom(t, ShowPokerOf(t, r.pos[shown.Key]), RoleAt(r.pos[shown.Key]));

            foreach (PosInfo p in r.pos)
                p.num = p.bet = 0;
            r.potinfo.pot.Clear();
            r.game_status = GameStatus.SETTLEMENT;
            SendRoomInfo(t);
            ScheduleRoom(t, NextHandDelayMs, () => TryStartHand(t));
        }
        #endregion

        #region shown cards, time bank, emotes
        ShowPoker ShowPokerOf(Table t, PosInfo p)
        {
            int mask;
            t.shown.TryGetValue(p.posid, out mask);
            return new ShowPoker
            {
                pos = p.posid,
                value1 = (mask & 1) != 0 ? p.hand1 : 0,
                value2 = (mask & 2) != 0 ? p.hand2 : 0,
                value3 = (mask & 4) != 0 ? p.hand3 : 0,
                value4 = (mask & 8) != 0 ? p.hand4 : 0,
                time = Now,
            };
        }

        // A card is shown to everyone once the hand is over (at once if it is)
        void OnShowPoker(Session s, ShowPoker_Req req)
        {
            Table t = TableOf(s.RoleId);
            PosInfo p = t == null ? null : t.info.pos.Find(x => RoleAt(x) == s.RoleId && x.hand1 > 0);
            if (p == null || req.which < 1 || req.which > 2)
            {
                s.Send(new ShowPoker_Res { code = 100002, which = req.which, isshow = req.isshow });
                return;
            }
            int mask;
            t.shown.TryGetValue(p.posid, out mask);
            t.shown[p.posid] = req.isshow ? mask | 1 << (req.which - 1) : mask & ~(1 << (req.which - 1));
            s.Send(new ShowPoker_Res { code = 0, which = req.which, isshow = req.isshow }, t.info.roomid);
            if (!t.handRunning && req.isshow) ToRoom(t, ShowPokerOf(t, p), s.RoleId);
        }

        bool PayItem(RoleInfo role, int item, int num)
        {
            if (item == (int)CFG_Item.ITEM_COIN_ID)
            {
                if (role.roletreasure.diamond < num) return false;
                role.roletreasure.diamond -= num;
            }
            else
            {
                if (role.roletreasure.gold < num) return false;
                role.roletreasure.gold -= num;
            }
            if (num > 0) PushTreasure(role);
            return true;
        }

        void OnApplyDelay(Session s, ApplyDelay_Req req)
        {
            Table t = TableOf(s.RoleId);
            PosInfo p = t == null ? null : SeatOf(t, s.RoleId);
            RoleInfo role = RoleById(s.RoleId);
            if (p == null || !t.handRunning || t.info.oper_pos != p.posid)
            {
                s.Send(new ApplyDelay_Res { code = 100002 });
                return;
            }
            int times;
            t.delays.TryGetValue(s.RoleId, out times);
            List<CFG_Delay> costs = delayCosts.OrderBy(d => d.m_Times).ToList();
            CFG_Delay cost = costs.Find(d => d.m_Times == times + 1) ?? costs[costs.Count - 1];
            if (!PayItem(role, cost.m_Type, cost.m_Cost))
            {
                s.Send(new ApplyDelay_Res { code = cost.m_Type == (int)CFG_Item.ITEM_GOLD_ID ? 402000 : 100002 }, t.info.roomid);
                return;
            }
            t.delays[s.RoleId] = times + 1;
            t.info.oper_endtime += DELAY_SECONDS;
            ScheduleTurn(t);
            s.Send(new ApplyDelay_Res { code = 0, timeout = t.info.oper_endtime }, t.info.roomid);
            ToRoom(t, new ApplyDelay { pos = p.posid, timeout = t.info.oper_endtime }, s.RoleId);
        }

        void OnChatInRoom(Session s, ChatInRoom_Req req)
        {
            Table t = TableOf(s.RoleId);
            CFG_Action action = emotes.Find(a => a.m_idx == req.id);
            if (t == null || action == null)
            {
                s.Send(new ChatInRoom_Res { code = 100002 });
                return;
            }
            if (!PayItem(RoleById(s.RoleId), (int)action.m_Cost, action.m_Num))
            {
                s.Send(new ChatInRoom_Res { code = action.m_Cost == CFG_Item.ITEM_GOLD_ID ? 402000 : 100002 }, t.info.roomid);
                return;
            }
            s.Send(new ChatInRoom_Res { code = 0 }, t.info.roomid);
            ToRoom(t, new ChatInRoom { id = req.id, roleid = s.RoleId, topos = req.topos, type = req.type }, s.RoleId);
        }
        #endregion
    }
}
