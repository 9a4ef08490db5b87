/*
 * Base component for a skill. StartSkill stores the owning character and builds targetMask from
 * this object's own layer plus the owner's opMask; the other hooks do nothing by default.
 */
using UnityEngine;

public class BaseSkill : MonoBehaviour {

    public LayerMask targetMask;
    protected BaseCharacter owner;
    public virtual void StartSkill(BaseCharacter owner_) {
        owner = owner_;
        targetMask = 1 << gameObject.layer;
        targetMask |= owner.opMask;
    }

    public virtual void OwnerPushSpeed(float speed) {

    }

    public virtual void OppenentPushSpeed(float speed) {

    }


    public virtual bool CanHitOppenent() {
        return false;
    }

    public virtual void GetDestroy() {
        
    }
}
