/*
 * Sells in-app packs through the OpenIAB billing plugin and turns them into rewards in the saved
 * game data. Start maps each pack id to the Google store and starts billing. Once billing is
 * reported supported, the inventory is queried, and any purchase found there is applied and then
 * consumed. A new purchase from BuyAGamePack follows the same apply-then-consume path when it
 * succeeds. The isPurchasing flag blocks a second buy until a purchase failure, a consume failure
 * or ApplyPurchase clears it.
 */
using UnityEngine;

public class ShopManager : SingletonMono<ShopManager>
{
	private const string GooglePublicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

	public const string AGame_DiamondPack_1 = "com.dragon.tinydiamond";
	public const string AGame_DiamondPack_2 = "com.dragon.littlediamond";
	public const string AGame_DiamondPack_3 = "com.dragon.mediumdiamond";
	public const string AGame_DiamondPack_4 = "com.dragon.bigdiamond";
	public const string AGame_DiamondPack_5 = "com.dragon.superbigdiamond";
	public const string AGame_DiamondPack_6 = "com.dragon.hugediamond";
	public const string AGame_StarterPack_1 = "com.dragon.starterpack";
	public const string AGame_BuffGoldPack = "com.dragon.goldbuff";
	public const string AGame_ComboPack_1 = "com.dragon.combo5.5";
	public const string AGame_ComboPack_2 = "com.dragon.combo10.7";
	public const string AGame_PoorComboPack_1 = "com.dragon.combo1.5";
	public const string AGame_PoorComboPack_2 = "com.dragon.combo1.7";
	/// <summary>
	/// Order matters: ApplyPurchase uses a pack's position in this array to look up its diamond
	/// amount, so the six diamond packs must stay first and in the same order as that amount table.
	/// </summary>
	public static readonly string[] AGamePack = { AGame_DiamondPack_1,
												  AGame_DiamondPack_2,
												  AGame_DiamondPack_3,
												  AGame_DiamondPack_4,
												  AGame_DiamondPack_5,
												  AGame_DiamondPack_6,
												  AGame_StarterPack_1,
												  AGame_BuffGoldPack,
												  AGame_ComboPack_1,
												  AGame_ComboPack_2,
												  AGame_PoorComboPack_1,
												  AGame_PoorComboPack_2};
	bool isPurchasing;
	OnePF.Inventory inventory;
	/// <summary>
	/// Handlers are added here and removed in OnDisable, so a disabled manager gets no billing
	/// callbacks.
	/// </summary>
	private void OnEnable() {
		// Listen to all events
		OpenIABEventManager.billingSupportedEvent += OnBillingSupported;
		OpenIABEventManager.billingNotSupportedEvent += OnBillingNotSupported;
		OpenIABEventManager.queryInventorySucceededEvent += OnQueryInventorySucceeded;
		OpenIABEventManager.queryInventoryFailedEvent += OnQueryInventoryFailed;
		OpenIABEventManager.purchaseSucceededEvent += OnPurchaseSucceeded;
		OpenIABEventManager.purchaseFailedEvent += OnPurchaseFailed;
		OpenIABEventManager.consumePurchaseFailedEvent += OnConsumePurchaseFailed;
		OpenIABEventManager.transactionRestoredEvent += OnTransactionRestored;
		OpenIABEventManager.restoreSucceededEvent += OnRestoreSucceeded;
		OpenIABEventManager.restoreFailedEvent += OnRestoreFailed;
	}

	void Start()
	{
		DontDestroyOnLoad(this);

		for (int i = 0; i < AGamePack.Length; i++) {
			// Each id maps to itself, so the same string serves as both the app sku and the Google
			// store sku.
			OnePF.OpenIAB.mapSku(AGamePack[i], OnePF.OpenIAB_Android.STORE_GOOGLE, AGamePack[i]);
		}

		OnePF.Options options = new OnePF.Options();
		options.checkInventory = false;
		options.verifyMode = OnePF.OptionsVerifyMode.VERIFY_EVERYTHING;
		options.storeKeys.Add(OnePF.OpenIAB_Android.STORE_GOOGLE, GooglePublicKey);

		// Initialize OpenIAB
		OnePF.OpenIAB.init(options);
	}

