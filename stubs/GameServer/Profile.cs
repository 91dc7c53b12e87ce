// Stand-in for the game server's profiles, remarks and VIP store: another role's info with its
// exploits, each role's remarks and used remark tags (pushed after the login reply), and the VIP
// cards bought with diamonds (club stars are the club part's, the host's answers the table part's).
// The exploits are counted from what the players do at the tables: hands played, chips bet,
// voluntary and preflop-raised hands, bets, raises and calls as they act; games, results and the
// hands dealt without acting (the bot's) and games won when the host ends a game; hands won at
// each settlement. Showdowns, 3-bets and c-bets are not counted.
using System;
using System.Collections.Generic;
using GameProtocol;

namespace GameServer
{
    public partial class Server
    {
        const int CODE_VIP_HIGHER = 402002;

        // remarks[owner][target]: what a role noted about another one
        readonly Dictionary<int, Dictionary<int, Remarks>> remarks = new Dictionary<int, Dictionary<int, Remarks>>();
        readonly Dictionary<int, List<int>> remarkTags = new Dictionary<int, List<int>>();
        // hands already counted for a role: "room/hand/role" and "room/hand/role/vp" or "/pb"
        readonly HashSet<string> countedHands = new HashSet<string>();
        // hands counted so far in a game: "room/role"
        readonly Dictionary<string, int> gameHands = new Dictionary<string, int>();

        void RegisterProfile()
        {
            // After a login the role's remarks and the tags it used follow the login reply.
            Action<Session, Pack> login = handlers[nameof(Login_Req)];
            handlers[nameof(Login_Req)] = (s, p) =>
            {
                login(s, p);
                if (s.RoleId != 0 && s.Uid == p.GetMessage<Login_Req>().uid) s.Send(RemarksOf(s.RoleId));
            };
            On<GetOtherInfo_Req>(OnGetOtherInfo);
            On<SetRemarks_Req>(OnSetRemarks);
            // The table part plays; the exploits are counted around it.
            Action<Session, Pack> act = handlers[nameof(OperGame_Req)];
            handlers[nameof(OperGame_Req)] = (s, p) =>
            {
                Table t = TableOf(s.RoleId);
                RoleInfoInRoom me = null;
                if (t != null) t.members.TryGetValue(s.RoleId, out me);
                int serial = t == null ? 0 : t.serial, highest = t == null ? 0 : t.highest, hand = t == null ? 0 : t.handNum, chips = me == null ? 0 : me.jetton;
                bool preflop = t != null && t.info.game_status == GameStatus.GST_Shuffle;
                act(s, p);
                if (me != null && t.serial != serial) CountAction(t, hand, s.RoleId, p.GetMessage<OperGame_Req>(), preflop, highest, chips - me.jetton);
            };
            Action<Session, Pack> host = handlers[nameof(HouseOwnerOper_Req)];
            handlers[nameof(HouseOwnerOper_Req)] = (s, p) =>
            {
                Table t = TableOf(s.RoleId);
                host(s, p);
                if (t != null && !tablesById.ContainsKey(t.info.roomid)) CountGame(t);
            };
            // VIP cards here, club stars in the club part
            Action<Session, Pack> clubStar = handlers[nameof(StoreBuyGoods_Req)];
            handlers[nameof(StoreBuyGoods_Req)] = (s, p) =>
            {
                StoreBuyGoods_Req req = p.GetMessage<StoreBuyGoods_Req>();
                if (StoreItem(req.goods_id, 2) != null) OnBuyVip(s, req);
                else clubStar(s, p);
            };
        }

        PushRemarks RemarksOf(int roleId)
        {
            PushRemarks push = new PushRemarks();
            Dictionary<int, Remarks> mine;
            if (remarks.TryGetValue(roleId, out mine)) push.remarks.AddRange(mine.Values);
            List<int> tags;
            if (remarkTags.TryGetValue(roleId, out tags)) push.tag.AddRange(tags);
            return push;
        }

        void OnGetOtherInfo(Session s, GetOtherInfo_Req req)
        {
            RoleInfo role = RoleById(req.roleid);
            s.Send(role == null ? new GetOtherInfo_Res { code = CODE_BAD_REQUEST } : new GetOtherInfo_Res { code = 0, roleinfo = role });
        }

