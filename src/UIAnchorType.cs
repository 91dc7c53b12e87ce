/// <summary>
/// The anchor a form is placed under: Anchor_Center or Anchor_Center_Up.
/// </summary>
public enum UIAnchorType
{
	CENTER,
	CENTER_UP,
}
