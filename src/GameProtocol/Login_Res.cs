/*
 * Login reply with a result code and a RoleInfo.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class Login_Res
    {
        public int code;
        public RoleInfo roleinfo;
    }
}
