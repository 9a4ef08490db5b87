/*
 * Drives a two-step fighter selection screen: the first player picks a fighter, then an opponent
 * is picked, and the stage can be cycled before play starts. Setup builds one list item per
 * fighter record once and rebinds their buttons each time; WalkedIn resets to the saved hero and
 * an opponent that differs from it. The isP1ChooseView flag decides whether Show writes to
 * GameManager.player or GameManager.npc, and the done and back handlers flip it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;

public class VersusView : View
{
    public Text LBL_ZENIE;
    public Transform fighterListContent;
    public GameObject characterItem;

    /// <summary>
    /// Null until SetupAll runs; afterwards holds one item per fighter record, indexed like
    /// ConfigDataManager.configFighter.records.
    /// </summary>
    private List<CharacterItem> characterItemList = null;
    private bool isP1ChooseView = false;
    /// <summary>
    /// Index of the item Show last marked as chosen, set by either side, so Show can clear it
    /// before marking the new one.
    /// </summary>
    private int P1SkinChoose;
    public SkeletonGraphic P1Image;
	public SkeletonGraphic P2Image;
    public Text stageName;
    public GameObject P1DoneBtn;
    public GameObject P2DoneBtn;
    /// <summary>
    /// Index into configBattleMap records; reset to 0 by DefaultSetup and advanced by
    /// OnChangeStage.
    /// </summary>
    private int map;

    public override void WalkedOut ()
    {
        SingletonMono<AudioManager>.I.StopMusic();
    }

    void SetupAll()
    {
        // Items are created only on the first call, so later Setup calls reuse them instead of
        // adding duplicates under fighterListContent.
        if(characterItemList == null)
        {
            characterItemList = new List<CharacterItem>();
            List<ConfigFighterRecord> configList = ConfigDataManager.configFighter.records;
            int fighterCount = configList.Count;
            for (int i = 0; i < fighterCount; i++)
            {
                GameObject itemGO = Instantiate(characterItem);
                itemGO.transform.SetParent(fighterListContent);
                itemGO.transform.localScale = Vector3.one;
                characterItemList.Add(itemGO.GetComponent<CharacterItem>());
            }
        }
    }

    public void OnP1ChooseDone()
    {
        P1DoneBtn.SetActive(false);
        P2DoneBtn.SetActive(true);
        isP1ChooseView = false;
        Show(SingletonMono<GameManager>.I.npc);
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
    }

    public void OnBack ()
	{
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.BACK);
        // From the first player's step, back leaves to mode selection; from the opponent step it
        // returns to the first player's step and re-shows the current player.
        if (this.isP1ChooseView == true) {
			SingletonMono<GlobalGUI>.I.loadUIView.StartoadView (delegate {
				ViewManager.SwitchView (ViewIndex.SelectModeView);
			});
		} else {
            P1DoneBtn.SetActive(true);
            P2DoneBtn.SetActive (false);
            isP1ChooseView = true;
            Show(SingletonMono<GameManager>.I.player);
		}
	}

    public void OnChangeStage()
    {
        // Wraps around: with three maps, pressing at map 2 gives map 0.
        map++;
        if (map >= ConfigDataManager.configBattleMap.records.Count)
        {
            map = 0;
        }
        SingletonMono<GameManager>.I.map = this.map;
        ConfigBattleMapRecord battleMapRecord = ConfigDataManager.configBattleMap.records[this.map];
        stageName.text = battleMapRecord.name;
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
    }

    public override bool PreWalkIn ()
    {
        SingletonMono<UI2DManager>.I.ShowUI(UI2DManager.UI2D.ARCADE);
        return base.PreWalkIn ();
    }

    public override void WalkedIn ()
    {
        SingletonMono<AudioManager>.I.PlayMusic(MusicIndex.VERUS);
        DefaultSetup();
        SingletonMono<GlobalGUI>.I.loadUIView.EndLoadView (null);
    }

    /// <summary>
    /// Used for locked fighters; the dialog's Shop option opens ShopView behind the loading screen.
    /// </summary>
    private static void OnLockCharacter()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CHOOSE);
        MessageWithOptionDialogParams param = new MessageWithOptionDialogParams();
        param.option = "Shop";
        param.OnOptionButton = delegate()
        {
            SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(delegate () {
                    ViewManager.SwitchView (ViewIndex.ShopView);
                }
            );
        };
        param.msg = "This warrior hasn't unlocked!!";
        DialogManager.Show (DialogIndex.MessageWithOptionDialog, param);
    }

    public override void Setup(ViewParams viewParams)
    {
        LBL_ZENIE.text = SingletonMono<DataManager>.I.zeni.ToString();
        if (characterItemList == null)
        {
            SetupAll();
        }
        // Runs every time so unlock state and button listeners reflect current data.
        SetupListItem();
    }

    void DefaultSetup()
    {
        map = 0;
        SingletonMono<GameManager>.I.map = 0;
        stageName.text = ConfigDataManager.configBattleMap.records[0].name;
        isP1ChooseView = false;
        // The opponent is shown first, with isP1ChooseView false, as fighter 0 unless the saved
        // hero is 0, then 1; e.g. saved hero 3 gives npc 0, saved hero 0 gives npc 1. Showing the
        // player last leaves its item highlighted and the flag true.
        Show(SingletonMono<DataManager>.I.saveData.lastHeroChoose != 0 ? 0 : 1);
        isP1ChooseView = true;
        Show(SingletonMono<DataManager>.I.saveData.lastHeroChoose);
        P1DoneBtn.SetActive(true);
        P2DoneBtn.SetActive(false);
    }

    private void SetupListItem()
    {
        List<ConfigFighterRecord> configList = ConfigDataManager.configFighter.records;
        int fighterCount = configList.Count;
        for (int i = 0; i < fighterCount; i++)
        {
            // Copies the loop variable so each listener captures its own index.
            int fighterIndex = i;
            CharacterItem characterItemView = characterItemList[fighterIndex];
            // Clears listeners from earlier Setup calls so a click does not fire several times.
            characterItemView.BTN_CHOOSE.onClick.RemoveAllListeners();
            characterItemView.SetChoosed(false);
            if (ConfigDataManager.configFighter.records.Count <= i)
            {
                characterItemView.IMG_AVATAR.color = Color.black;
                characterItemView.IMG_BG.material = SingletonMono<GlobalGUI>.I.GrayscaleMaterial;
                characterItemView.BTN_CHOOSE.interactable = false;
            }
            else if (SingletonMono<DataManager>.I.IsUnlockCharacter(ConfigDataManager.configFighter.records[fighterIndex].name))
            {
                characterItemView.ShowData(ConfigDataManager.configFighter.records[fighterIndex].image, true);
                // Clicking an unlocked fighter assigns it to whichever side is currently choosing.
                characterItemView.BTN_CHOOSE.onClick.AddListener(delegate ()
                                                                    {
                                                                        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CHOOSE);
                                                                        Show(fighterIndex);
                                                                    }
                                                                );
            }
            else
            {
                characterItemView.ShowData(ConfigDataManager.configFighter.records[fighterIndex].image, false);
                // Locked fighters stay listed, but clicking only opens the unlock dialog.
                characterItemView.BTN_CHOOSE.onClick.AddListener(OnLockCharacter);
            }
        }
    }

    private void Show(int index)
    {
        ConfigFighterRecord fighterInfo = ConfigDataManager.configFighter.records[index];
        if(isP1ChooseView == true)
        {
            SingletonMono<GameManager>.I.player = index;
            P1Image.Skeleton.SetSkin(fighterInfo.skin_name);
            P1Image.Skeleton.SetSlotsToSetupPose();
            // Only the first player's choice is saved as lastHeroChoose, which DefaultSetup reads.
            SingletonMono<DataManager>.I.saveData.lastHeroChoose = index;
        }
        else
        {
            SingletonMono<GameManager>.I.npc = index;
            P2Image.Skeleton.SetSkin(fighterInfo.skin_name);
            P2Image.Skeleton.SetSlotsToSetupPose();
        }
        characterItemList[P1SkinChoose].SetChoosed(false);
        characterItemList[index].SetChoosed(true);
        P1SkinChoose = index;
    }

    public void OnP2ChooseDone()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        // Training mode starts play immediately; other modes go through the booster dialog first.
        if (SingletonMono<GameManager>.I.gameMode == GameMode.TRANING)
        {
            SingletonMono<GameManager>.I.OnPlay();
        }
        else
        {
            DialogManager.Show (DialogIndex.BoosterDialog);
        }
    }
}
