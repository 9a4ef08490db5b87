/*
 * Shows how many diamonds were received, and closes on OK.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyDiamondDialog : BaseDialog
{
    public Text LBL_DIAMOND;
    public override void Setup(DialogParams dialogParams)
    {
        BuyDiamondDialogParams param = dialogParams as BuyDiamondDialogParams;
        // Setup expects BuyDiamondDialogParams; a diamond count of 50 shows as "x50".
        LBL_DIAMOND.text = string.Format("x{0}", param.diamond);
    }

    public void OnOK()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        DialogManager.Hide();
    }
}
