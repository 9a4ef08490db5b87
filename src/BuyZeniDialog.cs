/*
 * Shows how much zeni was received, and closes on OK.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyZeniDialog : BaseDialog
{
    public Text LBL_ZENI;
    public override void Setup(DialogParams dialogParams)
    {
        BuyZeniDialogParams param = dialogParams as BuyZeniDialogParams;
        // Setup expects BuyZeniDialogParams; 200 zeni shows as "x200".
        LBL_ZENI.text = string.Format("x{0}", param.zeni);
    }

    public void OnOK()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        DialogManager.Hide();
    }
}
