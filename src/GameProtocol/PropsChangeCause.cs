/*
 * Has a single cause at value 1, so an unset field reads as 0 instead.
 */
namespace GameProtocol
{
    public enum PropsChangeCause
    {
        EN_Astrict = 1,
    }
}
