/// <summary>
/// Battle hook that LoadBattle calls once the battle scene is active. The scene's InGameManager
/// starts the fight itself, so starting it here again would run it twice.
/// </summary>
public class MBManager : Singleton<MBManager>
{
    public void StartBattle()
    {
    }
}
