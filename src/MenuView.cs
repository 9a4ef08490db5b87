using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MenuView : View {
    public DailyTaskPanel OBJ_DAILY_TASK_PANEL;
    public GameObject OBJ_DAILY_TASK_NOTE;

    public Text LBL_DAILY_LOGIN_TIME;
    public GameObject OBJ_DAILY_LOGIN_NOTE;

    public Text LBL_CASINO_TIME;
    public GameObject OBJ_CASINO_NOTE;

    public Button BTN_STARTER_PACK;

    public Text       LBL_STARTER_PACK_TIME;
    public GameObject OBJ_STARTER_PACK_NOTE;

    public RectTransform STARTER_PACK_GROUP;

    public Text LBL_VERSION;

    private bool isShowDialogDailyMission;

    private static bool isOpenAds = true;

    public override void Setup(ViewParams viewParams) {
        SingletonMono<DataManager>.I.CheckResetNewDay();

        LBL_VERSION.text = "Version: " + Application.version;
        LBL_VERSION.transform.parent.gameObject.SetActive(false);

        // Check button reward
        UpdateDailyLoginReward();
        UpdateCasinoFree();
        UpdateStarterPack();
        var check = OBJ_DAILY_TASK_PANEL.CheckDailyTask();
        OBJ_DAILY_TASK_NOTE.SetActive(check);

        this.isShowDialogDailyMission = false;
        MenuView.isOpenAds            = false;

        Refresh();
    }

    public override void Refresh() {
        base.Refresh();

        // update starter pack
        if (
            (SingletonMono<DataManager>.I.saveData.iapPurchased.ContainsKey("com.dragon.starterpack") &&
             SingletonMono<DataManager>.I.saveData.iapPurchased["com.dragon.starterpack"] > 0)
            || (DateTimeHelper.GetTimeNow() - SingletonMono<DataManager>.I.saveData.starterPackTime).TotalSeconds >=
            359996400d
        ) {
            BTN_STARTER_PACK.gameObject.SetActive(false);
        }
    }

    IEnumerator PReleaseMemory() {
        yield return new WaitForSeconds(1f);
        BuyStarterPackDialogParams dialogParams = new BuyStarterPackDialogParams();
        DialogManager.Show(DialogIndex.BuyStarterPackDialog, dialogParams);
    }

    IEnumerator PRefreshMemories() {
        yield return new WaitForSeconds(1f);
    }

    public override bool PreWalkIn() {
        SingletonMono<UI2DManager>.I.ShowUI(UI2DManager.UI2D.MENU);
        return base.PreWalkIn();
    }

    public override void WalkedIn() {
        SingletonMono<AudioManager>.I.PlayMusic(MusicIndex.MAIN);

        SingletonMono<GlobalGUI>.I.loadUIView.EndLoadView(
            delegate {
            }
        );
    }

    public override void WalkedOut() {
        SingletonMono<AudioManager>.I.StopMusic();

        StopCoroutine("DailyLoginCountdown");
    }

    // ########################################
    // ## EVENT CLICK

    public void OnStartGame() {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(() => ViewManager.SwitchView(ViewIndex.SelectModeView));
    }

    public void OnShop() {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(() => ViewManager.SwitchView(ViewIndex.ShopView));
    }

    public void OnHowToPlay() {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(() => ViewManager.SwitchView(ViewIndex.TutorialView));
    }

    public void OnSetting() {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(() => ViewManager.SwitchView(ViewIndex.SettingView));
    }

    public void OnCasino() {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(() => ViewManager.SwitchView(ViewIndex.CasinoView));
    }
    // EVENT

    public void OnShopButton() {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(() => ViewManager.SwitchView(ViewIndex.ShopView));
    }

    public void OnStarterPack() {
        OBJ_STARTER_PACK_NOTE.SetActive(false);
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        BuyStarterPackDialogParams dialogParams = new BuyStarterPackDialogParams();
        DialogManager.Show(DialogIndex.BuyStarterPackDialog, dialogParams);
    }

    // ################################
    // ## DAILY MISSION

    public void OnDailyMission() {
        this.isShowDialogDailyMission = !this.isShowDialogDailyMission;
        if (this.isShowDialogDailyMission) {
            SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
            OBJ_DAILY_TASK_PANEL.Open();
        }
        else {
            SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.BACK);
            OBJ_DAILY_TASK_PANEL.Close();
        }

        OBJ_DAILY_TASK_NOTE.SetActive(false);
    }

    // ################################
    // ##

    public void OnDailyLoginReward() {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);

        int       day       = DateTimeHelper.GetTimeNow().Day;

        if (day != SingletonMono<DataManager>.I.saveData.dayLogin) {
            SingletonMono<DataManager>.I.UpdateLoginReward(day);
            DialogManager.Show(DialogIndex.DailyLoginDialog);
        }

        UpdateDailyLoginReward();
    }

    private void UpdateDailyLoginReward() {
        if (DateTimeHelper.GetTimeNow().Day != SingletonMono<DataManager>.I.saveData.dayLogin) {
            OBJ_DAILY_LOGIN_NOTE.SetActive(true);
            LBL_DAILY_LOGIN_TIME.text = "CAN CLAIM";
        }
        else {
            StartCoroutine("DailyLoginCountdown");
        }
    }

    IEnumerator DailyLoginCountdown() {
        OBJ_DAILY_LOGIN_NOTE.SetActive(false);
        while (DateTimeHelper.GetTimeNow().Day == SingletonMono<DataManager>.I.saveData.dayLogin) {
            LBL_DAILY_LOGIN_TIME.text = GetHMSTime(GetDailyLoginTime());
            yield return new WaitForSeconds(1);
        }
        yield return null;
        OBJ_DAILY_LOGIN_NOTE.SetActive(true);
        LBL_DAILY_LOGIN_TIME.text = "CAN CLAIM";
    }

    private void UpdateCasinoFree() {
        if ((DateTimeHelper.GetTimeNow() - SingletonMono<DataManager>.I.saveData.lastFreeCasino).TotalSeconds >=
            10800d) {
            OBJ_CASINO_NOTE.SetActive(true);
            LBL_CASINO_TIME.text = "FREE SPIN";
        }
        else {
            StartCoroutine("CasinoCountdown");
        }
    }

    IEnumerator CasinoCountdown() {
        OBJ_CASINO_NOTE.SetActive(false);

        double timeRemain = 0;
        while (timeRemain >= 0) {
            timeRemain                    =  10800d - (DateTimeHelper.GetTimeNow() - SingletonMono<DataManager>.I.saveData.lastFreeCasino).TotalSeconds;
            LBL_CASINO_TIME.text          =  GetHMSTime((int)timeRemain);
            yield return new WaitForSeconds(1);
        }
        yield return null;

        OBJ_CASINO_NOTE.SetActive(true);
        LBL_CASINO_TIME.text = "FREE SPIN";
    }

    private void UpdateStarterPack() {
        if (
            (SingletonMono<DataManager>.I.saveData.iapPurchased.ContainsKey("com.dragon.starterpack") &&
             SingletonMono<DataManager>.I.saveData.iapPurchased["com.dragon.starterpack"] > 0)
        ) {
            BTN_STARTER_PACK.gameObject.SetActive(false);
            return;
        }

        if ((DateTimeHelper.GetTimeNow() - SingletonMono<DataManager>.I.saveData.starterPackTime).TotalSeconds >=
            359996400d) {
            BTN_STARTER_PACK.gameObject.SetActive(false);
            LBL_STARTER_PACK_TIME.gameObject.SetActive(false);
            STARTER_PACK_GROUP.localScale = new Vector3(1.3f, 1.3f, 1f);
            STARTER_PACK_GROUP.GetChild(2).gameObject.SetActive(false);
        }
    }

    IEnumerator PUpdateStarterPack() {
        double timeRemain = 0;
        while (timeRemain >= 0) {
            timeRemain                     = 359996400d -
                                             (DateTimeHelper.GetTimeNow() - SingletonMono<DataManager>.I.saveData.starterPackTime).TotalSeconds;
            yield return new WaitForSeconds(1);
        }
        yield return null;

        LBL_STARTER_PACK_TIME.gameObject.SetActive(false);
        STARTER_PACK_GROUP.localScale = new Vector3(1.3f, 1.3f, 1f);
        STARTER_PACK_GROUP.GetChild(2).gameObject.SetActive(false);
    }

    private int GetDailyLoginTime() {
        DateTime dateNow   = DateTimeHelper.GetTimeNow();
        DateTime dateLogin = new DateTime(dateNow.Year, dateNow.Month, dateNow.Day, 23, 59, 59, 999);
        return (int) ((dateLogin - dateNow).TotalSeconds);
    }

    private string GetHMSTime(int time) {
        int  second = time % 60;
        int  minute = (time / 60) % 60;
        int  hour   = time / 3600;
        return string.Format("{0:D2}:{1:D2}:{2:D2}", hour, minute, second);
    }

    // ANDROID:
    private void Update() {
        #if UNITY_ANDROID
        if (Input.GetKeyDown(KeyCode.Escape))
            DialogManager.Show(DialogIndex.ExitGameDialog);
        #endif
    }

    // EVENT: Click button offer wall
    public void ShowOfferWall() {
        if (SingletonMono<AdsManager>.I.IsOfferWallAvaiable()) {
            SingletonMono<TrackingManager>.I.TrackEvent("BUTTON_OFFER_WALL", "have_offer_wall", "1");
            bool result = SingletonMono<AdsManager>.I.ShowOfferWall((int diamond) => {
                MessageDialogParams messageDialogParams = new MessageDialogParams();
                messageDialogParams.msg = string.Format("You get {0} diamond from free diamond!!", diamond);
                DialogManager.Show(DialogIndex.MessageDialog, messageDialogParams);

                SingletonMono<DataManager>.I.AddDiamond(diamond);
                SingletonMono<DataManager>.I.SaveGameData();

                SingletonMono<TrackingManager>.I.TrackEvent("OFFER_WALL_REWARD", "amount", diamond.ToString());
            });
        }
        else {
            SingletonMono<TrackingManager>.I.TrackEvent("BUTTON_OFFER_WALL", "have_offer_wall", "0");
            MessageDialogParams messageDialogParams = new MessageDialogParams();
            messageDialogParams.msg = "Ads not available! Please come back later!";
            DialogManager.Show(DialogIndex.MessageDialog, messageDialogParams);
        }
    }
    
    // evt
    public void OnAdsAchievement() {
        DialogManager.Show(DialogIndex.AchievementDialog);
    }
}
