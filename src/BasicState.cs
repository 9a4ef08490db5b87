using UnityEngine;
///=====================
///Basic class for every kind of state (idle run atk dash ...)
///Description: BasicState a portable profile for BaseStateController.
///=======================
public abstract class BasicState
{

    /// <summary>
    /// Subclasses set this in their constructor; otherwise ID reads as the enum default.
    /// </summary>
    protected StateID _stateID;
    public virtual void EnterState()
    {
    }

    public StateID ID{get{return _stateID;}}
    /// <summary>
    /// Load any kind of data by BaseCharacter
    /// 
    /// </summary>
    public virtual void LoadData()
    {
    }

    public virtual void CheckNextState()
    {
    }
    /// <summary>
    /// Used to reload data for the state
    /// </summary>
    /// <param name="reloadData"></param>
    public virtual void ReloadState(ReloadStateParam reloadData = null)
    {
    }
    /// <summary>
    /// Work on update, store by BaseStateContraller
    /// </summary>
    
    public virtual void ExcuseState()
    {
    }
    /// <summary>
    /// Called after update and last frame.
    /// </summary>
    public virtual void ExitState()
    {
    }
    /// <summary>
    /// This one determent this state can enter or not.
    /// </summary>
    /// <returns></returns>
    public virtual bool CanEnterState()
    {
        // By default every state can be entered; subclasses override this to add conditions.
        return true;
    }
}
/// <summary>
/// NullState , this will be used to make the state control more secure
/// After trasfer state we can put the new state to this to prevent 
/// it break as we test and repead check if it CanEnterState and Excuse
/// </summary>
public class NullState : BasicState
{
    public NullState()
    {
        // Gives the placeholder its own ID so it can be told apart from real states.
        _stateID = StateID.NullStateID;
    }
}
/// <summary>
/// Reload state is an object will be send in Basic state to inf about how need to by pass this state
/// This object is a base if we need to bypass some thing more we create more come down
/// from here to get detailed bypass.
/// </summary>
public class ReloadStateParam{}

/// <summary>
/// Tells an attack state whether its hit landed on the opponent or on a block.
/// </summary>
public class AtkReloadParam : ReloadStateParam
{
    public bool isHitOP;
    public bool isHitBlock;
    public AtkReloadParam(bool isHitOP_, bool isHitBlock_)
    {
        isHitOP = isHitOP_;
        isHitBlock = isHitBlock_;
    }
}

/// <summary>
/// All flags default to false, so a bare constructor call means no special outcome.
/// </summary>
public class SuperSkillReloadParam : ReloadStateParam
{
    public bool isEndSkill, isHitSuperSkill, isLosehitFight;
    public SuperSkillReloadParam(bool isEndSkill_ = false, bool isHitSuperSkill_ = false, bool isLosehitFight_ = false)
    {
        isEndSkill = isEndSkill_;
        isHitSuperSkill = isHitSuperSkill_;
        isLosehitFight = isLosehitFight_;
    }
}
/// <summary>
/// Grab State
/// </summary>
public class GrabReloadParam : ReloadStateParam
{
    public bool isGrab, isGrabAtk;
}
