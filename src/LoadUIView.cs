/*
 * Loading view reached through the global GUI singleton; both entry points run the stored callback
 * if set, and LoadUIScene then hides the view.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public partial class LoadUIView : OldBehaviour
{
    public static LoadUIView Instance
    {
        get { return SingletonMono<GlobalGUI>.I.loadUIView; }
    }

    public Action _callback;

    public void showui()
    {
        if (_callback != null)
            _callback();
    }

    public void LoadUIScene()
    {
        if (_callback != null)
            _callback();
        gameObject.SetActive(false);
    }
}
