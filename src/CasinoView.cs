/*
 * Runs an eight-slot prize wheel that the player spins for free once every 10800 seconds, for
 * diamonds, or by watching a rewarded video. OnEnable builds the weighted reward table and starts
 * the free-spin countdown, and Setup paints the wheel slots from that table. Each spin path sets
 * isSpinning and calls DoCasinoSpin, which picks a reward by weight and tweens the wheel to that
 * slot. When the tween ends, GetDelayReward may offer to double the prize with a video, and
 * GetCasinoReward grants it and clears isSpinning. The isSpinning flag is the shared lock that
 * keeps the spin buttons disabled until the prize is granted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using Random = System.Random;
using UnityEngine.UI;

public class CasinoView : View
{
    /// <summary>
    /// Diamonds taken by BuySpin for one spin; Setup also shows this number on the buy button.
    /// </summary>
    const int diamondMoneySpinCost = 10;
    /// <summary>
    /// One wheel slot. The chance field is a weight out of TotalRewardChance, not a percentage, and
    /// the entry's position in the table is the slot index on the wheel.
    /// </summary>
    private class RewardEntry
    {
        public CasinoRewardType type;
        public int amount;
        public int chance;

        public RewardEntry(CasinoRewardType _type, int _amount, int _chance)
        {
            type = _type;
            amount = _amount;
            chance = _chance;
        }
    }

    /// <summary>
    /// Both reward tables have weights that add up to exactly this value, so the draw in
    /// DoCasinoSpin always lands on an entry.
    /// </summary>
    const int TotalRewardChance = 100000;

    /// <summary>
    /// Indexed by the integer value of CasinoRewardType, so its order must follow that enum.
    /// </summary>
    public Sprite[] RewardImageSprites;

    public Text zenie;
    public Text diamond;
    public GameObject RotateObject;
    /// <summary>
    /// RewardImages and RewardTexts are matched to casinoRewards by index and need at least eight
    /// elements each.
    /// </summary>
    public Image[] RewardImages;
    public Text[] RewardTexts;
    public Button FreeButton;
    public Button BuyButton;
    public Button AdsButton;
    public Text FreeText;
    public Text BuyText;
    public Text AdsText;

    /// <summary>
    /// Static, so every instance of this view shares the table that was built last.
    /// </summary>
    static RewardEntry[] casinoRewards;
    /// <summary>
    /// Record index of the fighter that the FIGHTER slot awards. It is set to -1 after that fighter
    /// is granted.
    /// </summary>
    int unlockFighterOnDiamondIndex = -1;

    /// <summary>
    /// Set when a spin starts. It is cleared only by GetCasinoReward or by a failed video in
    /// AdsCallback.
    /// </summary>
    bool isSpinning = false;

    /// <summary>
    /// The ads callback registered here is removed in OnDisable. When the free spin is already
    /// ready, no countdown coroutine is started.
    /// </summary>
    void OnEnable()
    {
        PrepareCasinoRewards();
        SingletonMono<AdsManager>.I.RegisterAdsAvailableCallback(OnAdsAvailableChanged);

        if (SingletonMono<DataManager>.I.saveData != null && (DateTimeHelper.GetTimeNow() - SingletonMono<DataManager>.I.saveData.lastFreeCasino).TotalSeconds >= 10800d)
        {
            FreeText.text = "FREE";
            return;
        }

        StartCoroutine(CasinoCountdown());
    }

    /// <summary>
    /// Waits for save data to load, then refreshes the timer text once a second. It stops on the
    /// first tick whose remaining time is below zero.
    /// </summary>
    IEnumerator CasinoCountdown()
    {
        yield return new WaitUntil(() => SingletonMono<DataManager>.I.saveData != null);

        double seconds = 0;
        do
        {
            // 10800 minus the seconds since the last free spin; for example, 800 seconds after a
            // free spin this gives 10000, shown as 02:46:40.
            seconds = 10800d - (DateTimeHelper.GetTimeNow() - SingletonMono<DataManager>.I.saveData.lastFreeCasino).TotalSeconds;
            FreeText.text = FormatTime((int)seconds);
            yield return new WaitForSeconds(1f);
        }
        while (seconds >= 0);

        // Waits one frame before the label switches to FREE and the balances and buttons are
        // refreshed.
        yield return null;
        FreeText.text = "FREE";
        UpdateCoinNDiamond();
    }

    void PrepareCasinoRewards()
    {
        // The table is rebuilt on every enable and after a fighter is won, so it never offers a
        // fighter that is owned by now.
        if (ConfigDataManager.configFighter == null) return;
        // When configFighter is null, the method has already returned above and the previous table
        // is kept.
        casinoRewards = null;

        var fighterRecords = ConfigDataManager.configFighter.records;
        // Scans from the last record backwards, so the highest-indexed fighter that qualifies is
        // offered first.
        for (int i = fighterRecords.Count - 1; i >= 0; i--)
        {
            var fighter = fighterRecords[i];
            // Skips fighters that are free, already unlocked or priced in diamonds.
            if (fighter.unlock_price <= 0 || SingletonMono<DataManager>.I.IsUnlockCharacter(fighter.name) || fighter.price_type == CurrencyType.DIAMOND) continue;

            unlockFighterOnDiamondIndex = i;
            // Slot 0 is the fighter, at 100 of 100000 (0.1%). The eight weights sum to 100000.
            casinoRewards = new RewardEntry[] { new RewardEntry(CasinoRewardType.FIGHTER, 1, 100),
                                                new RewardEntry(CasinoRewardType.ZENIE, 30, 4800),
                                                new RewardEntry(CasinoRewardType.DIAMOND, 25, 6000),
                                                new RewardEntry(CasinoRewardType.ZENIE, 20, 15000),
                                                new RewardEntry(CasinoRewardType.DIAMOND, 50, 2400),
                                                new RewardEntry(CasinoRewardType.ZENIE, 10, 50000),
                                                new RewardEntry(CasinoRewardType.DIAMOND, 5, 20000),
                                                new RewardEntry(CasinoRewardType.ZENIE, 100, 1700)};
                                                                       
            break;
        }

        // No fighter qualified, so slot 2 gives 100 diamonds with the same weight of 100 and no
        // FIGHTER entry remains.
        if (casinoRewards == null)
        {
            casinoRewards = new RewardEntry[] {
                                                new RewardEntry(CasinoRewardType.DIAMOND, 5, 20000),
                                                new RewardEntry(CasinoRewardType.ZENIE, 10, 50000),
                                                new RewardEntry(CasinoRewardType.DIAMOND, 100, 100),
                                                new RewardEntry(CasinoRewardType.ZENIE, 20, 15000),
                                                new RewardEntry(CasinoRewardType.DIAMOND, 50, 2400),
                                                new RewardEntry(CasinoRewardType.ZENIE, 30, 4800),
                                                new RewardEntry(CasinoRewardType.DIAMOND, 25, 6000),
                                                new RewardEntry(CasinoRewardType.ZENIE, 100, 1700)};
        }

    }

    /// <summary>
    /// Reads the static table built by PrepareCasinoRewards, so OnEnable must have run first.
    /// viewParams is not used.
    /// </summary>
    public override void Setup(ViewParams viewParams)
    {
        for (int i = 0; i < casinoRewards.Length; i++)
        {
            if (casinoRewards[i].type == CasinoRewardType.FIGHTER)
            {
                // The fighter slot shows the avatar sprite loaded from Resources by the fighter's
                // image name, with no amount text.
                RewardImages[i].sprite = Resources.Load<Sprite>(string.Format("UI/MenuAvatar/{0}", ConfigDataManager.configFighter.records[unlockFighterOnDiamondIndex].image));
                RewardTexts[i].text = string.Empty;
            }
            else
            {
                RewardImages[i].sprite = RewardImageSprites[(int)casinoRewards[i].type];
                RewardTexts[i].text = casinoRewards[i].amount.ToString();
            }
            // Only diamond icons keep their aspect ratio.
            RewardImages[i].preserveAspect = casinoRewards[i].type == CasinoRewardType.DIAMOND;
        }

        BuyText.text = "x" + diamondMoneySpinCost;
        UpdateCoinNDiamond();
    }

    /// <summary>
    /// Refreshes the balances and enables the three spin buttons only while no spin is running.
    /// </summary>
    void UpdateCoinNDiamond()
    {
        zenie.text = SingletonMono<DataManager>.I.zeni.ToString();
        diamond.text = SingletonMono<DataManager>.I.diamond.ToString();
        BuyButton.interactable = !isSpinning;
        AdsButton.interactable = !isSpinning;
        FreeButton.interactable = !isSpinning;

        // The ads button stays clickable with no video ready and only turns grey; AdsSpin then
        // shows a message.
        AdsButton.image.material = SingletonMono<AdsManager>.I.IsVideoAvaiable() ? null : SingletonMono<GlobalGUI>.I.GrayscaleMaterial;
    }

    void OnDisable()
    {
        SingletonMono<AdsManager>.I.UnRegisterAdsAvailableCallback(OnAdsAvailableChanged);
    }

    /// <summary>
    /// Splits seconds into hours, minutes and seconds; for example, 3725 gives 01:02:05.
    /// </summary>
    string FormatTime(int totalSeconds)
    {
        int ss = totalSeconds % 60;
        int mm = (totalSeconds / 60) % 60;
        int hh = totalSeconds / 3600;

        return string.Format("{0:D2}:{1:D2}:{2:D2}", hh, mm, ss);
    }

    public void FreeSpin()
    {
        if (isSpinning) return;

        double seconds = 10800d - (DateTimeHelper.GetTimeNow() - SingletonMono<DataManager>.I.saveData.lastFreeCasino).TotalSeconds;

        // A free spin is allowed only once the full 10800 seconds have passed.
        if (seconds > 0) return;

        isSpinning = true;
        DoCasinoSpin(SpinType.FreeSpin);
        UpdateCoinNDiamond();

        // The new timestamp is stored after the spin starts, then the countdown restarts from
        // 03:00:00 and the save is written.
        SingletonMono<DataManager>.I.saveData.lastFreeCasino = DateTimeHelper.GetTimeNow();
        StartCoroutine(CasinoCountdown());
        SingletonMono<DataManager>.I.SaveGameData();
    }

    public void BuySpin()
    {
        if (isSpinning) return;

        // Shows a message and spends nothing when the player has fewer than 10 diamonds.
        if (SingletonMono<DataManager>.I.diamond < diamondMoneySpinCost)
        {
            DialogManager.Show(DialogIndex.MessageDialog, new MessageDialogParams()
            {
                msg = "You don't have enough resources to spin!!"
            });
            return;
        }

        isSpinning = true;
        SingletonMono<DataManager>.I.SpendDiamond(diamondMoneySpinCost);
        DoCasinoSpin(SpinType.DiamondSpin);
        UpdateCoinNDiamond();

    }

    enum SpinType
    {
        FreeSpin,
        DiamondSpin,
        VideoSpin,
    }

    /// <summary>
    /// Starts the wheel animation only. The prize is granted from the tween's completion callback,
    /// and isSpinning stays set until then.
    /// </summary>
    void DoCasinoSpin(SpinType spinType)
    {
        int rewardId = 0;
        // Integer draw from 0 to 99999; subtracting each weight in turn picks the entry whose band
        // holds the draw.
        int value = UnityEngine.Random.Range(0, TotalRewardChance);
        for (int i = 0; i < casinoRewards.Length; i++)
        {
            rewardId = i;
            // Example with the fighter table: a draw of 4950 fails slot 0 (weight 100, leaving
            // 4850), fails slot 1 (weight 4800, leaving 50), then stops at slot 2 because 50 <
            // 6000.
            if (value < casinoRewards[i].chance)
            {
                break;
            }

            value -= casinoRewards[i].chance;
        }

        // 360 degrees over eight slots.
        float anglePerReward = 45f;

        // Integer offsets from -10 to 9 degrees, so the pointer does not always stop at a slot's
        // centre.
        float randomAngle = UnityEngine.Random.Range(-10, 10);

        int rotateCount = UnityEngine.Random.Range(12, 18);

        // Works out to 45*rewardId - randomAngle - 360*rotateCount; for slot 2, an offset of 3 and
        // 12 turns this gives 90 - 3 - 4320 = -4233 degrees.
        float finalAngle = -(-anglePerReward * rewardId + randomAngle + 360 * rotateCount);

        float animationTime = 5.5f;

        Quaternion currentRotation = RotateObject.transform.rotation;

        Ease[] easeTypes = { Ease.OutSine, Ease.OutQuad, Ease.OutCubic, Ease.OutQuart, Ease.OutQuint, Ease.OutExpo, Ease.OutCirc };

        // The end angle is absolute, so the slot where the wheel stops depends only on rewardId
        // and the offset, not on where the wheel started.
        Tweener rotationTweener = DOTween.To(() => RotateObject.transform.rotation,
                                        x => RotateObject.transform.rotation = x,
                                        new Vector3(currentRotation.x, currentRotation.y, finalAngle), animationTime)
                            .SetEase(easeTypes[UnityEngine.Random.Range(0, easeTypes.Length)]).OnComplete(() =>
                            {
                                var data = new Dictionary<string, object>();
                                data["currency"] = spinType.ToString();
                                SingletonMono<TrackingManager>.I.TrackEvent("CASINO", data);
                                // The prize comes from the rewardId captured when the spin
                                // started.
                                StartCoroutine(GetDelayReward(casinoRewards[rewardId].type, casinoRewards[rewardId].amount));
                            });

        // Counts the spin toward the daily mission as soon as it starts, before any prize is
        // granted.
        SingletonMono<DataManager>.I.UpdateDailyMission(4, 1);
    }

    void OnAdsAvailableChanged(bool ready)
    {
        UpdateCoinNDiamond();
    }

    /// <summary>
    /// A finished video counts as a watched ad and starts the spin; any other result only releases
    /// the lock.
    /// </summary>
    void AdsCallback(AdsManager.AdsVideoEndError error)
    {
        if (error == AdsManager.AdsVideoEndError.None)
        {
            SingletonMono<DataManager>.I.ViewRewaredAds();
            SingletonMono<TrackingManager>.I.TrackEvent("REWARD_VIDEO_DONE", "placement", "SpinCasino");
            DoCasinoSpin(SpinType.VideoSpin);
        }
        else
        {
            isSpinning = false;
        }

        UpdateCoinNDiamond();
    }

    public void AdsSpin()
    {
        if (isSpinning) return;

        // Refuses the spin when no video is ready or when 20 rewarded videos have already been
        // counted.
        if (!SingletonMono<AdsManager>.I.IsVideoAvaiable() || SingletonMono<DataManager>.I.saveData.rewardVideoView >= 20)
        {
            DialogManager.Show(DialogIndex.MessageDialog, new MessageDialogParams()
            {
                msg = "Ads not available! Please come back later!"
            });
            return;
        }

        // Blocks other spins while the video plays; AdsCallback frees them if it was not watched.
        isSpinning = true;

        SingletonMono<TrackingManager>.I.TrackEvent("REWARD_VIDEO_START", "placement", "SpinCasino");

        SingletonMono<AdsManager>.I.ShowVideo(AdsCallback);
    }

    /// <summary>
    /// The half-second wait gives a pause after the wheel stops before any dialog appears.
    /// </summary>
    IEnumerator GetDelayReward(CasinoRewardType type, int amount)
    {
        yield return new WaitForSeconds(.5f);
        // Fighter prizes and players with no ads left get the prize at once; everyone else is
        // offered to double it.
        if (type != CasinoRewardType.FIGHTER && SingletonMono<DataManager>.I.saveData.rewardVideoView < 20 && SingletonMono<AdsManager>.I.IsVideoAvaiable())
        {
            DialogManager.Show(DialogIndex.MessageWithOptionDialog, new MessageWithOptionDialogParams()
            {
                option = "Watch",
                defaultOption = "Claim",
                OnBackButton = () =>
                {
                    GetCasinoReward(type, amount);
                },
                OnOptionButton = () =>
                {
                    SingletonMono<TrackingManager>.I.TrackEvent("REWARD_VIDEO_START", "placement", "Casino_Reward");
                    SingletonMono<AdsManager>.I.ShowVideo((AdsManager.AdsVideoEndError error) =>
                    {
                        // A video that does not finish still grants the normal amount, and either
                        // way the view is counted by ViewRewaredAds.
                        int addRate = 1;
                        if (error == AdsManager.AdsVideoEndError.None)
                        {
                            addRate = 2;
                            SingletonMono<TrackingManager>.I.TrackEvent("REWARD_VIDEO_DONE", "placement", "Casino_Reward");
                        }

                        SingletonMono<DataManager>.I.ViewRewaredAds();

                        GetCasinoReward(type, amount * addRate);
                    });
                },
                msg = string.Format("Watch ads to x2 your reward ({0} {1})!!", amount * 2, type == CasinoRewardType.ZENIE ? "Zeni" : "Diamond")
            });
        }
        else GetCasinoReward(type, amount);
    }


    public override void WalkedIn()
    {
        SingletonMono<AudioManager>.I.PlayMusic(MusicIndex.ARCADE);

        SingletonMono<GlobalGUI>.I.loadUIView.EndLoadView();
    }

    public override bool PreWalkIn()
    {
        // Shows the shop bar before the view walks in, then returns the base class's decision.
        SingletonMono<UI2DManager>.I.ShowUI(UI2DManager.UI2D.SHOP);
        return base.PreWalkIn();
    }

    /// <summary>
    /// Grants the prize, shows the result and releases the spin lock. It is the last step of every
    /// spin path that reaches a prize.
    /// </summary>
    public void GetCasinoReward(CasinoRewardType type, int amount)
    {
        var messageDialogParams = new MessageDialogParams();
        if (type == CasinoRewardType.ZENIE)
        {
            SingletonMono<DataManager>.I.AddZeni(amount);
            messageDialogParams.msg = string.Format("Congratulations! You get {0} Zeni from casino!!", amount);
        }
        else if (type == CasinoRewardType.DIAMOND)
        {
            SingletonMono<DataManager>.I.AddDiamond(amount);
            messageDialogParams.msg = string.Format("Congratulations! You get {0} Diamond from casino!!", amount);
        }
        else if(type == CasinoRewardType.FIGHTER)
        {
            // The fighter is unlocked with ZENIE as its currency and a price of 0.
            SingletonMono<DataManager>.I.UnlockNewCharacter(CurrencyType.ZENIE, 0, ConfigDataManager.configFighter.records[unlockFighterOnDiamondIndex].name);
            messageDialogParams.msg = string.Format("Congratulations! You unlock {0}!!", ConfigDataManager.configFighter.records[unlockFighterOnDiamondIndex].name);
            // The index must be reset before the table is rebuilt, because PrepareCasinoRewards
            // leaves it unchanged when no fighter qualifies.
            unlockFighterOnDiamondIndex = -1;
            // PrepareCasinoRewards chooses the next locked fighter, or the fallback table. Setup
            // then repaints the wheel slots.
            PrepareCasinoRewards();
            Setup(null);
        }
        DialogManager.Show(DialogIndex.MessageDialog, messageDialogParams);

        // Cleared after the dialog is shown, so the buttons become clickable again only once the
        // prize has been granted.
        isSpinning = false;
        UpdateCoinNDiamond();
    }

    public void OnBack()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.BACK);
        // Goes back to the menu only inside the loading screen's callback, after it has started.
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(() =>
    {
        ViewManager.BackEmptyWithView(ViewIndex.MenuView);
    });
    }

    public override void WalkedOut()
    {
        SingletonMono<AudioManager>.I.StopMusic();
    }
}
