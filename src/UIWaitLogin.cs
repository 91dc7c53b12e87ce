/// <summary>
/// The screen shown while the login is under way; closed when the login answer comes.
/// </summary>
public class UIWaitLogin : UIForm
{
}
