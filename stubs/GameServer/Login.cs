// Stand-in for the game server's login part: a role made from the uid, a banned account refused,
// tokens expired when the connections drop, a second login of an account logging the first one
// out; heartbeat, time sync, the client switches and a public notice.
using System;
using System.Collections.Generic;
using GameProtocol;

namespace GameServer
{
    public partial class Server
    {
        readonly Dictionary<string, RoleInfo> roles = new Dictionary<string, RoleInfo>();
        int nextRoleId = 10001;
        readonly HashSet<string> expiredTokens = new HashSet<string>();

        /// <summary>Accounts refused at login: the phone number 10000 (+86).</summary>
        public readonly HashSet<string> BannedUids = new HashSet<string> { "m8610000" };

        void RegisterLogin()
        {
            On<Login_Req>(OnLogin);
            On<SyncTime_Req>((s, req) => s.Send(new SyncTime_Res { code = 0, time = Now, timezone = 8 }));
            On<CPing_Req>((s, req) => s.Send(new CPing_Res()));
        }

        static int Now
        {
            get { return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
        }

        RoleInfo RoleOf(string uid)
        {
            RoleInfo role;
            if (!roles.TryGetValue(uid, out role))
            {
                int id = nextRoleId++;
                role = new RoleInfo
                {
                    roleid = id,
                    rolebaseinfo = new RoleBaseInfo { roleid = id, name = "player" + id, desc = string.Empty, create_time = Now },
                    roleexploits = new RoleExploits(),
                    roletreasure = new RoleTreasure { gold = 10000, diamond = 100, vip = 201 },
                };
                roles[uid] = role;
            }
            return role;
        }

        /// <summary>The role of that id, or null.</summary>
        RoleInfo RoleById(int roleId)
        {
            foreach (RoleInfo role in roles.Values)
                if (role.roleid == roleId) return role;
            return null;
        }

        void OnLogin(Session s, Login_Req req)
        {
            if (BannedUids.Contains(req.uid))
            {
                s.Send(new Login_Res { code = 401002 });
                return;
            }
            if (expiredTokens.Contains(req.token))
            {
                s.Send(new Login_Res { code = 401005 });
                return;
            }
            RoleInfo role = RoleOf(req.uid);
            foreach (Session other in sessions.ToArray())
                if (other != s && other.Uid == req.uid) other.Send(new Logout_Res { code = 401007 });
            s.Uid = req.uid;
            s.Token = req.token;
            s.RoleId = role.roleid;
            s.Send(new Login_Res { code = 0, roleinfo = role });
            Push_ClientSwitch switches = new Push_ClientSwitch();
            foreach (ClientSwitchType type in Enum.GetValues(typeof(ClientSwitchType)))
            {
                switches.switch_type.Add(type);
                switches.switch_open.Add(true);
            }
            s.Send(switches);
            s.Send(new HearBeat_Req());
            s.Send(new Notice_BoardCast { content = "欢迎来到扑克俱乐部" });
        }

        /// <summary>Closes every connection; with expireTokens their login tokens no longer log in.</summary>
        public void DropConnections(bool expireTokens)
        {
            lock (state)
            {
                foreach (Session s in sessions.ToArray())
                {
                    if (expireTokens && s.Token != null) expiredTokens.Add(s.Token);
                    s.Close();
                }
            }
        }
    }
}
