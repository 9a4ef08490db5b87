/*
 * Builds and keeps up the fighter shop. InitList creates one ShopItem for each configured fighter
 * whose unlock_price is nonzero, and gives each locked fighter a store link, an ads-based unlock
 * or a confirm-and-buy button. UnlockFighter checks the record's currency against DataManager,
 * unlocks the fighter, redraws the balance labels and marks the matching items unlocked. Setup
 * fills the balances and then builds the list once. Refresh, run from PreWalkIn, re-syncs the
 * items and relies on shopItemList staying in config order, minus the records InitList skipped.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Spine.Unity;

public class ShopView : View {

	public Text zenie;
	public Text diamond;

	public Transform itemListRoot;
	public GameObject shopItem;
	/// <summary>
	/// Null until the first InitList call. Items are kept in config order with zero-price records
	/// left out, which is the mapping Refresh depends on.
	/// </summary>
	private List<ShopItem> shopItemList;
	/// <summary>
	/// The null check makes this run once, so repeated Setup calls don't instantiate duplicate
	/// items.
	/// </summary>
	private void InitList() {
		if (shopItemList != null)
			return;
		shopItemList = new List<ShopItem>();
		List<ConfigFighterRecord> fighterDataList = ConfigDataManager.configFighter.records;
		int fighterCount = fighterDataList.Count;
		for (int i = 0; i < fighterCount; i++) {

            // Records with an unlock_price of zero get no shop entry. Refresh skips the same
            // records so its counter stays aligned.
            if (fighterDataList[i].unlock_price == 0)
				continue;

			// Copy of the loop variable for the lambdas below. A C# for-loop variable is shared
			// across iterations, so capturing i would make every button use its final value.
			int fighterIndex = i;
            GameObject ob = (GameObject)GameObject.Instantiate(shopItem);
			ob.transform.SetParent(itemListRoot);
			ob.transform.localScale = Vector3.one;
			ShopItem item = ob.GetComponent<ShopItem>();
			item.IMG_FIGHTER.Skeleton.SetSkin(fighterDataList[i].skin_name);
			item.IMG_FIGHTER.Skeleton.SetSlotsToSetupPose();
			// Random.Range with int arguments excludes the upper bound, so the animation is
			// idle_1_1, idle_2_1 or idle_3_1.
			item.IMG_FIGHTER.AnimationState.SetAnimation(0, "idle_" + UnityEngine.Random.Range(1, 4) + "_1", true);
			item.fighterIndex = fighterIndex;
			// Added before the unlock branch so that an immediate UnlockFighter call below can
			// find this item in shopItemList.
			shopItemList.Add(item);
            if (!SingletonMono<DataManager>.I.IsUnlockCharacter(fighterDataList[i].name))
            {
				// A negative price on a locked fighter shows only the store link while the time
				// since starterPackTime is below the fixed threshold. Otherwise the fighter falls
				// through to the ads or currency branch, both of which use the absolute price.
				if (fighterDataList[i].unlock_price < 0 &&
					(DateTimeHelper.GetTimeNow() - SingletonMono<DataManager>.I.saveData.starterPackTime).TotalSeconds < 99999 * 3600)
				{
					item.BTN_UNLOCK.gameObject.SetActive(false);
					item.OBJ_UNLOCKED.SetActive(false);
					item.OBJ_GOTOSTORE.SetActive(true);
					Button storeButton = item.OBJ_GOTOSTORE.GetComponent<Button>();
					storeButton.onClick.RemoveAllListeners();
					storeButton.onClick.AddListener(() => {
						SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CHOOSE);
						SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(() => {
							ViewManager.SwitchView(ViewIndex.IAPShopView);
						});
					});
				}
                else if (fighterDataList[i].price_type == CurrencyType.ADS)
                {
					item.BTN_UNLOCK.gameObject.SetActive(true);
					item.BTN_UNLOCK.image.color = Color.red;
					item.OBJ_UNLOCKED.SetActive(false);
					item.OBJ_GOTOSTORE.SetActive(false);
                    // The absolute price is the number of ads required. For example, unlock_price
                    // -5 needs 5 ads, and with 5 or more already counted the fighter is unlocked
                    // right here, while the list is being built.
                    int adsWatched = SingletonMono<DataManager>.I.saveData.totalAdsWatched;
					int adsNeeded = System.Math.Abs(fighterDataList[fighterIndex].unlock_price);
					item.BTN_UNLOCK.onClick.RemoveAllListeners();
					item.BTN_UNLOCK.onClick.AddListener(() => {
						DialogManager.Show(DialogIndex.AchievementDialog);
					});

					item.SetPrice(fighterDataList[fighterIndex].price_type, adsNeeded);
					if (adsWatched >= adsNeeded) {
						UnlockFighter(fighterIndex);
					}
				}
				else
				{
					item.BTN_UNLOCK.gameObject.SetActive(true);
					item.OBJ_UNLOCKED.SetActive(false);
					item.OBJ_GOTOSTORE.SetActive(false);
					// Listeners are cleared before adding, so the button holds a single handler.
					item.BTN_UNLOCK.onClick.RemoveAllListeners();
					item.BTN_UNLOCK.onClick.AddListener(() =>
	                {
		                SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CHOOSE);
		                YesNoDialogParams param = new YesNoDialogParams();
		                param.OnYesOption = () =>
		                {
			                UnlockFighter(fighterIndex);
		                };
		                param.msg = string.Format("Are you sure you want to buy {0}?", fighterDataList[fighterIndex].name);
		                DialogManager.Show(DialogIndex.YesNoDialog, param);
	                });

	                // Using i directly is fine here because this runs during the iteration, not
	                // later in a callback.
	                item.SetPrice(fighterDataList[i].price_type, System.Math.Abs(fighterDataList[i].unlock_price));
				}
            }
            else {
                item.SetUnlocked(true);
            }
		}

	}

	public override void Setup(ViewParams viewParams) {
		zenie.text = SingletonMono<DataManager>.I.zeni.ToString();
		diamond.text = SingletonMono<DataManager>.I.diamond.ToString();
        InitList();
	}

	public void OnBack() {
		SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.BACK);
		// The view change runs in the callback handed to the loading view, not immediately.
		SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(() => {
			ViewManager.BackEmptyWithView(ViewIndex.MenuView);
		});
	}

	public void OnIAP() {
		SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CHOOSE);
		SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(() => {
			ViewManager.SwitchView(ViewIndex.IAPShopView);
		});
	}
    private void UnlockFighter(int fighterIndex)
    {
		// fighterIndex indexes the full records list, not shopItemList.
		ConfigFighterRecord record = ConfigDataManager.configFighter.records[fighterIndex];

        // ZENI and DIAMOND need a balance of at least the absolute price; for example, price 500
        // with 600 zeni passes. ADS always passes here, and InitList calls this for ADS only after
        // its watched-ads check.
        if ((record.price_type == CurrencyType.ZENI && SingletonMono<DataManager>.I.zeni >= System.Math.Abs(record.unlock_price)) ||
            (record.price_type == CurrencyType.DIAMOND && SingletonMono<DataManager>.I.diamond >= System.Math.Abs(record.unlock_price)) ||
            (record.price_type == CurrencyType.ADS)) {

            SingletonMono<DataManager>.I.UnlockNewCharacter(record.price_type, System.Math.Abs(record.unlock_price), record.name);
            this.zenie.text = SingletonMono<DataManager>.I.zeni.ToString();
            this.diamond.text = SingletonMono<DataManager>.I.diamond.ToString();
            // i holds the item count. Every item with this fighterIndex is marked, not just the
            // first one.
            for (int i = shopItemList.Count, j = 0; j < i; j++) {
                if (shopItemList[j].fighterIndex == fighterIndex) {
                    shopItemList[j].SetUnlocked(true);
                }
            }

            MessageDialogParams param = new MessageDialogParams();
            param.msg = "You have unlocked a new warrior!!";
            DialogManager.Show(DialogIndex.MessageDialog, param);
        }
        else {
            MessageDialogParams param = new MessageDialogParams();
            param.msg = "You don't have enough resources to unlock!!";
            DialogManager.Show(DialogIndex.MessageDialog, param);
        }
    }

    public override bool PreWalkIn() {

		SingletonMono<UI2DManager>.I.ShowUI(UI2DManager.UI2D.SHOP);
		this.Refresh ();

        return base.PreWalkIn ();
    }

    public override void WalkedIn() {

		SingletonMono<AudioManager>.I.PlayMusic(MusicIndex.ARCADE);
        // Ends the loading view that the navigation buttons start before switching views.
        SingletonMono<GlobalGUI>.I.loadUIView.EndLoadView();
    }

	public override void Refresh ()
	{
		// Does nothing until InitList has built the list.
		if (shopItemList == null)
			return;

		List<ConfigFighterRecord> fighterDataList = ConfigDataManager.configFighter.records;

		// index advances only for records that InitList turned into items, so shopItemList[index]
		// matches record i. For example, with prices 0, 100 and -3, record 1 maps to item 0 and
		// record 2 to item 1.
		int index = 0;
		for (int i = 0; i < fighterDataList.Count; i++) {
			if (fighterDataList [i].unlock_price == 0) {
				continue;
			}
			if (SingletonMono<DataManager>.I.IsUnlockCharacter (fighterDataList [i].name)) {
				shopItemList [index].SetUnlocked (true);
			} else if (fighterDataList[i].price_type == CurrencyType.ADS) {
				// Only ADS items have their price label redrawn, using the absolute ad count.
				// Other locked items keep what InitList set.
				shopItemList[index].SetPrice(fighterDataList[i].price_type, Mathf.Abs(fighterDataList[i].unlock_price));
			}
			index++;
		}
	}

    public override void WalkedOut() {

        SingletonMono<AudioManager>.I.StopMusic();
    }
}
