/*
 * Holds a player's progress values: currencies, unlocked characters, boosts, counters, daily
 * tasks, difficulty and timestamps. Each value sits behind a plain get/set property that does no
 * validation. InitData prepares a new profile. Fields it skips keep their type defaults: zero,
 * false, null for both dictionaries, the enum's zero value, and DateTime.MinValue for lastLogin.
 */
using System;
using System.Collections.Generic;

public class PlayerSaveData
{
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

    /// <summary>
    /// Call this before UnlockNewCharacter on a new profile. Until it runs or the unlockCharacter
    /// setter is used, the character list is null and Add would throw a NullReferenceException.
    /// </summary>
    public void InitData()
    {
        this._dayLogin = 0;
        this._zeni = 0;
        // A new profile starts with 51 diamonds, while zeni and the other counters start at zero.
        this._diamond = 51;
        this._rewardVideoView = 0;
        this._lastHeroChoose = 0;
        // Records a time one year before the call. For example, InitData run at noon today stores
        // noon on the same date last year.
        this._lastFreeCasino = DateTime.Now.AddYears(-1);
        // Stamps the starter pack time with the moment InitData runs, in local time from
        // DateTime.Now.
        this._starterPackTime = DateTime.Now;
        // Replaces any existing list, so calling InitData again drops every unlocked character.
        this._unlockCharacter = new List<string>();
    }

    /// <summary>
    /// InitData leaves this unchanged, so a new profile reads 0 until it is assigned.
    /// </summary>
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

    /// <summary>
    /// The three boost values are not reset by InitData and start at 0.
    /// </summary>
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

    /// <summary>
    /// The getter returns the stored list itself, so callers that add to it change this object. The
    /// setter swaps the list and accepts null.
    /// </summary>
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

    /// <summary>
    /// Appends without checking for duplicates, so a name added twice appears twice in the list.
    /// </summary>
    public void UnlockNewCharacter(string name)
    {
        this._unlockCharacter.Add(name);
    }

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

    /// <summary>
    /// Null until assigned, because InitData never creates this dictionary.
    /// </summary>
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

    /// <summary>
    /// Also null until assigned, because InitData does not create it.
    /// </summary>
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

    /// <summary>
    /// Holds the enum's zero value until it is set.
    /// </summary>
    public GameDifficult gameDifficult
    {
        get
        {
            return _gameDifficult;
        }
        set
        {
            _gameDifficult = value;
        }
    }

    public int lastHeroChoose
    {
        get
        {
            return _lastHeroChoose;
        }
        set
        {
            _lastHeroChoose = value;
        }
    }

    public DateTime lastFreeCasino
    {
        get
        {
            return _lastFreeCasino;
        }
        set
        {
            _lastFreeCasino = value;
        }
    }

    /// <summary>
    /// InitData does not set this, so a new profile reports DateTime.MinValue here.
    /// </summary>
    public DateTime lastLogin
    {
        get
        {
            return _lastLogin;
        }
        set
        {
            _lastLogin = value;
        }
    }

    public DateTime starterPackTime
    {
        get
        {
            return _starterPackTime;
        }
        set
        {
            _starterPackTime = value;
        }
    }
}
