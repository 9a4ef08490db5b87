/*
 * Stills the AI fighter after its win: its running AI task is cancelled, velocity is zeroed, enemy
 * facing stops, and Win plays once without looping.
 */
using UnityEngine;

/// <summary>
/// Victory pose once the opponent has fallen.
/// </summary>
public class NPCWinState : BasicState
{
    private NpcControl _parent;

    public NPCWinState(NpcControl fighter) : base()
    {
        _stateID = StateID.WinStateID;
        _parent = fighter;
    }

    public override void EnterState()
    {
        _parent.aiControl.ForceStopTask();
        _parent.moveHandler.velocity = Vector2.zero;
        _parent.StopFacingEnemy();
        _parent.animator.Play("Win", false);
    }
}
