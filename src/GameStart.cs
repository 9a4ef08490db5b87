using UnityEngine;

/// <summary>
/// Starts the game from the boot scene: keeps the boot root alive across scene loads, loads the
/// config tables and the save, then opens the main scene.
/// </summary>
public class GameStart : MonoBehaviour
{
    private void Start()
    {
        DontDestroyOnLoad(gameObject);
        ConfigDataManager.LoadAllConfig();
        SingletonMono<DataManager>.I.Init(() => {
            SingletonMono<GameManager>.I.Init(() => {
                SingletonMono<GlobalGUI>.I.loadMainMenu.LoadMenuScene(SceneIndex.MainScene);
            });
        });
    }
}
