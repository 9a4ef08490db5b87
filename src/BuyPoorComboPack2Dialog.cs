/*
 * Offers pack 11, with a close button and a buy button.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyPoorComboPack2Dialog : BaseDialog
{
    int packID = 11;
    public void OnOK()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        DialogManager.Hide();
    }

    public void OnBuyIAPPack()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        DialogManager.Hide();
        // The dialog is hidden first, then the purchase is handed to ShopManager.
        SingletonMono<ShopManager>.I.BuyAGamePack(packID);
    }
}
