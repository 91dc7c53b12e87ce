/// <summary>
/// Why the connection is being closed or made again: none, a relogin after the connection was lost,
/// or a deliberate logout.
/// </summary>
public enum NetworkAction
{
	none,
	relogin,
	loginout,
}
