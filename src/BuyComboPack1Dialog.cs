/*
 * Offers game pack 8: OnOK only closes the dialog, while OnBuyIAPPack closes it and then asks
 * ShopManager to buy the pack.
 */
using UnityEngine;

public class BuyComboPack1Dialog : BaseDialog
{
    int m_PackId = 8;
    public void OnOK()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        DialogManager.Hide();
    }

    public void OnBuyIAPPack() {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        DialogManager.Hide();
        SingletonMono<ShopManager>.I.BuyAGamePack(m_PackId);
    }
}
