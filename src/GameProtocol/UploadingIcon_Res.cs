/*
 * Protobuf reply to an icon upload: result code, the new icon id and a key.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class UploadingIcon_Res
    {
        public int code;
        public int icon_id;
        public int key;
    }
}
