// Stand-in for the game server's login part: a role made from the uid, heartbeat and time sync.
using System;
using System.Collections.Generic;
using GameProtocol;

namespace GameServer
{
    public partial class Server
    {
        readonly Dictionary<string, RoleInfo> roles = new Dictionary<string, RoleInfo>();
        int nextRoleId = 10001;

        void RegisterLogin()
        {
            On<Login_Req>(OnLogin);
            On<SyncTime_Req>((s, req) => s.Send(new SyncTime_Res { code = 0, time = Now, timezone = 8 }));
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
                    rolebaseinfo = new RoleBaseInfo { roleid = id, name = "player" + id, desc = string.Empty },
                    roleexploits = new RoleExploits(),
                    roletreasure = new RoleTreasure { gold = 10000, diamond = 100 },
                };
                roles[uid] = role;
            }
            return role;
        }

        void OnLogin(Session s, Login_Req req)
        {
            RoleInfo role = RoleOf(req.uid);
            s.Uid = req.uid;
            s.RoleId = role.roleid;
            s.Send(new Login_Res { code = 0, roleinfo = role });
            s.Send(new HearBeat_Req());
        }
    }
}
