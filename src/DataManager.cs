using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

/// <summary>
/// Handle data saving
/// </summary>
public class DataManager : SingletonMono<DataManager>
{
    public bool firstLaunch;
    public GameSaveData saveData;

    /// <summary>
    /// Load save data from shared preference
    /// </summary>
    private void LoadSaveData()
    {
        // A stored string of 10 characters or fewer counts as no save, so defaults are created and
        // firstLaunch is set.
        var save=ObscuredPrefs.GetString("SAVE_GAME_DATA", string.Empty);
        if(save!=null && save.Length>10){
            // TypeNameHandling.None means "$type" entries in the stored JSON never choose which
            // classes are created.
            saveData = JsonConvert.DeserializeObject<GameSaveData>(save, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
            // Fills the combined ad counter from the two per-fighter counters. This repeats on
            // every load while the total is still 0.
            if(saveData.totalAdsWatched == 0){
                saveData.totalAdsWatched = saveData.friezaAdsWatched + saveData.vegetaAdsWatched;
            }
        }
        else
        {
            saveData = new GameSaveData();
            saveData.InitData();
            firstLaunch = true;
        }
    }

    /// <summary>
    /// Loads the save data, then invokes the callback.
    /// </summary>
    /// <param name="_callback">Callback.</param>
    public void Init(Action _callback){
        LoadSaveData();
        if (_callback != null) {
            _callback ();
        }
    }

    public int zeni{
        get{ return saveData.zeni;}
    }

    /// <summary>
    /// Unlocks the new character.
    /// </summary>
    /// <param name="type">Type.</param>
    /// <param name="price">Price.</param>
    /// <param name="name">Name.</param>
    public void UnlockNewCharacter(CurrencyType type, int price,string name){
        // The balance is not checked here, so callers must confirm funds first. Any other currency
        // type deducts nothing but still unlocks the character.
        if (type==CurrencyType.DIAMOND) {
            saveData.diamond -= price;
        }else if(type== CurrencyType.ZENI){
            saveData.zeni -= price;
        }
        saveData.UnlockNewCharacter (name);
        SaveGameData ();
    }


    /// <summary>get total gem
    /// Gets the diamond.
    /// </summary>
    /// <value>The diamond.</value>
    public int diamond{
        get{ return saveData.diamond;}
    }

    /// <summary>
    /// Checks new day.
    /// if is new day : reset all data
    /// </summary>
    public void CheckResetNewDay(){

        // Compares calendar dates only. ResetDailyTask moves lastLogin to now before saving, so
        // this block runs at most once per day.
        if(saveData.lastLogin.Date != DateTime.Today)
        {
            ResetDailyTask(true);
            // if diamond 30 days reward remain
            if(saveData.dailyDiamondRemain>0)
            {
                // Each new day pays 25 and uses up one day. For example, 3 days remaining pays 25
                // and the dialog reports 2 remaining.
                saveData.dailyDiamondRemain--;
                saveData.diamond+=25;
                MessageDialogParams param = new MessageDialogParams();
                param.msg=string.Format ("You earned 25 diamond! Bonus remmains {0} days!", saveData.dailyDiamondRemain);
                DialogManager.Show(DialogIndex.MessageDialog, param);
            }
            SaveGameData();
        }
    }

    public void AddZeni(int zeni){
        saveData.zeni += zeni;
        SaveGameData ();
    }
    public void SpendZeni(int zeni){
        saveData.zeni -= zeni;
        SaveGameData ();
    }
    public void AddDiamond(int diamond){
        saveData.diamond += diamond;
        SaveGameData ();
    }
    public void SpendDiamond(int diamond){
        saveData.diamond -= diamond;
        SaveGameData ();
    }
    
    /// <summary>
    /// Claims the daily task.
    /// </summary>
    /// <param name="taskID">Task I.</param>
    public void ClaimedDailyMission(int taskID){
        // Claiming a task that has no entry yet creates one that is already claimed, with number
        // 0.
        if (saveData.dailyTask.ContainsKey (taskID)) {
            saveData.dailyTask [taskID].isClaimed = true;
        } else {
            DailyTaskData data = new DailyTaskData ();
            data.isClaimed = true;
            saveData.dailyTask.Add (taskID, data);
        }
        SaveGameData ();
    }
    
    /// <summary>
    /// Gets the daily mission.
    /// </summary>
    /// <returns>The daily mission.</returns>
    /// <param name="taskID">Task I.</param>
    public DailyTaskData GetDailyMission(int taskID){
        // Reading an unknown task inserts a default entry but does not save. The entry is written
        // on the next SaveGameData.
        if (!saveData.dailyTask.ContainsKey (taskID)) {
            DailyTaskData data = new DailyTaskData ();
            saveData.dailyTask.Add (taskID, data);
        }
        return saveData.dailyTask[taskID];
    }

    /// <summary>
    /// Updates the daily mission.
    /// </summary>
    /// <param name="taskID">Task I.</param>
    /// <param name="num">Number.</param>
    public void UpdateDailyMission(int taskID, int num){
        if (saveData.dailyTask.ContainsKey (taskID)) {
            saveData.dailyTask [taskID].number += num;
        } else {
            DailyTaskData data = new DailyTaskData ();
            data.number = num;
            saveData.dailyTask.Add (taskID, data);
        }
        SaveGameData ();
    }

    /// <summary>
    /// Determines whether this instance is unlock character the specified name.
    /// </summary>
    /// <returns><c>true</c> if this instance is unlock character the specified name; otherwise, <c>false</c>.</returns>
    /// <param name="name">Name.</param>
    public bool IsUnlockCharacter(string name){
        return saveData.unlockCharacter.Contains (name);
    }
    /// <summary>
    /// Views the rewared ads.
    /// </summary>
    public void ViewRewaredAds(){
        // Nothing is saved here, so these counts persist only when something else calls
        // SaveGameData.
        saveData.rewardVideoView++;
        saveData.totalAdsWatched++;
        bool flagFirst = false;
        foreach(var frieza in ConfigDataManager.configFighter.records){
            // Every ad-priced fighter whose price is within the total unlocks in one pass. For
            // example, with a total of 5, fighters priced 3 and 5 both unlock.
            if (frieza.price_type == CurrencyType.ADS && !IsUnlockCharacter(frieza.name) && frieza.unlock_price <= saveData.totalAdsWatched) {
                saveData.UnlockNewCharacter(frieza.name);
                // Only the first unlock in a pass shows the dialog.
                if (!flagFirst) {
                    MessageDialogParams param = new MessageDialogParams();
                    param.msg = "You have unlocked a new warrior through view Ads!!";
                    DialogManager.Show (DialogIndex.MessageDialog, param);
                }
                flagFirst = true;
            }
        }
    }


    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="DataManager"/> is sound on.
    /// </summary>
    /// <value><c>true</c> if is sound on; otherwise, <c>false</c>.</value>
    public bool isSoundOn{
        set{
            // Audio settings live in plain PlayerPrefs, outside the save JSON, so clearing the
            // save keeps them.
            int soundIntValue = (value ? 1 : 0);
            PlayerPrefs.SetInt("SoundOn", soundIntValue);
        }
        get{
            // When no value has been stored yet, the setting defaults to on.
            return PlayerPrefs.GetInt("SoundOn", 1) == 1;
        }
    }
    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="DataManager"/> is music on.
    /// </summary>
    /// <value><c>true</c> if is music on; otherwise, <c>false</c>.</value>
    public bool isMusicOn{
        set{
            int intValue = (value ? 1 : 0);
            PlayerPrefs.SetInt("MusicOn", intValue);
        }
        get{
            return PlayerPrefs.GetInt("MusicOn", 1) == 1;
        }
    }
    /// <summary>
    /// Updates the login reward.
    /// </summary>
    /// <param name="day">Day.</param>
    public void UpdateLoginReward(int day){
        saveData.dayLogin = day;
        SaveGameData ();
    }

    /// <summary>
    /// Saves the game data.
    /// </summary>
    public void SaveGameData()
    {
        var value=JsonConvert.SerializeObject(saveData);
        // Output of 10 characters or fewer is never written, which matches the length rule used
        // when loading.
        if(value!=null && value.Length>10){
            ObscuredPrefs.SetString("SAVE_GAME_DATA", value);
            ObscuredPrefs.Save();
        }
    }


    ////////// ads handle
    /// <summary>
    /// Unlocks the ads.
    /// </summary>
    public void UnlockAds(){
        saveData.isUnlockAds = true;
        SaveGameData ();
    }
    /// <summary>
    /// Locks the ads.
    /// </summary>
    public void LockAds(){
        saveData.isUnlockAds = false;
        SaveGameData ();
    }
    /// <summary>
    /// has first purchase bonus ?
    /// </summary>
    public bool hasFirstPurchaseBonus{
        get{
            var pp = saveData.iapPurchased;
            // With no purchase record at all, the first-purchase bonus is still offered.
            if (pp == null) {
                return true;
            }
            for (int i = 0; i < ShopManager.AGamePack.Length; i++) {
                // Any game pack bought at least once removes the bonus.
                if (pp.ContainsKey (ShopManager.AGamePack [i]) && pp[ShopManager.AGamePack [i]] > 0) {
                    return false;
                }
            }
            return true;
        }
    }
    /// <summary>
    /// reset daily task
    /// </summary>
    /// <param name="newday">If set to <c>true</c> newday.</param>
    public void ResetDailyTask(bool newday){
        // The refresh flag resets only on a new day. The double-reward flag, the video count,
        // tasks and lastLogin reset on every call.
        if(newday){
            saveData.refreshDailyTaskReward = false;
        }
        saveData.doubleDailyTaskReward =false;
        saveData.rewardVideoView = 0;
        saveData.dailyTask = new Dictionary<int, DailyTaskData>();
        saveData.lastLogin = DateTimeHelper.GetTimeNow();
    }
}
