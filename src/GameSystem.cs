/// <summary>
/// The running game: its engine framework, its client and whether the login screen has begun.
/// </summary>
public class GameSystem : Singleton<GameSystem>
{
	public EngineFramework mEngineFramework;
	public Client mClient;
	public bool isGameIng = false;
}
