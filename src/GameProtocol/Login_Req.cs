/*
 * Login request carrying the uid and token strings.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class Login_Req
    {
        public string token;
        public string uid;
    }
}
