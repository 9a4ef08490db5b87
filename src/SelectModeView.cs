/*
 * Lets the player pick a game mode and difficulty, shows the matching config record, and starts
 * the chosen match. Setup loads the currency count and the saved difficulty, and OnSelectMode and
 * OnDifficultChange change the selection. Each of these paths ends in RefreshModeInfo, which
 * redraws the labels and button highlights. OnGo copies the selection into GameManager and
 * switches views inside a loading-view callback, and WalkedIn closes that loading view.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectModeView : View
{
    /// <summary>
    /// Setup does not reset this, so its value (VERSUS at start) is what RefreshModeInfo shows
    /// first.
    /// </summary>
    private GameMode selectedMode = GameMode.VERSUS;
    public Text LBL_ZENI;
    public Text LBL_MODE_NAME;
    public Text LBL_REWARD;
    public Text LBL_DIFFICULT;
    public Text LBL_RULE;
    /// <summary>
    /// Indexed by the GameMode value cast to int, so the array order must follow the enum order.
    /// </summary>
    public Button[] BTN_MODES;
    private GameDifficult selectedDifficult;

    public override void Setup(ViewParams viewParams)
    {
        LBL_ZENI.text = SingletonMono<DataManager>.I.zeni.ToString();
        selectedDifficult = SingletonMono<DataManager>.I.saveData.gameDifficult;
        RefreshModeInfo();
    }

    public override bool PreWalkIn()
    {
        SingletonMono<UI2DManager>.I.ShowUI(UI2DManager.UI2D.ARCADE);
        return base.PreWalkIn();
    }

    public override void WalkedIn()
    {
        SingletonMono<AudioManager>.I.PlayMusic(MusicIndex.MAIN);
        SingletonMono<GlobalGUI>.I.loadUIView.EndLoadView();
    }

    public void OnBack()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.BACK);
        // The view switch runs only inside the loading view's callback, not right away.
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(delegate {
                ViewManager.BackEmptyWithView(ViewIndex.MenuView);
        });
    }

    public override void WalkedOut()
    {
        SingletonMono<AudioManager>.I.StopMusic();
    }

    public void OnGo()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        // Written before the switch so that the next view can read the selection from GameManager.
        SingletonMono<GameManager>.I.gameMode = selectedMode;
        SingletonMono<GameManager>.I.gameDifficult = selectedDifficult;
        // SINGLE and SURVIVAL open ArcadeView, and every other mode opens VersusView.
        if (selectedMode == GameMode.SINGLE || selectedMode == GameMode.SURVIVAL) {
            SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(delegate {
                ViewManager.SwitchView(ViewIndex.ArcadeView);
            });
        }
        else {
            SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(delegate {
                ViewManager.SwitchView(ViewIndex.VersusView);
            });
        }
    }

    public void OnSelectMode(int mode)
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CHOOSE);
        // There is no range check here: mode must be a valid GameMode value and a valid BTN_MODES
        // index, or RefreshModeInfo fails.
        selectedMode = (GameMode)mode;
        RefreshModeInfo();
    }

    public void OnDifficultChange()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CHOOSE);
        // Cycles EASY to MEDIUM to HARD and back to EASY, and any other value also falls to EASY;
        // the choice is saved right away.
        if (selectedDifficult == GameDifficult.EASY) {
            selectedDifficult = GameDifficult.MEDIUM;
        }
        else if (selectedDifficult == GameDifficult.MEDIUM) {
            selectedDifficult = GameDifficult.HARD;
        }
        else {
            selectedDifficult = GameDifficult.EASY;
        }
        SingletonMono<DataManager>.I.saveData.gameDifficult = selectedDifficult;
        SingletonMono<DataManager>.I.SaveGameData();
        RefreshModeInfo();
    }

    private static Color selectedModeColor = new Color(0.94509804f, 1f, 0f, 1f);

    private void RefreshModeInfo()
    {
        int gameRuleIndex = (int)selectedMode;
        int gameMapIndex = (int)selectedDifficult;
        // Records are stored in groups of four per difficulty, ordered by mode within each group;
        // for example, difficulty 2 and mode 1 give index 2 * 4 + 1 = 9.
        int index = gameMapIndex * 4 + gameRuleIndex;
        ConfigGameModeRecord record = ConfigDataManager.configGameMode.GetRecord(index);
        LBL_MODE_NAME.text = string.Format("{0} MODE", record.name);
        LBL_RULE.text = record.rule;
        LBL_DIFFICULT.text = string.Format("DIFFICULTY: {0}", selectedDifficult.ToString());
        if (selectedMode == GameMode.SURVIVAL) {
            LBL_REWARD.text = "x???";
        }
        else {
            LBL_REWARD.text = string.Format("x {0}", record.reward);
        }
        // Clears every highlight first, so only the current mode's button keeps selectedModeColor.
        for (int i = 0; i < BTN_MODES.Length; i++) {
            BTN_MODES[i].image.color = Color.white;
        }
        BTN_MODES[(int)selectedMode].image.color = selectedModeColor;
    }
}