	void OnDisable() {
		// Remove all event handlers
		OpenIABEventManager.billingSupportedEvent -= OnBillingSupported;
		OpenIABEventManager.billingNotSupportedEvent -= OnBillingNotSupported;
		OpenIABEventManager.queryInventorySucceededEvent -= OnQueryInventorySucceeded;
		OpenIABEventManager.queryInventoryFailedEvent -= OnQueryInventoryFailed;
		OpenIABEventManager.purchaseSucceededEvent -= OnPurchaseSucceeded;
		OpenIABEventManager.purchaseFailedEvent -= OnPurchaseFailed;
		OpenIABEventManager.consumePurchaseFailedEvent -= OnConsumePurchaseFailed;
		OpenIABEventManager.transactionRestoredEvent -= OnTransactionRestored;
		OpenIABEventManager.restoreSucceededEvent -= OnRestoreSucceeded;
		OpenIABEventManager.restoreFailedEvent -= OnRestoreFailed;
	}

	bool VerifyDeveloperPayload(string payload)
	{
		return true;
	}

	// Fires when billing is supported on this device
	void OnBillingSupported() {
		// Queries every pack id, so purchases that were never consumed are found and granted in
		// OnQueryInventorySucceeded.
		OnePF.OpenIAB.queryInventory(AGamePack);
	}

	// Fires when there were some problems during initialization
	void OnBillingNotSupported(string error) {
	}

	/// <summary>
	/// packIndex must be between 0 and AGamePack.Length - 1. An index outside that range throws at
	/// the tracking call, before isPurchasing is set, so the lock stays open.
	/// </summary>
	public void BuyAGamePack(int packIndex)
	{
		if(isPurchasing){
			return;
		}
		SingletonMono<TrackingManager>.I.TrackEvent("CLICK_IAP", "package", AGamePack[packIndex]);
		isPurchasing = true;

		// The developer payload is empty. The result arrives later through OnPurchaseSucceeded or
		// OnPurchaseFailed, and one of these ends the purchasing state.
		OnePF.OpenIAB.purchaseProduct(AGamePack[packIndex], string.Empty);
	}

	void OnQueryInventoryFailed(string error)
	{
	}

	void OnPurchaseFailed(int errorCode, string error)
	{
		// Clearing the flag lets the player try again.
		isPurchasing = false;
	}

	void OnRestoreSucceeded()
	{
	}

	void OnRestoreFailed(string error)
	{
	}

	void OnTransactionRestored(string sku)
	{
	}

	void OnConsumePurchaseFailed(string error)
	{
		// A failed consume also releases the lock. By this point ApplyPurchase has already granted
		// the reward and cleared the flag.
		isPurchasing = false;
	}

	void OnPurchaseSucceeded(OnePF.Purchase purchase) {
		// Check the developer payload 
		if (!VerifyDeveloperPayload(purchase.DeveloperPayload)) {
			return;
		}

		// The reward is granted before the consume request. Consuming is what allows the same
		// consumable sku to be bought again.
		ApplyPurchase(purchase);

		OnePF.OpenIAB.consumeProduct(purchase);
	}

	// Fires when the inventory query succeeded
	void OnQueryInventorySucceeded(OnePF.Inventory queriedInventory) {
		inventory = queriedInventory;
		// Each pack id is checked. Every purchase found is applied and consumed just like a live
		// purchase.
		for (int i = 0; i < AGamePack.Length; i++) {
			if (queriedInventory.HasPurchase(AGamePack[i])) {
				OnePF.Purchase purchase = queriedInventory.GetPurchase(AGamePack[i]);
				if(purchase != null) {
					ApplyPurchase(purchase);
					OnePF.OpenIAB.consumeProduct(purchase);
				}
			}
		}
		ViewManager.RefreshView();
	}

