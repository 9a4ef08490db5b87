using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class BaseCharacter : MonoBehaviour
{
    [HideInInspector]
    public BaseCharacter _oppenent;
    public LayerMask opMask;
    public CharacterInfo previousPowerData
    {
        get
        {
            // Valid only when PowerIndex is at least 1 (showPowerAura true). At power level 0 this
            // reads index -1 and throws IndexOutOfRangeException.
            return PowerInfos[PowerIndex - 1];
        }
    }

    [HideInInspector]
    public SpineAnimator animator;


    [HideInInspector]
    public FighterEffectSpam effectSpam;
    [HideInInspector]
    public GhostEffect ghostEffect;
    [HideInInspector]
    public AudioHandle audioHandle;

    [HideInInspector]
    public FighterMoveController2D moveHandler;
    protected CharacterInfo[] PowerInfos;
    protected int PowerIndex;

    protected Transform AnchorTransform;
    protected Transform EffectTransform;

    [HideInInspector]
    public Transform _trans;
    [HideInInspector]
    public bool isFacingRight;
    [HideInInspector]
    public bool canBeAtkCombo = true;
    [HideInInspector]
    public bool canBeDashAtk, canCounterAtk;

    protected bool DeadFlag;
    public BasicState currentState;
    public bool isDead { get { return DeadFlag; } }
    protected bool TrainingMode;
    public bool isTraining { get { return TrainingMode; } }
    protected bool CanAct;
    [HideInInspector]
    public Hub hub;
    /// <summary>
    /// Obscured types keep values encrypted in memory; they convert implicitly to and from int or
    /// float.
    /// </summary>
    protected ObscuredInt MaxHP;
    ObscuredInt  _HP;

    public ObscuredInt HP
    {
        get { return _HP; }
        set
        {
            _HP = value;
            // Any value of zero or below calls OnDead on every assignment, and the negative value
            // is kept in _HP.
            if (_HP <= 0)
            {
                OnDead();
            }
            else
            {
                // Cast to float before dividing, or integer division would give 0 below full
                // health. For example, 150 / 300 gives 0.5.
                hub.SetHp((float)_HP / MaxHP);
            }
        }
    }

    public bool isFullHP { get { return _HP >= MaxHP; } }

    ObscuredFloat _ki = 0;
    public ObscuredFloat KI
    {
        get { return _ki; }
        set
        {
            _ki = value;
            // Unlike HP, the raw value goes to the hub, not a fraction of MaxKi.
            hub.SetKi(_ki);
        }
    }
    protected ObscuredFloat MaxKi;
    protected ObscuredInt ComboCount;
    public bool isMaxPowerLevel
    {
        // True at the last entry of PowerInfos. With 3 levels, that is PowerIndex 2.
        get { return PowerIndex == PowerInfos.Length - 1; }
    }

    public bool showPowerAura
    {
        get { return PowerIndex > 0; }
    }

    ///<summary>
    /// called once the game is over and this character wins,
    /// to perform a victory scene.
    /// </summary>
    public virtual void OnWin()
    {

    }

    #region Property

    /// <summary>
    /// Requires PowerInfos to be set by InitFighter and PowerIndex to be inside its bounds.
    /// </summary>
    public CharacterInfo currentPowerData { get { return PowerInfos[PowerIndex]; } }

    public StateID stateID { get { return currentState.ID; } }
    protected HitDataIndexName HitIndex;
    #endregion
    #region Override classs functions
    /// <summary>
    /// set up for characters
    /// override this in sub class
    /// </summary>
    /// <param name="_lvPowerInfo"></param>
    public virtual void InitFighter(CharacterInfo[] _lvPowerInfo)
    {

    }

    /// <summary>
    /// start fight
    /// </summary>
    public virtual void StartFight()
    {

    }
    ///<summary>
    /// set current hit data used in this atk
    ///</summary>
    public void SetHitDataIndex(HitDataIndexName index)
    {
        // Stored for a later GetHitData lookup during this attack.
        HitIndex = index;
    }
    /// <summary>
    /// it should be very short.
    /// to get HitData information
    /// via controller.
    /// </summary>
    public virtual void OnGetHit(HitData hit, Vector3 position)
    {
    }
    /// <summary>
    /// called when this character's atk 
    /// will hit this opponent character.
    /// </summary>
    public virtual void hitOpponent(Vector3 position)
    {
    }

    /// <summary>
    /// dead state
    /// </summary>
    public virtual void OnDead()
    {
        DeadFlag = true;
        hub.SetHp(0);
    }

    /// <summary>
    /// called when fight is resumed
    /// </summary>
    public virtual void OnResume()
    {

    }

    /// <summary>
    /// called when fight is paused
    /// </summary>
    public virtual void OnPause()
    {

    }

    /// <summary>
    /// override in sub class
    /// </summary>
    public virtual void Reborn()
    {
        // Integer halving, so a MaxHP of 301 gives 150. This goes through the HP setter, which
        // also refreshes the hub.
        HP = MaxHP / 2;
        DeadFlag = false;
    }
    #endregion;
    #region this role support function 
    public virtual void PlaySound(SoundIndex sound)
    {
        audioHandle.PlaySound(sound);
    }
    /// <summary>
    /// find the AttackHitData instance
    /// via index in AttackHitDataList
    /// in currentPowerData
    /// </summary>
    public HitData GetHitData(HitDataIndexName index)
    {
        // Linear search that returns the first entry with a matching index. It returns null when
        // none matches, so callers must check.
        int len = currentPowerData.hitDataList.Length;
        for (int i = 0; i < len; i++)
        {
            if (currentPowerData.hitDataList[i].index == index)
            {
                return currentPowerData.hitDataList[i];
            }
        }
        return null;
    }
    /// <summary>
    /// Alert AI
    /// default is null;
    /// only useful for AI fighter
    /// </summary>
    /// <param name="stateID"></param>
    public virtual void AlertAI(StateID stateID)
    {
    }
    #endregion

    public virtual void AlertUltimateMove()
    {
    }
    ///<summary>
    ///virtual function for animator clip
    ///</summary>
    public virtual void PlayAnimation(string animName)
    {
        animator.Play(animName);
    }
}
