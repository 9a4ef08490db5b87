/*
 * Shows the daily task rows, lets the player claim finished tasks, and offers ad-gated options to
 * double rewards or refresh the tasks. CheckDailyTask is the entry point: it resets the panel
 * position, wires the claim buttons once, then redraws through UpdateItem. Row i is bound to
 * config record i, and each task's progress comes from DataManager by record id. Claim clicks and
 * successful ad callbacks change saved data and then call UpdateItem again, so labels, buttons and
 * grayscale state stay in step.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class DailyTaskPanel : MonoBehaviour
{
	/// <summary>
	/// Rows are matched to ConfigDataManager.configDailyMission.records by position, so the config
	/// needs at least as many records as this array has entries.
	/// </summary>
	public DailyTaskItem[] dailyTaskList;
	public Button BTN_DAILY_TASK_X2;
	public Button BTN_DAILY_TASK_REFRESH;
	/// <summary>
	/// Set only in CheckDailyTask; Open and Close use it, so CheckDailyTask has to run before
	/// either of them.
	/// </summary>
	private RectTransform rectTransform;
	/// <summary>
	/// Limits InitWithData to one run per component lifetime, since descriptions and listeners do
	/// not change between checks.
	/// </summary>
	private bool initialized = false;
	private float endPosValue = -255f;
	private float normalPosValue = 210;
	private float oneShotPosValue = -210f;
	private float animationTime = 0.3f;

	/// <summary>
	/// Returns true when at least one unclaimed task has reached its target; each call also snaps
	/// the panel back to its resting position.
	/// </summary>
	public bool CheckDailyTask()
	{
		rectTransform = GetComponent<RectTransform> ();
		rectTransform.anchoredPosition = new Vector2 (normalPosValue, endPosValue);
		if (!initialized) {
			InitWithData ();
			initialized = true;
		}
		return UpdateItem ();
	}

	private bool UpdateItem()
	{
		bool isActiveClaimButton = false;
		bool isX2Claimmed = SingletonMono<DataManager>.I.saveData.doubleDailyTaskReward;
		bool isRefreshClaimmed = SingletonMono<DataManager>.I.saveData.refreshDailyTaskReward;
		int claimedItem = 0;
		int totalTask = dailyTaskList.Length;
		for (int i = 0; i < totalTask; i++) {
			ConfigDailyMissionRecord configDailyMissionRecord = ConfigDataManager.configDailyMission.records[i];
			DailyTaskData dailyTaskData = SingletonMono<DataManager>.I.GetDailyMission (configDailyMissionRecord.id);
			dailyTaskList [i].OBJ_ZENIE.SetActive (configDailyMissionRecord.reward_type == CurrencyType.ZENIE);
			dailyTaskList [i].OBJ_DIAMOND.SetActive (configDailyMissionRecord.reward_type == CurrencyType.DIAMOND);
			// The shown amount matches what OnClaim grants: with reward 50 and the double flag
			// set, the label reads x100.
			dailyTaskList [i].LBL_REWARD.text = string.Format("x{0}", configDailyMissionRecord.reward * (isX2Claimmed ? 2 : 1));
			if (dailyTaskData.isClaimed) {
				//only hanlder when quest is finished
				dailyTaskList [i].LBL_TASK_PROGRESS.text = string.Format ("PROGRESS: {0}/{1}", configDailyMissionRecord.target, configDailyMissionRecord.target);
				dailyTaskList [i].LBL_CLAIM.text = "CLAIMED";
				dailyTaskList [i].BTN_CLAIM.interactable = false;
				claimedItem++;
			} else {
				// Progress can pass the target, so the label is capped at the target: number 7
				// with target 5 shows 5/5.
				if (dailyTaskData.number >= configDailyMissionRecord.target) {
					dailyTaskList [i].LBL_TASK_PROGRESS.text = string.Format ("PROGRESS: {0}/{1}", configDailyMissionRecord.target, configDailyMissionRecord.target);
					dailyTaskList [i].BTN_CLAIM.interactable = true;
					isActiveClaimButton = true;
					// Sent on every UpdateItem call for each ready but unclaimed task, so one task
					// can be tracked several times before it is claimed.
					SingletonMono<TrackingManager>.I.TrackEvent("COMPLETE_DAILY_QUEST", 
						"quest_id", configDailyMissionRecord.id.ToString());
				} else {
					dailyTaskList [i].LBL_TASK_PROGRESS.text = string.Format ("PROGRESS: {0}/{1}", dailyTaskData.number, configDailyMissionRecord.target);
					dailyTaskList [i].BTN_CLAIM.interactable = false;
				}
				dailyTaskList [i].LBL_CLAIM.text = "CLAIM";
			}
		}
		BTN_DAILY_TASK_X2.interactable = !isX2Claimmed;
		BTN_DAILY_TASK_X2.image.material = !(BTN_DAILY_TASK_X2.interactable) ? SingletonMono<GlobalGUI>.I.GrayscaleMaterial : null;
		// Refresh is offered only after every row is claimed and the refresh flag is unset; with 3
		// rows and 2 claimed it stays disabled and grayscale.
		BTN_DAILY_TASK_REFRESH.interactable = !isRefreshClaimmed && claimedItem == totalTask;
		BTN_DAILY_TASK_REFRESH.image.material = !(BTN_DAILY_TASK_REFRESH.interactable) ? SingletonMono<GlobalGUI>.I.GrayscaleMaterial : null;
		return isActiveClaimButton;
	}

	private void InitWithData()
	{
		int totalTask = dailyTaskList.Length;
		for (int i = 0; i < totalTask; i++) {
			// Needs a fresh copy per iteration because all lambdas share the for loop variable;
			// capturing i directly would make every button pass the final value of i.
			int index = i;
			ConfigDailyMissionRecord configDailyMissionRecord = ConfigDataManager.configDailyMission.records[i];
			dailyTaskList [i].LBL_TASK_DESCRIPTION.text = configDailyMissionRecord.desciption;
			// Clearing first stops a second handler from stacking up if this runs again on the
			// same buttons.
			dailyTaskList [i].BTN_CLAIM.onClick.RemoveAllListeners ();
			dailyTaskList [i].BTN_CLAIM.onClick.AddListener (()=>{OnClaim(index);});
		}
	}

	/// <summary>
	/// Re-reads the claimed and target state from saved data instead of trusting the button, so a
	/// stale click does nothing.
	/// </summary>
	private void OnClaim(int taskIndex)
	{
		SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CHOOSE);
		ConfigDailyMissionRecord configDailyMissionRecord = ConfigDataManager.configDailyMission.records [taskIndex];
		DailyTaskData dailyTaskData = SingletonMono<DataManager>.I.GetDailyMission (configDailyMissionRecord.id);
		if (dailyTaskData.isClaimed) {
			//Already claimmed, no action from this for sure!
			return;
		}
		if (dailyTaskData.number >= configDailyMissionRecord.target) {
			//Ready for claim
			bool isX2Claimmed = SingletonMono<DataManager>.I.saveData.doubleDailyTaskReward;
			if (configDailyMissionRecord.reward_type == CurrencyType.ZENIE) {
				SingletonMono<DataManager>.I.AddZeni (configDailyMissionRecord.reward * (isX2Claimmed ? 2 : 1)); 
			} else if (configDailyMissionRecord.reward_type == CurrencyType.DIAMOND) {
				SingletonMono<DataManager>.I.AddDiamond (configDailyMissionRecord.reward * (isX2Claimmed ? 2 : 1)); 
			}
			// Marking the task claimed after paying out makes the isClaimed check above block a
			// second payment; reward types other than ZENIE and DIAMOND pay nothing but are still
			// marked.
			SingletonMono<DataManager>.I.ClaimedDailyMission (configDailyMissionRecord.id);
			SingletonMono<DataManager>.I.UpdateDailyMission (5, 1);
		} else {
			return;
		}
		UpdateItem ();
	}

	public void Open()
	{
		rectTransform.DOAnchorPosX (oneShotPosValue, animationTime);
	}

	public void Close()
	{
		rectTransform.DOAnchorPosX (normalPosValue, animationTime);
	}

	/// <summary>
	/// At 20 or more recorded rewarded views no video is tried. The same message appears when
	/// ShowVideo returns false; the reward itself is applied only in AdsCompleteVideo.
	/// </summary>
	public void DoubleReward()
	{
		if (SingletonMono<DataManager>.I.saveData.rewardVideoView >= 20) {
			var msgParam = new MessageDialogParams();
			msgParam.msg = "Ads not available! Please come back later!";
			DialogManager.Show(DialogIndex.MessageDialog, msgParam); 
			return;
		}
		SingletonMono<TrackingManager>.I.TrackEvent("REWARD_VIDEO_START", 
			"placement", "DOUBLE_DAILY_REWARD");
		bool result = SingletonMono<AdsManager>.I.ShowVideo (AdsCompleteVideo);
		if (!result) {
			var msgParam = new MessageDialogParams();
			msgParam.msg = "Ads not available! Please come back later!";
			DialogManager.Show(DialogIndex.MessageDialog, msgParam); 
		}
	}

	public void RefreshTask()
	{
		if (SingletonMono<DataManager>.I.saveData.rewardVideoView >= 20) {
			var msgParam = new MessageDialogParams();
			msgParam.msg = "Ads not available! Please come back later!";
			DialogManager.Show(DialogIndex.MessageDialog, msgParam); 
			return;
		}
		SingletonMono<TrackingManager>.I.TrackEvent("REWARD_VIDEO_START", 
			"placement", "REFRESH_DAILY_REWARD");
		bool result = SingletonMono<AdsManager>.I.ShowVideo (AdsCompleteVideo2);
		if (!result) {
			var msgParam = new MessageDialogParams();
			msgParam.msg = "Ads not available! Please come back later!";
			DialogManager.Show(DialogIndex.MessageDialog, msgParam); 
		}
	}

	/// <summary>
	/// Only a finished video (status None) sets the double flag; UpdateItem and OnClaim both read
	/// it, so every task not yet claimed pays double from then on.
	/// </summary>
	void AdsCompleteVideo(AdsManager.AdsVideoEndError status)
	{
		if (status == AdsManager.AdsVideoEndError.None) {
			SingletonMono<TrackingManager>.I.TrackEvent ("REWARD_VIDEO_DONE", "placement", "DOUBLE_DAILY_REWARD");
			SingletonMono<DataManager>.I.saveData.doubleDailyTaskReward = true;
			SingletonMono<DataManager>.I.ViewRewaredAds ();
			SingletonMono<DataManager>.I.SaveGameData ();
			UpdateItem ();
		}
	}

	void AdsCompleteVideo2(AdsManager.AdsVideoEndError status)
	{
		if (status == AdsManager.AdsVideoEndError.None) {
			SingletonMono<TrackingManager>.I.TrackEvent ("REWARD_VIDEO_DONE", "placement", "REFRESH_DAILY_REWARD");
			// The refresh flag is saved with the reset, so the refresh button stays disabled after
			// a restart.
			SingletonMono<DataManager>.I.saveData.refreshDailyTaskReward = true;
			SingletonMono<DataManager>.I.ResetDailyTask (false);
			SingletonMono<DataManager>.I.ViewRewaredAds ();
			SingletonMono<DataManager>.I.SaveGameData ();
			UpdateItem ();
		}
	}
}
