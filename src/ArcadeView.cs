/*
 * Drives the arcade fighter-select screen. Setup builds one list item per fighter record, creating
 * them only once, then rewires each item's button according to whether that fighter is unlocked.
 * WalkedIn resets the stage to the first battle map and reselects the fighter stored in the save
 * data. ShowPlayer keeps the preview skin, the highlighted item, currentHeroChoose and the saved
 * choice in step. OnFight and OnChangeStage copy the chosen fighter and map into GameManager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class ArcadeView : View
{
    public Text LBL_ZENIE;

    public Transform fighterListContent;
    public GameObject characterItem;
    /// <summary>
    /// Holds one item per fighter record, in record order, so index i here matches
    /// configFighter.records[i].
    /// </summary>
    List<CharacterItem> listCharacterModel;
    /// <summary>
    /// Index of the highlighted fighter; ShowPlayer reads it to unhighlight the old item before
    /// moving it.
    /// </summary>
    int currentHeroChoose;
    /// <summary>
    /// Index into configBattleMap.records, kept equal to GameManager.map.
    /// </summary>
    int currentStage;
    public SkeletonGraphic charImage;
    public Text stageName;


    public void OnFight()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        // The player is set on every fight, whichever path follows below.
        SingletonMono<GameManager>.I.player = currentHeroChoose;
        // Training starts play at once; every other mode opens the booster dialog first.
        if (SingletonMono<GameManager>.I.gameMode == GameMode.TRANING)
        {
            SingletonMono<GameManager>.I.OnPlay();
        }
        else
        {
            DialogManager.Show(DialogIndex.BoosterDialog);
        }
    }

    /// <summary>
    /// Button handler for locked fighters: shows a message whose "Shop" option opens ShopView
    /// behind the loading view.
    /// </summary>
    static void BuyCharacterCallback()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CHOOSE);
        MessageWithOptionDialogParams param = new MessageWithOptionDialogParams();
        param.option = "Shop";
        param.OnOptionButton = () =>
        {
            SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(() =>
            {
                ViewManager.SwitchView(ViewIndex.ShopView);
            });
        };
        param.msg = "This warrior hasn't unlocked!!";
        DialogManager.Show(DialogIndex.MessageWithOptionDialog, param);
    }

    /// <summary>
    /// Instantiates the item prefab once per fighter record under the list content, with the scale
    /// reset to one after reparenting.
    /// </summary>
    void AddGenerateModelCharacter()
    {
        listCharacterModel = new List<CharacterItem>();
        int n = ConfigDataManager.configFighter.records.Count;
        for (int i = 0; i < n; i++)
        {
            GameObject item = GameObject.Instantiate(characterItem);
            item.transform.SetParent(fighterListContent);
            item.transform.localScale = Vector3.one;
            listCharacterModel.Add(item.GetComponent<CharacterItem>());
        }
    }

    /// <summary>
    /// Rebinds every existing item, so a fighter unlocked since the last Setup becomes selectable.
    /// </summary>
    void GenerateModelCharacter()
    {
        int n = ConfigDataManager.configFighter.records.Count;
        for (int i = 0; i < n; i++)
        {
            // A per-iteration copy, so each click lambda keeps its own index rather than the
            // loop's shared variable.
            int fighterIndex = i;
            CharacterItem item = listCharacterModel[i];
            // Setup runs on each show and reuses the same items, so old listeners are cleared
            // before new ones are added.
            item.BTN_CHOOSE.onClick.RemoveAllListeners();
            item.SetChoosed(false);
            if (ConfigDataManager.configFighter.records.Count <= i)
            {
                item.IMG_AVATAR.color = Color.black;
                item.IMG_BG.material = SingletonMono<GlobalGUI>.I.GrayscaleMaterial;
                item.BTN_CHOOSE.interactable = false;
            }
            else
            {
                // Unlocked fighters select and preview on click; locked ones get the shop prompt
                // instead.
                if (SingletonMono<DataManager>.I.IsUnlockCharacter(ConfigDataManager.configFighter.records[i].name))
                {
                    item.ShowData(ConfigDataManager.configFighter.records[i].image, true);
                    item.BTN_CHOOSE.onClick.AddListener(() =>
                    {
                        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CHOOSE);
                        ShowPlayer(fighterIndex);
                    });
                }
                else
                {
                    item.ShowData(ConfigDataManager.configFighter.records[i].image, false);
                    item.BTN_CHOOSE.onClick.AddListener(BuyCharacterCallback);
                }
            }
        }
    }

    /// <summary>
    /// The item list is created only on the first Setup; later calls only refresh the zeni label
    /// and the bindings.
    /// </summary>
    public override void Setup(ViewParams viewParams)
    {
        LBL_ZENIE.text = SingletonMono<DataManager>.I.zeni.ToString();
        if (listCharacterModel == null)
        {
            AddGenerateModelCharacter();
        }
        GenerateModelCharacter();
    }

    public override bool PreWalkIn()
    {
        SingletonMono<UI2DManager>.I.ShowUI(UI2DManager.UI2D.ARCADE);
        return base.PreWalkIn();
    }

    static void OnBackCallback()
    {
        ViewManager.SwitchView(ViewIndex.SelectModeView);
    }

    public void OnBack()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.BACK);
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(OnBackCallback);
    }


    public override void WalkedOut()
    {
        SingletonMono<AudioManager>.I.StopMusic();
    }
    public override void WalkedIn()
    {
        SingletonMono<AudioManager>.I.PlayMusic(MusicIndex.ARCADE);
        currentStage = 0;
        SingletonMono<GameManager>.I.map = 0;
        stageName.text = ConfigDataManager.configBattleMap.records[0].name;
        // Restores the last saved choice; this needs listCharacterModel, which Setup builds.
        ShowPlayer(SingletonMono<DataManager>.I.saveData.lastHeroChoose);
        SingletonMono<GlobalGUI>.I.loadUIView.EndLoadView(null);

    }

    /// <summary>
    /// Example: if 2 was chosen and index 5 is clicked, item 2 is unhighlighted, item 5 is
    /// highlighted, and 5 is saved as the last choice.
    /// </summary>
    void ShowPlayer(int index)
    {
        var fighter = ConfigDataManager.configFighter.records[index];
        charImage.Skeleton.SetSkin(fighter.skin_name);
        charImage.Skeleton.SetSlotsToSetupPose();
        // Uses the old value of currentHeroChoose, so it must run before the assignment below.
        listCharacterModel[currentHeroChoose].SetChoosed(false);
        listCharacterModel[index].SetChoosed(true);
        currentHeroChoose = index;
        SingletonMono<DataManager>.I.saveData.lastHeroChoose = index;
    }

    /// <summary>
    /// Steps to the next map and wraps around: with 3 maps, stage 2 goes to 3, which is reset to 0.
    /// </summary>
    public void OnChangeStage()
    {
        currentStage++;
        if (currentStage >= ConfigDataManager.configBattleMap.records.Count)
        {
            currentStage = 0;
        }
        SingletonMono<GameManager>.I.map = currentStage;
        ConfigBattleMapRecord record = ConfigDataManager.configBattleMap.records[currentStage];
        stageName.text = record.name;
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
    }
}
