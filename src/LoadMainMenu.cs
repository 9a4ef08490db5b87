/*
 * Hands a scene index to the IeEnterMenu coroutine; a separate coroutine shows the main-scene
 * background on the global GUI after 0.8 seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public partial class LoadMainMenu : MonoBehaviour
{
    public void LoadMenuScene(int _insceneIndex)
    {
        StartCoroutine(IeEnterMenu(_insceneIndex));
    }

    IEnumerator ShowBackgroundAfterDelay()
    {
        yield return new WaitForSeconds(0.8f);
        SingletonMono<GlobalGUI>.I.loadMainMenu.ShowBackground(SceneIndex.MainScene);
    }
}
