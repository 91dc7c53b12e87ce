/// <summary>
/// Where a form stands among its anchor's forms: LATER_UP above the ones open, LATER_DOWN below.
/// </summary>
public enum UILayerType
{
	LATER_DOWN,
	LATER_UP,
}
