using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class LoadUIView : OldBehaviour
{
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
