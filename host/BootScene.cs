// Host: builds what the boot scene (0) and the view and dialog prefabs of the game would hold.
using System;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Builds the boot prefab, then registers the view and dialog prefabs. The pools are looked up only
/// after the Instantiate call, because the SpawnPool components they come from sit on manager
/// children of that copy.
/// </summary>
public static class BootScene
{
    /// <summary>
    /// Each entry gives the prefab name, the component added to it, and array or list lengths for
    /// Placeholders.Fill. For example, MenuView gets five dailyTaskList placeholders, and an empty
    /// table leaves every array at length 0.
    /// </summary>
    static readonly (string name, Type type, (string, int)[] sizes)[] Views =
    {
        ("EmptyView", typeof(EmptyView), new (string, int)[0]),
        ("MenuView", typeof(MenuView), new[] { ("dailyTaskList", 5) }),
        ("ArcadeView", typeof(ArcadeView), new (string, int)[0]),
        ("VersusView", typeof(VersusView), new (string, int)[0]),
        ("PrepareFightView", typeof(PrepareFightView), new (string, int)[0]),
        ("SettingView", typeof(SettingView), new (string, int)[0]),
        ("CreditView", typeof(HelpView), new (string, int)[0]),
        ("PauseView", typeof(PauseView), new (string, int)[0]),
        ("HelpView", typeof(HelpView), new (string, int)[0]),
        ("SelectModeView", typeof(SelectModeView), new[] { ("BTN_MODES", 4) }),
        ("ShopView", typeof(ShopView), new (string, int)[0]),
        ("RewardView", typeof(RewardView), new (string, int)[0]),
        ("IAPShopView", typeof(IAPShopView), new[] { ("OBJ_FIRSTPURCHASE", 6) }),
        ("TutorialView", typeof(TutorialView), new[] { ("tutorialStep", 3) }),
        ("CasinoView", typeof(CasinoView), new[] { ("RewardImageSprites", 3), ("RewardImages", 8), ("RewardTexts", 8) }),
    };

    /// <summary>
    /// Same shape as Views. Each dialog built from it also gets a Content child in Dialog.
    /// </summary>
    static readonly (string name, Type type, (string, int)[] sizes)[] Dialogs =
    {
        ("MessageDialog", typeof(MessageDialog), new (string, int)[0]),
        ("ExitGameDialog", typeof(ExitGameDialog), new (string, int)[0]),
        ("DailyLoginDialog", typeof(DailyLoginDialog), new (string, int)[0]),
        ("BuyZeniDialog", typeof(BuyZeniDialog), new (string, int)[0]),
        ("MessageWithOptionDialog", typeof(MessageWithOptionDialog), new (string, int)[0]),
        ("BuyDiamondDialog", typeof(BuyDiamondDialog), new (string, int)[0]),
        ("BuyStarterPackDialog", typeof(BuyStarterPackDialog), new (string, int)[0]),
        ("YesNoDialog", typeof(YesNoDialog), new (string, int)[0]),
        ("BoosterDialog", typeof(BoosterDialog), new[] { ("BoosterRemainText", 3), ("BoosterUseText", 3) }),
        ("AchievementDialog", typeof(AchievementDialog), new (string, int)[0]),
    };

    public static void Build()
    {
        // A template only: the scene holds the copy made from it at the Instantiate call, not this
        // object.
        GameObject boot = Engine.NewPrefab("Boot");
        boot.AddComponent<GameStart>();
        Manager<DataManager>(boot);
        Manager<GameManager>(boot);
        GlobalGUI gui = Manager<GlobalGUI>(boot);
        // Fill made these panels and the cheat mask as placeholders. They start hidden until the
        // game shows them.
        gui.loadBattle.gameObject.SetActive(false);
        gui.loadUIView.gameObject.SetActive(false);
        gui.cheatMask.SetActive(false);
        // ViewManager and DialogManager each carry a SpawnPool on their own object, and the view
        // and dialog prefab pools are added to these at the end of Build.
        Manager<ViewManager>(boot).gameObject.AddComponent<SpawnPool>();
        Manager<DialogManager>(boot).gameObject.AddComponent<SpawnPool>();
        // Five music and three menu sound entries. The loops number them by position because
        // PlayMusic and PlaySound find entries by these indexes; musics[2] answers MusicIndex
        // value 2.
        AudioManager audio = Manager<AudioManager>(boot, ("musics", 5), ("menuSounds", 3));
        for (int i = 0; i < audio.musics.Length; i++) audio.musics[i].musicIndex = (MusicIndex)i;
        for (int i = 0; i < audio.menuSounds.Length; i++) audio.menuSounds[i].soundIndex = (MenuSoundIndex)i;
        Manager<AdsManager>(boot);
        Manager<ShopManager>(boot);
        Manager<TrackingManager>(boot);
        Manager<UI2DManager>(boot, ("UIList", 5));
        Manager<DetectCheat>(boot);

        GameObject root = Object.Instantiate(boot);
        root.name = "Boot";
        AddPrefabs(PoolManager.Pools["ViewManager"], Views, View);
        AddPrefabs(PoolManager.Pools["DialogManager"], Dialogs, Dialog);
    }

