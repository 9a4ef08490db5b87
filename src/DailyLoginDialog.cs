/*
 * Grants the login reward when the dialog is set up, and closes on OK.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyLoginDialog : BaseDialog
{
    public override void Setup(DialogParams dialogParams)
    {
        // 15 zeni is added on every Setup call; nothing in this class limits it to one grant per
        // day.
        SingletonMono<DataManager>.I.AddZeni(15);
    }

    public void OnOK()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        DialogManager.Hide();
    }
}
