/*
 * Asks for one game's record. Unlike most ids here, game_id is 64-bit.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetGameRecord_Req
    {
        public long game_id;
    }
}
