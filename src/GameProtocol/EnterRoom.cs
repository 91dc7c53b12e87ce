/*
 * Notice wrapping a single RoleInfoInRoom for a player entering a room.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EnterRoom
    {
        public RoleInfoInRoom info;
    }
}
