/*
 * Prop kinds: gold is 0, which is also the default, and diamond is 1.
 */
namespace GameProtocol
{
    public enum PropsType
    {
        EN_GOLD = 0,
        EN_DIAMOND = 1,
    }
}
