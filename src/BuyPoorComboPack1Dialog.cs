/*
 * Offers a limited-time pack: WalkIn closes the dialog once the elapsed time since starterPackTime
 * reaches the threshold, otherwise it starts a countdown that redraws the label each second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BuyPoorComboPack1Dialog : BaseDialog
{
    public Text LBL_LIMIT;
    int packID = 10;
    IEnumerator CountDown()
    {
        double s = 0;
        while (true)
        {
            // Remaining seconds are the same threshold constant used in WalkIn, minus the seconds
            // elapsed since starterPackTime.
            s = 360082800 - (DateTimeHelper.GetTimeNow() - SingletonMono<DataManager>.I.saveData.starterPackTime).TotalSeconds;
            LBL_LIMIT.text = "Limit time: " + SecondsToString((int)s);
            yield return new WaitForSeconds(1);
            // The label is written before the one-second wait and the check after it, so at expiry
            // the label is hidden rather than the dialog closed.
            if (s < 0)
            {
                yield return null;
                LBL_LIMIT.gameObject.SetActive(false);
                yield break;
            }
        }
    }

    /// <summary>
    /// Splits seconds into zero-padded hours, minutes and seconds; 3725 gives "01:02:05", and hours
    /// are not capped at 24.
    /// </summary>
    string SecondsToString(int s)
    {
        int sec = s % 60;
        int min = (s / 60) % 60;
        int hour = s / 60 / 60;
        return string.Format("{0:D2}:{1:D2}:{2:D2}", hour, min, sec);
    }
    public override void WalkIn()
    {
        base.WalkIn();
        if((DateTimeHelper.GetTimeNow() - SingletonMono<DataManager>.I.saveData.starterPackTime).TotalSeconds>=360082800)
        {
            DialogManager.Hide();
            LBL_LIMIT.gameObject.SetActive(false);
        }
        else
        {
            LBL_LIMIT.gameObject.SetActive(true);
            StartCoroutine(CountDown());
        }
    }

    public override void Setup(DialogParams dialogParams){}

    public void OnOK()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        DialogManager.Hide();
    }

    public void OnBuyIAPPack()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        DialogManager.Hide();
        // The dialog is hidden before the purchase of pack 10 is started.
        SingletonMono<ShopManager>.I.BuyAGamePack(packID);
    }
}
