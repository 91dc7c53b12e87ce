/*
 * Club search by a single string key.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class LookupClub_Req
    {
        public string key;
    }
}
