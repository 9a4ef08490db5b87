/*
 * Keeps exactly one screen of UIList active, chosen by a UI2D value.
 */
using UnityEngine;


public class UI2DManager : SingletonMono<UI2DManager>
{



    public GameObject[] UIList;


    public void ShowUI(UI2D ui)
    {
        int count = UIList.Length;
        int _index = (int)ui;

        for (int i = 0; i < count; i++)
        {
            UIList[i].SetActive(i == _index);
        }

    }



    /// <summary>
    /// Each value is cast to a UIList index, so the order must match the array.
    /// </summary>
    public enum UI2D
    {
        MENU,
        ARCADE,
        VERSUS,
        SHOP,
        SELECTMODE

    }



}