    /// <summary>
    /// Each manager is a child named after its type, so the object name matches the type. Sizes are
    /// keyed by field name, as Fill expects.
    /// </summary>
    static T Manager<T>(GameObject root, params (string, int)[] sizes) where T : Component
    {
        T manager = Placeholders.Child<T>(root, typeof(T).Name);
        Placeholders.Fill(manager, sizes);
        return manager;
    }

    /// <summary>
    /// preloadAmount 0 keeps every pool empty until a view or dialog is first spawned. Each prefab
    /// is built by make from its table entry.
    /// </summary>
    static void AddPrefabs(SpawnPool pool, (string name, Type type, (string, int)[] sizes)[] list, Func<string, Type, (string, int)[], GameObject> make)
    {
        foreach (var (name, type, sizes) in list)
        {
            pool.CreatePrefabPool(new PrefabPool(make(name, type, sizes).transform) { preloadAmount = 0 });
        }
    }

    /// <summary>
    /// The RectTransform is added before Fill, so Placeholders.Child gives every placeholder below
    /// it a RectTransform too.
    /// </summary>
    static GameObject UIPrefab(string name, Type type, (string, int)[] sizes)
    {
        GameObject go = Engine.NewPrefab(name);
        go.AddComponent<RectTransform>();
        Placeholders.Fill(go.AddComponent(type), sizes);
        return go;
    }

    static GameObject View(string name, Type type, (string, int)[] sizes)
    {
        GameObject go = UIPrefab(name, type, sizes);
        // Matches on the view's runtime type. Views with no case here get only their placeholders.
        switch (go.GetComponent<View>())
        {
            case ArcadeView arcade:
                // A template passed in as the item prefab. It is not placed in the scene here.
                arcade.characterItem = UIPrefab("CharacterItem", typeof(CharacterItem), new (string, int)[0]);
                break;
            case VersusView versus:
                versus.characterItem = UIPrefab("CharacterItem", typeof(CharacterItem), new (string, int)[0]);
                break;
            case ShopView shop:
                shop.shopItem = UIPrefab("ShopItem", typeof(ShopItem), new (string, int)[0]);
                // The added Button lets Click find the go-to-store object. The parents moved below
                // are the placeholder groups Make creates, so each part travels with its group
                // into the unlock button.
                ShopItem item = shop.shopItem.GetComponent<ShopItem>();
                item.OBJ_GOTOSTORE.AddComponent<Button>();
                // The price, its currency icons and the ads text sit on the unlock button.
                foreach (Component part in new Component[] { item.LBL_PRICE, item.IMG_ZENIE, item.IMG_DIAMOND, item.VIEWADS })
                    part.transform.parent.SetParent(item.BTN_UNLOCK.transform, false);
                break;
            case MenuView menu:
                // Wires the daily task buttons as a scene would. Click only runs listeners added
                // in code.
                menu.OBJ_DAILY_TASK_PANEL.BTN_DAILY_TASK_X2.onClick.AddListener(menu.OBJ_DAILY_TASK_PANEL.DoubleReward);
                menu.OBJ_DAILY_TASK_PANEL.BTN_DAILY_TASK_REFRESH.onClick.AddListener(menu.OBJ_DAILY_TASK_PANEL.RefreshTask);
                break;
            case RewardView reward:
                // AddComponent returns the new Button, so the listener attaches in the same
                // expression.
                reward.BTN_CLAIM.AddComponent<Button>().onClick.AddListener(reward.OnClaim);
                reward.BTN_MAIN_MENU.AddComponent<Button>().onClick.AddListener(reward.OnMainMenu);
                reward.BTN_REBORN.AddComponent<Button>().onClick.AddListener(reward.OnReborn);
                reward.BTN_REBORN_DIAMOND.AddComponent<Button>().onClick.AddListener(reward.OnRebornDiamond);
                break;
            case TutorialView tutorial:
                // Each step gets a Text child named "page" reading "Tutorial page 1" to "Tutorial
                // page 3", so Screen can show which step is open.
                for (int i = 0; i < tutorial.tutorialStep.Length; i++)
                    Placeholders.Child<Text>(tutorial.tutorialStep[i], "page").text = "Tutorial page " + (i + 1);
                break;
        }
        return go;
    }

    static GameObject Dialog(string name, Type type, (string, int)[] sizes)
    {
        GameObject go = UIPrefab(name, type, sizes);
        // An empty Content child under the dialog root.
        Placeholders.Child<RectTransform>(go, "Content");
        return go;
    }
}
