/*
 * Fades loading overlays in and out with DOTween over 0.3 seconds. LoadBattle and LoadMainMenu
 * fade in, then load a scene asynchronously and write its percentage to a label each frame; hiding
 * them is a separate call. LoadUIView only fades. GlobalGUI exposes the overlays as a singleton.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using DG.Tweening;

public class GlobalGUI : SingletonMono<GlobalGUI> {
    public LoadBattle loadBattle;
    public LoadMainMenu loadMainMenu;
    public LoadUIView loadUIView;
    public GameObject cheatMask;
    public Material GrayscaleMaterial;
}
public partial class LoadBattle:MonoBehaviour {
    public CanvasGroup canv;
    public Text progressTx;
    public Image LoadingImage;

    /// <summary>
    /// The callback runs just after the scene load starts, not when it ends. It must not be null,
    /// since it is called without a check.
    /// </summary>
    public void EnterBattle(Action _callback)
    {
        gameObject.SetActive(true);
        LoadingImage.DOFade(1, 0.3f);
        canv.DOFade(1, 0.3f).OnComplete(() =>
          {
              StartCoroutine(IeEnterBattle());
              _callback();
          });
    }
    IEnumerator IeEnterBattle()
    {
        AsyncOperation async = SceneManager.LoadSceneAsync(SceneIndex.Battle);
        int progress = 0;
        // async.progress runs from 0 to 1, so a value of 0.9 shows 90% and keeps looping. The loop
        // ends once the cast reaches 100.
        while (progress < 100f)
        {
            progress = (int)(async.progress * 100);
            progressTx.text = string.Format("{0}%", progress);
            yield return null;
        }
        yield return null;
    }
    public void HideLoadBattle()
    {
        LoadingImage.DOFade(0, 0.3f);
        canv.DOFade(0, 0.3f).OnComplete(() =>
          {
              gameObject.SetActive(false);
          });
    }
}
public partial class LoadMainMenu:MonoBehaviour {
    public CanvasGroup canv;
    public Text progressTx;
    public Image LoadingImage;
    /// <summary>
    /// _insceneIndex is the scene build index loaded once the fade-in completes.
    /// </summary>
    public void ShowBackground(int _insceneIndex)
    {
        gameObject.SetActive(true);
        LoadingImage.DOFade(1, 0.3f);
        canv.DOFade(1, 0.3f).OnComplete(()=> 
        {
            StartCoroutine(IeEnterMenu(_insceneIndex));
        });
       
    }
    public void HideBackground()
    {
        LoadingImage.DOFade(0, 0.3f);
        canv.DOFade(0, 0.3f).OnComplete(()=> 
        {
            gameObject.SetActive(false);
        });
    }
    IEnumerator IeEnterMenu(int _index)
    {
        AsyncOperation async = SceneManager.LoadSceneAsync(_index);
        int progress = 0;
        while (progress < 100f)
        {
            progress = (int)(async.progress * 100);
            progressTx.text = string.Format("{0}%", progress);
            yield return null;
        }

        yield return null;
    }
}
public partial class LoadUIView:OldBehaviour {
    public CanvasGroup canv;

    public void StartoadView(Action _callback =null)
    {
        gameObject.SetActive(true);
        canv.DOFade(1, 0.3f).OnComplete(()=> 
        {
            if (_callback != null)
                _callback();
        });
    }
    /// <summary>
    /// The callback runs before the object is deactivated, so it sees the overlay still active.
    /// </summary>
    public void EndLoadView(Action _callback = null)
    {
        canv.DOFade(0, 0.3f).OnComplete(()=> 
        {
            if (_callback != null)
                _callback();
            gameObject.SetActive(false);
        
        });
      
    }
}