        // An empty remark with no tag deletes it; a tag used for the first time joins the role's tags.
        void OnSetRemarks(Session s, SetRemarks_Req req)
        {
            if (s.RoleId == 0 || RoleById(req.role_id) == null || req.role_id == s.RoleId)
            {
                s.Send(new SetRemarks_Res { code = CODE_BAD_REQUEST, role_id = req.role_id });
                return;
            }
            Dictionary<int, Remarks> mine;
            if (!remarks.TryGetValue(s.RoleId, out mine)) remarks[s.RoleId] = mine = new Dictionary<int, Remarks>();
            if (string.IsNullOrEmpty(req.remarks) && req.tag_id == 0) mine.Remove(req.role_id);
            else mine[req.role_id] = new Remarks { role_id = req.role_id, remarks = req.remarks ?? string.Empty, tag_id = req.tag_id };
            s.Send(new SetRemarks_Res { code = 0, role_id = req.role_id });
            List<int> tags;
            if (!remarkTags.TryGetValue(s.RoleId, out tags)) remarkTags[s.RoleId] = tags = new List<int>();
            if (req.tag_id != 0 && !tags.Contains(req.tag_id))
            {
                tags.Add(req.tag_id);
                s.Send(new SetRemarksTag_Res { code = 0, tag_id = req.tag_id });
            }
        }

        // One player's hand of a room, as countedHands keys it.
        static string HandKey(Table t, int hand, int roleId)
        {
            return t.info.roomid + "/" + hand + "/" + roleId;
        }

        // An action the table took: the hand is played, its chips are bet, a call or raise before the
        // flop puts money in voluntarily, a raise before the flop is a preflop raise.
        void CountAction(Table t, int hand, int roleId, OperGame_Req req, bool preflop, int highest, int bet)
        {
            RoleInfo role = RoleById(roleId);
            if (role == null) return;
            RoleExploits e = role.roleexploits;
            string key = HandKey(t, hand, roleId);
            if (countedHands.Add(key))
            {
                e.th++;
                int n;
                gameHands.TryGetValue(t.info.roomid + "/" + roleId, out n);
                gameHands[t.info.roomid + "/" + roleId] = n + 1;
            }
            e.tb += Math.Max(0, bet);
            bool raise = req.type == OperType.Oper_RAISE || (req.type == OperType.Oper_ALLIN && t.highest > highest);
            bool call = req.type == OperType.Oper_CALL || (req.type == OperType.Oper_ALLIN && !raise);
            if (raise && highest > 0) e.rn++;
            else if (raise) e.bn++;
            else if (call) e.cn++;
            if (preflop && (raise || call) && countedHands.Add(key + "/vp"))
            {
                e.vph++;
                if (countedHands.Contains(key + "/won")) e.wh++;    // the hand ended with this action
            }
            if (preflop && raise && countedHands.Add(key + "/pb")) e.pbh++;
        }

        // The host ended the game: each player's game, its result (a game won when above 0), and the
        // hands dealt to him in which he did not act.
        void CountGame(Table t)
        {
            foreach (RoleRecordInRoom rec in t.records.Values)
            {
                RoleInfo role = RoleById(rec.roleid);
                if (role == null || rec.hand == 0) continue;
                int acted;
                gameHands.TryGetValue(t.info.roomid + "/" + rec.roleid, out acted);
                gameHands.Remove(t.info.roomid + "/" + rec.roleid);
                role.roleexploits.tg++;
                role.roleexploits.th += Math.Max(0, rec.hand - acted);
                role.roleexploits.tr += rec.result;
                if (rec.result > 0) role.roleexploits.wg++;
            }
        }

        // A hand won: he took chips from a pot in a hand he entered voluntarily (the analysis' win
        // rate is wh over vph); the action that puts him in may be counted after the settlement.
        void CountWin(Table t, int roleId)
        {
            RoleInfo role = RoleById(roleId);
            string key = HandKey(t, t.handNum, roleId);
            if (role != null && countedHands.Add(key + "/won") && countedHands.Contains(key + "/vp")) role.roleexploits.wh++;
        }

        // A VIP card for its cost in diamonds, for its days from now; not below the card the role has.
        void OnBuyVip(Session s, StoreBuyGoods_Req req)
        {
            RoleInfo role = RoleById(s.RoleId);
            CfgDef.CFG_Shop card = StoreItem(req.goods_id, 2);
            StoreBuyGoods_Res res = new StoreBuyGoods_Res { goods_id = req.goods_id };
            if (role == null) res.code = CODE_BAD_REQUEST;
            else if (role.roletreasure.vip > card.m_ID) res.code = CODE_VIP_HIGHER;
            else if (role.roletreasure.diamond < (int)card.m_Cost) res.code = CODE_NO_DIAMOND;
            else
            {
                role.roletreasure.diamond -= (int)card.m_Cost;
                role.roletreasure.vip = card.m_ID;
                role.roletreasure.vip_date = Now + card.m_Time * 86400;
                s.Send(new PropsChange { type = PropsType.EN_DIAMOND, newnum = role.roletreasure.diamond });
            }
            s.Send(res);
        }
    }
}
