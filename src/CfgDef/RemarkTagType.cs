namespace CfgDef
{
    // 备注标签：0 为无标签，其余为服务器的 tag_id（颜色见 ConfTagColor）
    public enum RemarkTagType
    {
        NONE = 0,
        eRemarkTag_None = 0,
        REMARK_TAG_TYPE_NONE = 0,
    }
}
