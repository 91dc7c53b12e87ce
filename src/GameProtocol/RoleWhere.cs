/*
 * Where a role is in a room; only the audience value is defined.
 */
namespace GameProtocol
{
    public enum RoleWhere
    {
        WHERE_AUDIENCE = 1,
    }
}
