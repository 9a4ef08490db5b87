/*
 * Lets the player pick power, HP and Ki boosters before a match starts. Tapping a booster selects
 * it when its saved stock is positive; otherwise it offers a rewarded video that adds three
 * charges. OnNext then spends one charge per selected booster, sets GameManager's boost flags and
 * starts play. Selections live in m_Boost and are cleared in Setup.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoosterDialog : BaseDialog
{
    public Text[] BoosterRemainText;
    public Text[] BoosterUseText;
    /// <summary>
    /// Selection flags indexed 0 power, 1 HP, 2 Ki; the text arrays and AdsBoost's boostType use
    /// the same indexes.
    /// </summary>
    private bool[] m_Boost = new bool[3];

    /// <summary>
    /// Refreshes the remaining counts and button labels: a selected booster shows USED, otherwise
    /// USE when stock is positive and WATCH ADS when it is zero or below.
    /// </summary>
    private void UpdateStatus() {
        BoosterRemainText[0].text = "Remain: " + SingletonMono<DataManager>.I.saveData.boostPower;
        BoosterRemainText[1].text = "Remain: " + SingletonMono<DataManager>.I.saveData.boostHp;
        BoosterRemainText[2].text = "Remain: " + SingletonMono<DataManager>.I.saveData.boostKi;
        for (int i = 0; i < BoosterUseText.Length; i++)
        {
            if (m_Boost[i])
            {
                BoosterUseText[i].text = "USED";
            }
            else
            {
                if(i == 0)
                {
                    BoosterUseText[i].text = SingletonMono<DataManager>.I.saveData.boostPower <= 0 ? "WATCH ADS" : "USE";
                }
                else if (i == 1)
                {
                    BoosterUseText[i].text = SingletonMono<DataManager>.I.saveData.boostHp <= 0 ? "WATCH ADS" : "USE";
                }
                else if (i == 2)
                {
                    BoosterUseText[i].text = SingletonMono<DataManager>.I.saveData.boostKi <= 0 ? "WATCH ADS" : "USE";
                }
            }
        }

    }

    public void OnNext() {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        // Flags are reset first so boosts from an earlier start never carry over when nothing is
        // selected or the mode is training.
        GameManager.I.BoostPower = false;
        GameManager.I.BoostHp = false;
        GameManager.I.BoostKi = false;
        // In training mode no charge is spent and all boosts stay off, even if selected.
        if (GameManager.I.gameMode != GameMode.TRANING)
        {
            // Stock is checked again here; a selected booster with no stock left is not applied
            // and shows no message.
            if (m_Boost[0] && SingletonMono<DataManager>.I.saveData.boostPower > 0)
            {
                SingletonMono<DataManager>.I.saveData.boostPower -= 1;
                GameManager.I.BoostPower = true;
            }
            if (m_Boost[1] && SingletonMono<DataManager>.I.saveData.boostHp > 0)
            {
                SingletonMono<DataManager>.I.saveData.boostHp -= 1;
                GameManager.I.BoostHp = true;
            }
            if (m_Boost[2] && SingletonMono<DataManager>.I.saveData.boostKi > 0)
            {
                SingletonMono<DataManager>.I.saveData.boostKi -= 1;
                GameManager.I.BoostKi = true;
            }
        }
        GameManager.I.OnPlay();
        DialogManager.Hide();
    }

    public void OnBack() {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        DialogManager.Hide();
    }

    public void AdsBoost(int boostType)
    {
        // A booster that is already selected ignores further taps.
        if (m_Boost[boostType])
            return;
        if ((boostType == 0 && SingletonMono<DataManager>.I.saveData.boostPower > 0)
            || (boostType == 1 && SingletonMono<DataManager>.I.saveData.boostHp > 0)
            || (boostType == 2 && SingletonMono<DataManager>.I.saveData.boostKi > 0))
        {
            // Selecting does not spend stock yet; OnNext deducts it.
            m_Boost[boostType] = true;
            UpdateStatus();
            return;
        }
        // The closures below use this copy later, when the option button is pressed and when the
        // video ends.
        int cacheValue = boostType;
        MessageWithOptionDialogParams p = new MessageWithOptionDialogParams();
        p.option = "Watch";
        p.defaultOption = "No";
        p.OnOptionButton = () => {
            MessageDialogParams msgP;
            // No video is offered once the saved reward-view count reaches 20 or the ads manager
            // reports no video.
            if (SingletonMono<DataManager>.I.saveData.rewardVideoView >= 20
                || !SingletonMono<AdsManager>.I.IsVideoAvaiable())
            {
                msgP = new MessageDialogParams();
                msgP.msg = "Ads not available! Please come back later!";
                DialogManager.Show(DialogIndex.MessageDialog, msgP);
                return;
            }
            else
            {
                SingletonMono<TrackingManager>.I.TrackEvent("REWARD_VIDEO_START", "placement", "BOOSTER_TYPE_" + cacheValue);
                bool noAds = SingletonMono<AdsManager>.I.ShowVideo((status) => {
                    // Only a video that ends without error grants charges; other statuses leave
                    // the data unchanged.
                    if (status == AdsManager.AdsVideoEndError.None)
                    {
                        SingletonMono<TrackingManager>.I.TrackEvent("REWARD_VIDEO_DONE", "placement", "BOOSTER_TYPE_" + cacheValue);
                        // Adds three charges, for example boostHp 0 becomes 3, but the booster
                        // stays unselected, so the player taps it again to pick it.
                        if (cacheValue == 0)
                        {
                            SingletonMono<DataManager>.I.saveData.boostPower += 3;
                        }
                        else if (cacheValue == 1)
                        {
                            SingletonMono<DataManager>.I.saveData.boostHp += 3;
                        }
                        else
                        {
                            SingletonMono<DataManager>.I.saveData.boostKi += 3;
                        }
                        SingletonMono<DataManager>.I.ViewRewaredAds();
                        // Saved right away so the granted charges persist; UpdateStatus then turns
                        // WATCH ADS into USE.
                        SingletonMono<DataManager>.I.SaveGameData();
                        UpdateStatus();
                    }
                });
                // ShowVideo returning false is treated as no video shown, with the same message as
                // above.
                if (!noAds)
                {
                    msgP = new MessageDialogParams();
                    msgP.msg = "Ads not available! Please come back later!";
                    DialogManager.Show(DialogIndex.MessageDialog, msgP);
                    return;
                }
            }
        };
        // The count in the text matches the three charges granted on reward.
        if (cacheValue == 0)
        {
            p.msg = string.Format("Watch ads to boost 30% DMG for {0} matchs!!", 3);
        }
        else if (cacheValue == 1)
        {
            p.msg = string.Format("Watch ads to boost 50% HP for {0} matchs!!", 3);
        }
        else
        {
            p.msg = string.Format("Watch ads to have FULL KI for {0} matchs!!", 3);
        }
        DialogManager.Show(DialogIndex.MessageWithOptionDialog, p);
    }

    public override void Setup(DialogParams dialogParams)
    {
        // Each opening starts with nothing selected, whatever params are passed.
        m_Boost[0] = false;
        m_Boost[1] = false;
        m_Boost[2] = false;
        UpdateStatus();
    }
}
