using UnityEngine;

/// <summary>
/// Reeling from a normal hit: knocked back away from the opponent by hitData, then back to idle
/// once its stun time is over. ReloadState restarts it for the next hit.
/// </summary>
public class PlayerHitNormalState : BasicState
{
    private PlayerControl _parent;
    protected string animName = "Hit_Normal";
    public HitData hitData;
    private float _runStateTime;
    private Vector2 _pushVelocity;

    public PlayerHitNormalState(PlayerControl fighter)
    {
        _stateID = StateID.HitNormalStateID;
        _parent = fighter;
    }

    public override void EnterState()
    {
        _runStateTime = 0f;
        // Knocked back level, away from the opponent, so the fighter keeps its height.
        _pushVelocity = new Vector2(_parent._oppenent._trans.position.x > _parent._trans.position.x ? -hitData.pushSpd : hitData.pushSpd, 0f);
        _parent.animator.Play(animName);
    }

    public override void ReloadState(ReloadStateParam reloadData = null)
    {
        EnterState();
    }

    public override void ExcuseState()
    {
        _parent.moveHandler.move(_pushVelocity * Time.deltaTime);
        // The knock-back fades over the stun time.
        _pushVelocity = Vector2.Lerp(_pushVelocity, Vector2.zero, Time.deltaTime * 10f);
        _runStateTime += Time.deltaTime;
    }

    public override void CheckNextState()
    {
        if (_runStateTime > hitData.stunTime)
        {
            _parent.ChangeState(_parent.idleState);
        }
    }
}
