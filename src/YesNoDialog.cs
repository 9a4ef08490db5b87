/*
 * Asks a yes/no question and runs the matching optional callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class YesNoDialog : BaseDialog
{
    public Text msg;


    System.Action onYes;
    System.Action onNo;

    public override void Setup(DialogParams dialogParams)
    {
        // Both callbacks are stored from the params in Setup; either may be null.
        YesNoDialogParams param = dialogParams as YesNoDialogParams;
        msg.text = param.msg;
        onYes = param.OnYesOption;
        onNo = param.OnNoOption;
    }

    public void OnYes()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        // Hiding happens first, so the callback runs after this dialog is closed.
        DialogManager.Hide();
        if (onYes != null)
        {
            onYes();
        }
    }

    public void OnNo()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        DialogManager.Hide();
        if (onNo != null)
        {
            onNo();
        }
    }
}
