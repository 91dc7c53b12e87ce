/// <summary>
/// The city chosen in UICity for the club being created or edited; null when none is chosen.
/// </summary>
public static class CityMgr
{
	public static CfgDef.CFG_City SelectCity;
}
