/*
 * Holds a player's saved progress and currencies as public properties that Newtonsoft.Json
 * serializes, three of them under short keys. The constructor sets defaults that deserialized
 * values then overwrite. InitData and InitDataLarge reset a save for a new player and seed the
 * unlocked-character list from fighter config records whose unlock price is zero. Each value is
 * exposed twice, as a property and as a Get/Set method pair over the same backing field, so both
 * paths read and write identical state.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class GameSaveData
{
	/// <summary>
	/// Leaves _diamond at 0 and _unlockCharacter null, so InitData, InitDataLarge or a loaded save
	/// must fill the list before characters are added.
	/// </summary>
	public GameSaveData()
	{
		this._dayLogin = 0;
		this._zeni = 0;
		this._rewardVideoView = 0;
		// Placed a year before now instead of being left at the DateTime default.
		this._lastFreeCasino = DateTime.Now.AddYears(-1);
		this._gameDifficult = GameDifficult.EASY;
		this._dailyTask = new Dictionary<int, DailyTaskData>();
		this._iapPurchased = new Dictionary<string, int>();
		// In a fresh instance the field still holds default(DateTime), whose Year is 1, so this
		// test passes and the time becomes now; a value read from JSON replaces it afterwards.
		if (this._starterPackTime.Year < 2000)
		{
			this._starterPackTime = DateTime.Now;
		}
	}

	/// <summary>
	/// Resets counters and dates, grants 40 diamonds and rebuilds the unlocked list; boosts, ad
	/// counters, daily tasks and purchases keep their current values.
	/// </summary>
	public void InitData()
	{
		this._dayLogin = 0;
		this._zeni = 0;
		this._diamond = 40;
		this._rewardVideoView = 0;
		this._lastHeroChoose = 0;
		this._lastFreeCasino = DateTime.Now.AddYears(-1);
		this._starterPackTime = DateTime.Now;
		this._unlockCharacter = new List<string>();
		// Every record with unlock_price 0 is added by name, so a config with three free fighters
		// yields a three-name list.
		List<ConfigFighterRecord> records = ConfigDataManager.configFighter.records;
		for (int i = 0; i < records.Count; i++)
		{
			if (records[i].unlock_price == 0)
			{
				this._unlockCharacter.Add(ConfigDataManager.configFighter.records[i].name);
			}
		}
	}

	/// <summary>
	/// Appends without a duplicate check, so the same name can appear twice; _unlockCharacter must
	/// be non-null first.
	/// </summary>
	public void UnlockNewCharacter(string name)
	{
		this._unlockCharacter.Add(name);
	}

	/// <summary>
	/// Same steps as InitData, except the starting diamonds are 72.
	/// </summary>
	public void InitDataLarge()
	{
		this._dayLogin = 0;
		this._zeni = 0;
		this._diamond = 72;
		this._rewardVideoView = 0;
		this._lastHeroChoose = 0;
		this._lastFreeCasino = DateTime.Now.AddYears(-1);
		this._starterPackTime = DateTime.Now;
		this._unlockCharacter = new List<string>();
		List<ConfigFighterRecord> records = ConfigDataManager.configFighter.records;
		for (int i = 0; i < records.Count; i++)
		{
			if (records[i].unlock_price == 0)
			{
				this._unlockCharacter.Add(ConfigDataManager.configFighter.records[i].name);
			}
		}
	}

	/// <summary>
	/// Has the same effect as UnlockNewCharacter.
	/// </summary>
	public void AddUnlockedCharacter(string name)
	{
		this._unlockCharacter.Add(name);
	}

	/// <summary>
	/// Newtonsoft writes the public properties but not the Get/Set methods, so each value appears
	/// once in the JSON under the property name.
	/// </summary>
	public int boostPower
	{
		get
		{
			return this._boostPower;
		}
		set
		{
			this._boostPower = value;
		}
	}

	public int GetBoostPower() => this._boostPower;

	public void SetBoostPower(int value) => this._boostPower = value;

	public int boostHp
	{
		get
		{
			return this._boostHp;
		}
		set
		{
			this._boostHp = value;
		}
	}

	public int GetBoostHp() => this._boostHp;

	public void SetBoostHp(int value) => this._boostHp = value;

	public int boostKi
	{
		get
		{
			return this._boostKi;
		}
		set
		{
			this._boostKi = value;
		}
	}

	public int GetBoostKi() => this._boostKi;

	public void SetBoostKi(int value) => this._boostKi = value;

	public int zeni
	{
		get
		{
			return this._zeni;
		}
		set
		{
			this._zeni = value;
		}
	}

	public int GetZeni() => this._zeni;

	public void SetZeni(int value) => this._zeni = value;

	public int diamond
	{
		get
		{
			return this._diamond;
		}
		set
		{
			this._diamond = value;
		}
	}

	public int GetDiamond() => this._diamond;

	public void SetDiamond(int value) => this._diamond = value;

	public int rewardVideoView
	{
		get
		{
			return this._rewardVideoView;
		}
		set
		{
			this._rewardVideoView = value;
		}
	}

	public int GetRewardVideoView() => this._rewardVideoView;

	public void SetRewardVideoView(int value) => this._rewardVideoView = value;

	public int totalAdsWatched
	{
		get
		{
			return this._totalAdsWatched;
		}
		set
		{
			this._totalAdsWatched = value;
		}
	}

	public int GetTotalAdsWatched() => this._totalAdsWatched;

	public void SetTotalAdsWatched(int value) => this._totalAdsWatched = value;

	public int vegetaAdsWatched
	{
		get
		{
			return this._vegetaAdsWatched;
		}
		set
		{
			this._vegetaAdsWatched = value;
		}
	}

	public int GetVegetaAdsWatched() => this._vegetaAdsWatched;

	public void SetVegetaAdsWatched(int value) => this._vegetaAdsWatched = value;

	public int friezaAdsWatched
	{
		get
		{
			return this._friezaAdsWatched;
		}
		set
		{
			this._friezaAdsWatched = value;
		}
	}

	public int GetFriezaAdsWatched() => this._friezaAdsWatched;

	public void SetFriezaAdsWatched(int value) => this._friezaAdsWatched = value;

	public int dailyDiamondRemain
	{
		get
		{
			return this._dailyDiamondRemain;
		}
		set
		{
			this._dailyDiamondRemain = value;
		}
	}

	public int GetDailyDiamondRemain() => this._dailyDiamondRemain;

	public void SetDailyDiamondRemain(int value) => this._dailyDiamondRemain = value;

	public int dayLogin
	{
		get
		{
			return this._dayLogin;
		}
		set
		{
			this._dayLogin = value;
		}
	}

	public int GetDayLogin() => this._dayLogin;

	public void SetDayLogin(int value) => this._dayLogin = value;

	/// <summary>
	/// Stored under the key "cv". Changing this PropertyName means saves written with "cv" no
	/// longer fill the value.
	/// </summary>
	[JsonProperty(PropertyName = "cv")]
	public int codeVersion
	{
		get
		{
			return this._codeVersion;
		}
		set
		{
			this._codeVersion = value;
		}
	}

	public int GetCodeVersion() => this._codeVersion;

	public void SetCodeVersion(int value) => this._codeVersion = value;

	public bool buffgold
	{
		get
		{
			return this._buffgold;
		}
		set
		{
			this._buffgold = value;
		}
	}

	public bool GetBuffgold() => this._buffgold;

	public void SetBuffgold(bool value) => this._buffgold = value;

	public bool isUnlockAds
	{
		get
		{
			return this._isUnlockAds;
		}
		set
		{
			this._isUnlockAds = value;
		}
	}

	public bool GetIsUnlockAds() => this._isUnlockAds;

	public void SetIsUnlockAds(bool value) => this._isUnlockAds = value;

	public bool doubleDailyTaskReward
	{
		get
		{
			return this._doubleDailyTaskReward;
		}
		set
		{
			this._doubleDailyTaskReward = value;
		}
	}

	public bool GetDoubleDailyTaskReward() => this._doubleDailyTaskReward;

	public void SetDoubleDailyTaskReward(bool value) => this._doubleDailyTaskReward = value;

	public bool refreshDailyTaskReward
	{
		get
		{
			return this._refreshDailyTaskReward;
		}
		set
		{
			this._refreshDailyTaskReward = value;
		}
	}

	public bool GetRefreshDailyTaskReward() => this._refreshDailyTaskReward;

	public void SetRefreshDailyTaskReward(bool value) => this._refreshDailyTaskReward = value;

	public int lastHeroChoose
	{
		get
		{
			return this._lastHeroChoose;
		}
		set
		{
			this._lastHeroChoose = value;
		}
	}

	public int GetLastHeroChoose() => this._lastHeroChoose;

	public void SetLastHeroChoose(int value) => this._lastHeroChoose = value;

	public GameDifficult gameDifficult
	{
		get
		{
			return this._gameDifficult;
		}
		set
		{
			this._gameDifficult = value;
		}
	}

	public GameDifficult GetGameDifficult() => this._gameDifficult;

	public void SetGameDifficult(GameDifficult value) => this._gameDifficult = value;

	public List<string> unlockCharacter
	{
		get
		{
			return this._unlockCharacter;
		}
		set
		{
			this._unlockCharacter = value;
		}
	}

	public List<string> GetUnlockCharacter() => this._unlockCharacter;

	public void SetUnlockCharacter(List<string> value) => this._unlockCharacter = value;

	/// <summary>
	/// Stored under "dt"; the int keys are written as JSON object names and parsed back to int on
	/// load.
	/// </summary>
	[JsonProperty(PropertyName = "dt")]
	public Dictionary<int, DailyTaskData> dailyTask
	{
		get
		{
			return this._dailyTask;
		}
		set
		{
			this._dailyTask = value;
		}
	}

	public Dictionary<int, DailyTaskData> GetDailyTask() => this._dailyTask;

	public void SetDailyTask(Dictionary<int, DailyTaskData> value) => this._dailyTask = value;

	/// <summary>
	/// Stored under "iap", mapping string keys to int values.
	/// </summary>
	[JsonProperty(PropertyName = "iap")]
	public Dictionary<string, int> iapPurchased
	{
		get
		{
			return this._iapPurchased;
		}
		set
		{
			this._iapPurchased = value;
		}
	}

	public Dictionary<string, int> GetIapPurchased() => this._iapPurchased;

	public void SetIapPurchased(Dictionary<string, int> value) => this._iapPurchased = value;

	/// <summary>
	/// Set to the current local time by the constructor and by both Init methods.
	/// </summary>
	public DateTime starterPackTime
	{
		get
		{
			return this._starterPackTime;
		}
		set
		{
			this._starterPackTime = value;
		}
	}

	public DateTime GetStarterPackTime() => this._starterPackTime;

	public void SetStarterPackTime(DateTime value) => this._starterPackTime = value;

	/// <summary>
	/// Starts one year before the moment of creation or reset.
	/// </summary>
	public DateTime lastFreeCasino
	{
		get
		{
			return this._lastFreeCasino;
		}
		set
		{
			this._lastFreeCasino = value;
		}
	}

	public DateTime GetLastFreeCasino() => this._lastFreeCasino;

	public void SetLastFreeCasino(DateTime value) => this._lastFreeCasino = value;

	/// <summary>
	/// Never assigned in this class, so it stays default until it is set or loaded.
	/// </summary>
	public DateTime lastLogin
	{
		get
		{
			return this._lastLogin;
		}
		set
		{
			this._lastLogin = value;
		}
	}

	public DateTime GetLastLogin() => this._lastLogin;

	public void SetLastLogin(DateTime value) => this._lastLogin = value;

	/// <summary>
	/// Newtonsoft skips private fields by default, so only the public properties above reach the
	/// saved JSON.
	/// </summary>
	private int _codeVersion;

	private List<string> _unlockCharacter;

	private bool _isUnlockAds;

	private int _zeni;

	private int _diamond;

	private bool _buffgold;

	private int _dayLogin;

	private int _rewardVideoView;

	private bool _doubleDailyTaskReward;

	private bool _refreshDailyTaskReward;

	private int _dailyDiamondRemain;

	private int _vegetaAdsWatched;

	private int _friezaAdsWatched;

	private int _totalAdsWatched;

	private int _boostPower;

	private int _boostHp;

	private int _boostKi;

	private Dictionary<int, DailyTaskData> _dailyTask;

	private Dictionary<string, int> _iapPurchased;

	private GameDifficult _gameDifficult;

	private int _lastHeroChoose;

	private DateTime _lastLogin;

	private DateTime _lastFreeCasino;

	private DateTime _starterPackTime;
}
