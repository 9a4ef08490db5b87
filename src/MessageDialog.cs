/*
 * Shows the text passed in MessageDialogParams, with one back button.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageDialog : BaseDialog
{
    public Text msg;

    public override void Setup(DialogParams dialogParams)
    {
        // Setup expects MessageDialogParams, cast with as.
        MessageDialogParams param = dialogParams as MessageDialogParams;
        msg.text = param.msg;
    }

    public void OnBack()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        DialogManager.Hide();
    }
}