	/// <summary>
	/// Looks up purchase.Sku in AGamePack, and i becomes its position. A sku with no match grants
	/// nothing and saves nothing, but the method still clears isPurchasing and refreshes the view.
	/// </summary>
	void ApplyPurchase(OnePF.Purchase purchase) {
		for (int i = 0; i < AGamePack.Length; i++) {
			if (purchase.Sku == AGamePack[i]) {
				var dictionary = SingletonMono<DataManager>.I.saveData.iapPurchased;
				if(dictionary.ContainsKey(AGamePack[i]) == false) {
					// Creates the counter at zero so the increment below always finds a key.
					dictionary[AGamePack[i]] = 0;
				}

				// Every recognized pack removes ads, whatever else it grants.
				SingletonMono<DataManager>.I.saveData.isUnlockAds = true;
				#region Update Data
				switch(AGamePack[i]) {
					case AGame_DiamondPack_1:
					case AGame_DiamondPack_2:
					case AGame_DiamondPack_3:
					case AGame_DiamondPack_4:
					case AGame_DiamondPack_5:
					case AGame_DiamondPack_6: {
						int[] pack = new int[]{40, 150, 400, 1000, 3000, 7000};
						// i can index this table because the diamond packs take entries 0 to 5 of
						// AGamePack. Example: AGame_DiamondPack_3 is at index 2 and gives 400
						// diamonds, or 600 with the first-purchase bonus.
						int diamond = pack[i];
						if(SingletonMono<DataManager>.I.hasFirstPurchaseBonus) {
							// Integer division gives half the base amount. For example, 40 / 2
							// adds 20, for 60 in total.
							diamond += pack[i]/2;
						}
						SingletonMono<DataManager>.I.saveData.diamond += diamond;
						BuyDiamondDialogParams param = new BuyDiamondDialogParams();
						param.diamond = diamond;
						DialogManager.Show(DialogIndex.BuyDiamondDialog, param);
						break;
					}

					case AGame_StarterPack_1: {
						SingletonMono<DataManager>.I.saveData.zeni += 50;
						SingletonMono<DataManager>.I.saveData.diamond += 50;
						// Sets the daily remaining count to 30 instead of adding to it.
						SingletonMono<DataManager>.I.saveData.dailyDiamondRemain = 30;
						// Each unlock checks ownership first, so a character the player already
						// has is not unlocked a second time.
						if(!SingletonMono<DataManager>.I.IsUnlockCharacter("VEGETA")) {
							SingletonMono<DataManager>.I.saveData.UnlockNewCharacter("VEGETA");      
						}

						MessageDialogParams param = new MessageDialogParams();
						param.msg = "Starter Pack 1 purchase success";
						DialogManager.Show(DialogIndex.MessageDialog, param);
						break;
					}

					case AGame_BuffGoldPack: {
						SingletonMono<DataManager>.I.saveData.buffgold = true;
						MessageDialogParams param = new MessageDialogParams();
						param.msg = "Buff Win Gold purchase success";
						DialogManager.Show(DialogIndex.MessageDialog, param);
						break;
					}

					// The poor and regular variants of this combo grant exactly the same unlocks
					// and show the same message.
					case AGame_PoorComboPack_1:
					case AGame_ComboPack_1: {
						if(!SingletonMono<DataManager>.I.IsUnlockCharacter("VEGETA_SSJ1")) {
							SingletonMono<DataManager>.I.saveData.UnlockNewCharacter("VEGETA_SSJ1");      
						}
						if(!SingletonMono<DataManager>.I.IsUnlockCharacter("FRIEZA")) {
							SingletonMono<DataManager>.I.saveData.UnlockNewCharacter("FRIEZA");      
						}
						if(!SingletonMono<DataManager>.I.IsUnlockCharacter("ANDROID_18")) {
							SingletonMono<DataManager>.I.saveData.UnlockNewCharacter("ANDROID_18");      
						}
						if(!SingletonMono<DataManager>.I.IsUnlockCharacter("GOGETA")) {
							SingletonMono<DataManager>.I.saveData.UnlockNewCharacter("GOGETA");      
						}

						MessageDialogParams param = new MessageDialogParams();
						param.msg = "Combo Pack 1 purchase success";
						DialogManager.Show(DialogIndex.MessageDialog, param);
						break;
					}

					// As with combo 1, both variants share one reward branch.
					case AGame_PoorComboPack_2: 
					case AGame_ComboPack_2: {
						if(!SingletonMono<DataManager>.I.IsUnlockCharacter("BUU")) {
							SingletonMono<DataManager>.I.saveData.UnlockNewCharacter("BUU");      
						}
						if(!SingletonMono<DataManager>.I.IsUnlockCharacter("PERFECT_CELL")) {
							SingletonMono<DataManager>.I.saveData.UnlockNewCharacter("PERFECT_CELL");      
						}
						if(!SingletonMono<DataManager>.I.IsUnlockCharacter("BROLY")) {
							SingletonMono<DataManager>.I.saveData.UnlockNewCharacter("BROLY");      
						}

						MessageDialogParams param = new MessageDialogParams();
						param.msg = "Combo Pack 2 purchase success";
						DialogManager.Show(DialogIndex.MessageDialog, param);
						break;
					}
				}
				#endregion

				SingletonMono<TrackingManager>.I.TrackEvent("BUY_IAP", "package", AGamePack[i]);
				// The purchase count goes up only after the reward is applied. SaveGameData then
				// stores the count and all reward changes together.
				dictionary[AGamePack[i]] = dictionary[AGamePack[i]]+1;
				SingletonMono<DataManager>.I.SaveGameData();
				break;
			}
		}
		// This runs whether or not a sku matched, so the purchase lock is always released once a
		// purchase has been handled.
		isPurchasing = false;
		ViewManager.RefreshView();
	}
}
