/*
 * Shop screen that shows the zeni and diamond balances, trades diamonds for zeni and hands pack
 * purchases to ShopManager. On entry, PreWalkIn shows the shop UI, then WalkedIn ends the loading
 * overlay and calls Refresh; Setup also calls Refresh. Refresh reads saved purchase data to decide
 * which pack offers are visible, and BuyZen calls ViewManager.RefreshView after changing balances.
 */
using UnityEngine;
using UnityEngine.UI;

public class IAPShopView : View {
	public GameObject OBJ_STARTER_PACK;
	public GameObject OBJ_DOUBLE_GOLD_PACK;
	public Text LBL_ZENIE;
	public Text LBL_DIAMOND;
	public GameObject[] OBJ_FIRSTPURCHASE;
	public GameObject STARTER_PACK_DIAMOND_GROUP;

	public override bool PreWalkIn ()
	{
        SingletonMono<UI2DManager>.I.ShowUI(UI2DManager.UI2D.SHOP);
		return base.PreWalkIn ();
	}

	/// <summary>
	/// Checks the diamond balance before spending, so a short balance changes nothing and only
	/// shows a message; for example, OnBuyZeni0 needs 40 diamonds and adds 100 zeni.
	/// </summary>
	void BuyZen (int diamondSpend, int zenie)
	{
		if (SingletonMono<DataManager>.I.diamond < diamondSpend) {
			MessageDialogParams msg = new MessageDialogParams ();
			msg.msg = "You don't have enough resources to buy!!";
			DialogManager.Show (DialogIndex.MessageDialog, msg);
		} else 
		{
			SingletonMono<DataManager>.I.SpendDiamond(diamondSpend);
			SingletonMono<DataManager>.I.AddZeni (zenie);
			ViewManager.RefreshView (); 
			BuyZeniDialogParams param = new BuyZeniDialogParams ();
			param.zeni = zenie;
			DialogManager.Show (DialogIndex.BuyZeniDialog, param);
		}
	}

	public void DoNothing()
	{
	}

	public override void Refresh ()
	{
		LBL_ZENIE.text = SingletonMono<DataManager>.I.zeni.ToString ();
		LBL_DIAMOND.text = SingletonMono<DataManager>.I.diamond.ToString ();
		// ContainsKey is checked first, so a product never bought does not make the indexer throw
		// KeyNotFoundException. The starter pack is hidden once its purchase count is above zero
		// or once the time since starterPackTime reaches the threshold in the else-if branch.
		if (SingletonMono<DataManager>.I.saveData.iapPurchased.ContainsKey ("com.dragon.starterpack")
			&& SingletonMono<DataManager>.I.saveData.iapPurchased ["com.dragon.starterpack"] > 0) {
			OBJ_STARTER_PACK.SetActive (false);
		} else if ((DateTimeHelper.GetTimeNow () - SingletonMono<DataManager>.I.saveData.starterPackTime).TotalSeconds >= 3.599964e+08) {
			//close
			OBJ_STARTER_PACK.SetActive (false);
		} else {
			OBJ_STARTER_PACK.SetActive (true);
		}
		if (SingletonMono<DataManager>.I.saveData.iapPurchased.ContainsKey ("com.dragon.goldbuff")
			&& SingletonMono<DataManager>.I.saveData.iapPurchased ["com.dragon.goldbuff"] > 0) {
			OBJ_DOUBLE_GOLD_PACK.SetActive (false);
		} else {
			OBJ_DOUBLE_GOLD_PACK.SetActive (true);
		}
		OBJ_DOUBLE_GOLD_PACK.SetActive(false);

		bool bIsFirstPurchase = SingletonMono<DataManager>.I.hasFirstPurchaseBonus;
		for (int i = 0; i < OBJ_FIRSTPURCHASE.Length; i++)
			OBJ_FIRSTPURCHASE [i].SetActive (false);
	}

	public override void WalkedIn ()
	{
		SingletonMono<AudioManager>.I.PlayMusic(MusicIndex.ARCADE);
		SingletonMono<GlobalGUI>.I.loadUIView.EndLoadView (null);
		Refresh ();
	}

	public override void WalkedOut ()
	{
        SingletonMono<AudioManager>.I.StopMusic();
	}

	public void OnBuyZeni0()
	{
		BuyZen(40, 100);
	}

	public void OnBuyZenie1()
	{
		BuyZen(200, 600);
	}

	public void OnBuyIAPPack(int index)
	{
		SingletonMono<ShopManager>.I.BuyAGamePack (index);
	}

	public void OnBuyAds()
	{
	}

	public void OnBack()
	{
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.BACK);
		// The view switch is passed as the callback to the loading view, so it runs through the
		// loading overlay rather than immediately.
		SingletonMono<GlobalGUI>.I.loadUIView.StartoadView (() => {
			ViewManager.SwitchPrevious (null, null);
		});
	}

	/// <summary>
	/// viewParams is not read; setup only redraws from the current saved data.
	/// </summary>
	public override void Setup (ViewParams viewParams)
	{
		Refresh ();
	}
}
