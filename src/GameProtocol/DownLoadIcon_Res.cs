/*
 * Icon download reply; icon holds the raw bytes for icon_id.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DownLoadIcon_Res
    {
        public int code;
        public byte[] icon;
        public int icon_id;
    }
}
