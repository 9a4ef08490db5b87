/*
 * End-of-match results screen. Setup hides the in-game GUI, works out the zeni reward and bonus
 * from the result (doubled under the gold buff), chooses which buttons show, and advances a daily
 * mission by game mode. Claiming pays the total, optionally doubled by a rewarded video, and
 * returns to the menu. Reborn buttons continue the match for diamonds or a video. While enabled,
 * the view follows ad availability to gray out the reborn button.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardView : View
{
	public Text LBL_TITLE;

	public Text LBL_ZENIE;

	public Text LBL_REWARD;

	public Text LBL_BONUS;

	public GameObject BTN_CLAIM;

	public GameObject BTN_MAIN_MENU;

	public GameObject BTN_REBORN;

	public GameObject BTN_REBORN_DIAMOND;

	/// <summary>
	/// Base reward set in Setup and paid out by OnClaim.
	/// </summary>
	private int earnZenie;

	/// <summary>
	/// Extra reward set in Setup: the perfect-win bonus on a win, the match's total bonus
	/// otherwise.
	/// </summary>
	private int bonusZenie;

	public void OnRebornDiamond()
	{
		// Costs 5 diamonds; with fewer, only a message shows and nothing is spent.
		if (SingletonMono<DataManager>.I.diamond < 5)
		{
			MessageDialogParams messageDialogParams = new MessageDialogParams();
			messageDialogParams.msg = "Don't have enought diamond!!";
			DialogManager.Show(DialogIndex.MessageDialog, messageDialogParams);
		}
		else
		{
			SingletonMono<DataManager>.I.SpendDiamond(5);
			ViewManager.SwitchView(ViewIndex.EmptyView);
			SingletonMono<InGameManager>.I.Reborn();
		}
	}

	public void OnReplay()
	{
		SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
		// Versus has its own reset and every other mode starts a new match; both then change
		// scene.
		if (SingletonMono<GameManager>.I.gameMode == GameMode.VERSUS)
		{
			SingletonMono<GameManager>.I.ResetVernusMatch();
		}
		else
		{
			SingletonMono<GameManager>.I.ResetNewMatch();
		}
		SingletonMono<InGameManager>.I.ChangeScene();
	}

	public void OnMainMenu()
	{
		SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
		SingletonMono<GameManager>.I.ClearToMenu();
		SingletonMono<InGameManager>.I.ChangeScene();
	}

	public override void WalkedIn()
	{
		base.WalkedIn();
	}

	public void OnClaim()
	{
		SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
		// The double-reward offer appears only while the saved video count is below 20 and an ad
		// is ready; otherwise the plain total is paid at once.
		if (SingletonMono<DataManager>.I.saveData.rewardVideoView < 20 && SingletonMono<AdsManager>.I.IsVideoAvaiable())
		{
			int val = earnZenie + bonusZenie;
			MessageWithOptionDialogParams messageWithOptionDialogParams = new MessageWithOptionDialogParams();
			messageWithOptionDialogParams.option = "Watch";
			messageWithOptionDialogParams.defaultOption = "Claim";
			// Dismissing the offer pays the plain total and leaves to the menu.
			messageWithOptionDialogParams.OnBackButton = delegate
			{
				SingletonMono<DataManager>.I.AddZeni(earnZenie + bonusZenie);
				SingletonMono<GameManager>.I.ClearToMenu();
				SingletonMono<InGameManager>.I.ChangeScene();
			};
			messageWithOptionDialogParams.OnOptionButton = delegate
			{
				SingletonMono<TrackingManager>.I.TrackEvent("REWARD_VIDEO_START", "placement", "Win_Reward");
				SingletonMono<AdsManager>.I.ShowVideo(delegate(AdsManager.AdsVideoEndError error)
				{
					// The multiplier stays 1 when the video ends with any error, so the base total
					// is still paid; a completed video makes it 2. Example: reward 10 plus bonus 5
					// pays 15, or 30 after a full view.
					int num = 1;
					if (error == AdsManager.AdsVideoEndError.None)
					{
						SingletonMono<TrackingManager>.I.TrackEvent("REWARD_VIDEO_DONE", "placement", "Win_Reward");
						num = 2;
						SingletonMono<DataManager>.I.ViewRewaredAds();
					}
					SingletonMono<DataManager>.I.AddZeni((earnZenie + bonusZenie) * num);
					SingletonMono<GameManager>.I.ClearToMenu();
					SingletonMono<InGameManager>.I.ChangeScene();
				});
			};
			// Shows the doubled total, e.g. 15 becomes 30 Zeni.
			messageWithOptionDialogParams.msg = string.Format("Watch ads to x2 your reward ({0} Zeni)!!", val * 2);
			DialogManager.Show(DialogIndex.MessageWithOptionDialog, messageWithOptionDialogParams);
		}
		else
		{
			int num = earnZenie + bonusZenie;
			SingletonMono<DataManager>.I.AddZeni(num);
			SingletonMono<GameManager>.I.ClearToMenu();
			SingletonMono<InGameManager>.I.ChangeScene();
		}
	}

	/// <summary>
	/// Pairs with OnEnable, so the availability callback is registered only while the view is
	/// enabled.
	/// </summary>
	private void OnDisable()
	{
		SingletonMono<AdsManager>.I.UnRegisterAdsAvailableCallback(HandleAdsVideoAvailable);
	}

	public void OnReborn()
	{
		// Same 20-video limit as OnClaim; at or above it, no video is attempted.
		if (SingletonMono<DataManager>.I.saveData.rewardVideoView >= 20)
		{
			MessageDialogParams messageDialogParams = new MessageDialogParams();
			messageDialogParams.msg = "Ads not available! Please come back later!";
			DialogManager.Show(DialogIndex.MessageDialog, messageDialogParams);
			return;
		}
		SingletonMono<TrackingManager>.I.TrackEvent("REWARD_VIDEO_START", "placement", "Reborn");
		// The callback continues the match only when the video finishes without error; any other
		// ending leaves this screen in place. A false return means no video started, and the
		// unavailable message is shown.
		bool flag = SingletonMono<AdsManager>.I.ShowVideo(delegate(AdsManager.AdsVideoEndError status)
		{
			if (status == AdsManager.AdsVideoEndError.None)
			{
				SingletonMono<TrackingManager>.I.TrackEvent("REWARD_VIDEO_DONE", "placement", "Reborn");
				SingletonMono<DataManager>.I.ViewRewaredAds();
				SingletonMono<DataManager>.I.UpdateDailyMission(4, 1);
				ViewManager.SwitchView(ViewIndex.EmptyView);
				SingletonMono<InGameManager>.I.Reborn();
			}
		});
		if (!flag)
		{
			MessageDialogParams messageDialogParams2 = new MessageDialogParams();
			messageDialogParams2.msg = "Ads not available! Please come back later!";
			DialogManager.Show(DialogIndex.MessageDialog, messageDialogParams2);
		}
	}

	private void OnEnable()
	{
		SingletonMono<AdsManager>.I.RegisterAdsAvailableCallback(HandleAdsVideoAvailable);
	}

	public override void Setup(ViewParams viewParams)
	{
		SingletonMono<InGameGUI>.I.HideAll();
		LBL_ZENIE.text = SingletonMono<DataManager>.I.zeni.ToString();
		if (SingletonMono<GameManager>.I.isWin)
		{
			LBL_TITLE.text = "YOU WIN";
			if (SingletonMono<GameManager>.I.isPrefectWin)
			{
				// A perfect win adds a flat 5; with buffgold both values double, e.g. reward 10
				// and bonus 5 become 20 and 10.
				bonusZenie = 5;
			}
			else
			{
				bonusZenie = 0;
			}
			earnZenie = SingletonMono<GameManager>.I.GetZenieReward();
			if (SingletonMono<DataManager>.I.saveData.buffgold)
			{
				bonusZenie *= 2;
				earnZenie *= 2;
			}
			LBL_REWARD.text = $"x{earnZenie}";
			LBL_BONUS.text = $"x{bonusZenie}";
			BTN_MAIN_MENU.SetActive(value: false);
			BTN_REBORN.SetActive(value: false);
			BTN_REBORN_DIAMOND.SetActive(value: false);
			BTN_CLAIM.SetActive(value: true);
		}
		else
		{
			// On a loss, the bonus is the match's total bonus cast to int.
			bonusZenie = (int)SingletonMono<GameManager>.I.totalBonus;
			earnZenie = SingletonMono<GameManager>.I.GetZenieReward();
			if (SingletonMono<DataManager>.I.saveData.buffgold)
			{
				bonusZenie *= 2;
				earnZenie *= 2;
			}
			// In survival, a nonzero reward is treated as a result to claim rather than a defeat;
			// a zero reward falls through to the defeat layout.
			if (SingletonMono<GameManager>.I.gameMode == GameMode.SURVIVAL && earnZenie != 0)
			{
				LBL_TITLE.text = "RESULT";
				LBL_REWARD.text = $"x{earnZenie}";
				LBL_BONUS.text = $"x{bonusZenie}";
				BTN_CLAIM.SetActive(value: true);
				BTN_MAIN_MENU.SetActive(value: false);
				BTN_REBORN.SetActive(value: false);
				BTN_REBORN_DIAMOND.SetActive(value: false);
			}
			else
			{
				LBL_TITLE.text = "DEFEAT";
				LBL_REWARD.text = "x0";
				LBL_BONUS.text = "x0";
				BTN_CLAIM.SetActive(value: false);
				BTN_MAIN_MENU.SetActive(value: true);
				// Both reborn buttons show only while the reborn count is below the static limit.
				if (SingletonMono<InGameManager>.I.RebornCounter < InGameManager.sMaxReborn)
				{
					BTN_REBORN_DIAMOND.SetActive(value: true);
					BTN_REBORN.SetActive(value: true);
				}
				else
				{
					BTN_REBORN_DIAMOND.SetActive(value: false);
					BTN_REBORN.SetActive(value: false);
				}
			}
		}
		// Each mode advances its own daily mission index by one every time this screen is set up.
		if (SingletonMono<GameManager>.I.gameMode == GameMode.PVE)
		{
			SingletonMono<DataManager>.I.UpdateDailyMission(2, 1);
		}
		else if (SingletonMono<GameManager>.I.gameMode == GameMode.VERSUS)
		{
			SingletonMono<DataManager>.I.UpdateDailyMission(1, 1);
		}
		else if (SingletonMono<GameManager>.I.gameMode == GameMode.SURVIVAL)
		{
			SingletonMono<DataManager>.I.UpdateDailyMission(3, 1);
		}
		// The argument is ignored because the handler queries availability itself, so this call
		// syncs the reborn button with the current ad state.
		HandleAdsVideoAvailable(isAvailable: false);
	}

	private void HandleAdsVideoAvailable(bool isAvailable)
	{
		bool flag = SingletonMono<AdsManager>.I.IsVideoAvaiable();
		// When no video is available, the reborn button gets the grayscale material; null restores
		// the image's default material.
		BTN_REBORN.GetComponent<Button>().image.material = ((!flag) ? SingletonMono<GlobalGUI>.I.GrayscaleMaterial : null);
	}
}
