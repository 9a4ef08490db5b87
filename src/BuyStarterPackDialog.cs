/*
 * Offers starter pack 6 with a countdown: WalkIn closes the dialog once the elapsed time since
 * starterPackTime reaches the threshold, and otherwise shows DIAMOND and the limit label and
 * starts the countdown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BuyStarterPackDialog : BaseDialog
{
    public Text LBL_DIAMOND;
    public Text LBL_ZENI;
    public Image IMG_FIGHTER;
    public GameObject DIAMOND;
    int packID = 6;
    public Text LBL_LIMIT;
    public override void Setup(DialogParams dialogParams)
    {
    }

    IEnumerator CountDown()
    {
        double s = 0;
        while (true)
        {
            // Uses the same threshold constant as WalkIn, so the label counts down to the moment
            // WalkIn would close the dialog.
            s = 359996400 - (DateTimeHelper.GetTimeNow() - SingletonMono<DataManager>.I.saveData.starterPackTime).TotalSeconds;
            LBL_LIMIT.text = "Limit times: " + TimeCountDown((int)s);
            yield return new WaitForSeconds(1);
            // Unlike the pack 10 dialog, expiry here closes the whole dialog after one more frame.
            if (s < 0)
            {
                yield return null;
                DialogManager.Hide();
                yield break;
            }
        }
    }

    /// <summary>
    /// Formats seconds as hours, minutes and seconds; 90061 gives "25:01:01".
    /// </summary>
    string TimeCountDown(int s)
    {
        int sec = s % 60;
        int min = (s / 60) % 60;
        int hour = s / 60 / 60;
        return string.Format("{0:D2}:{1:D2}:{2:D2}", hour, min, sec);
    }
    public override void WalkIn()
    {
        base.WalkIn();
        if ((DateTimeHelper.GetTimeNow() - SingletonMono<DataManager>.I.saveData.starterPackTime).TotalSeconds >= 359996400)
        {
            DialogManager.Hide();
            LBL_LIMIT.gameObject.SetActive(false);
        }
        else
        {
            DIAMOND.SetActive(true);
            LBL_LIMIT.gameObject.SetActive(true);
            StartCoroutine(CountDown());
        }
    }

    public void OnOK()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        DialogManager.Hide();
    }

    public void OnBuyIAPPack()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        DialogManager.Hide();
        // The pack ID is fixed; the dialog is closed before ShopManager is asked to buy it.
        SingletonMono<ShopManager>.I.BuyAGamePack(packID);
    }
}
