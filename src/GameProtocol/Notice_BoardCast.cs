/*
 * Notice with a single string field, which takes tag 1.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class Notice_BoardCast
    {
        // 公告文字
        public string content;
    }
}
