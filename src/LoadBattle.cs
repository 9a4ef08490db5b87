/*
 * Loads scene 3 asynchronously, activates it once loaded, then hides the loading view and starts
 * the battle.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System;

public partial class LoadBattle : MonoBehaviour
{
    public void LoadBattleScene(System.Action _callback)
    {
        StartCoroutine(LoadBattleRoutine());
        _callback();
    }

    IEnumerator LoadBattleRoutine()
    {
        var loadAsync = SceneManager.LoadSceneAsync(3);
        loadAsync.allowSceneActivation = false;

        // Unity stops progress at 0.9 while activation is held, so this loop waits until loading
        // is done.
        while (loadAsync.progress < 0.9f)
        {
            yield return null;
        }

        loadAsync.allowSceneActivation = true;

        LoadUIView.Instance.gameObject.SetActive(false);
        MBManager.Instance.StartBattle();
    }
}
