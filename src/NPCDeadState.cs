using UnityEngine;

/// <summary>
/// Death. The hitbox is switched off so no later hit reaches the fallen fighter; once the death
/// has played it sets InGameGUI.startShowDeadOne, which survival waits for.
/// </summary>
public class NPCDeadState : BasicState
{
    private NpcControl _parent;
    private GameObject hitbox;
    private bool isShown;

    public NPCDeadState(NpcControl fighter) : base()
    {
        _stateID = StateID.DeadStateID;
        _parent = fighter;
        hitbox = fighter.GetComponentInChildren<HitboxArea>(true).gameObject;
    }

    public override void EnterState()
    {
        _parent.aiControl.ForceStopTask();
        _parent.moveHandler.velocity = Vector2.zero;
        _parent.animator.Play("Dead", false);
        hitbox.SetActive(false);
        isShown = false;
    }

    public override void ExcuseState()
    {
        if (!isShown && _parent.animator.isComplete)
        {
            isShown = true;
            SingletonMono<InGameGUI>.I.startShowDeadOne = true;
        }
    }
}
