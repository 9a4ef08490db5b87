/*
 * Drives a growing energy beam. StartSkill resets per-cast state and lays the beam out at its
 * starting length, then each Update first lengthens the beam and its sprites and collider, then
 * box-casts along it to resolve contacts. Where two beams meet, each writes its own speed into the
 * other's recalculateSpeed, so a beam grows by the difference of the two speeds. Opponent hitboxes
 * take up to five spaced small hits and then one finishing hit, which freezes the beam, and
 * outcomes go to the owner's current state through ReloadState.
 */
using System;
using UnityEngine;
using PathologicalGames;
public class Kameha : BaseSkill {
    public float moveSpeed = 1f;
    /// <summary>
    /// Either +1 or -1, taken from the sign of localScale.x, so the beam extends toward the facing
    /// side.
    /// </summary>
    float upDirection = 1f;
    Vector2 offset = new Vector2(0,0);
    Vector2 scale = new Vector2(1,1);
    /// <summary>
    /// Height of the cast
    /// </summary>
    public float height;
    /// <summary>
    /// Origin position of the cast
    /// </summary>
    public Transform startPoint;
    /// <summary>
    /// Position of the body
    /// </summary>
    public Transform midPoint;
    /// <summary>
    /// Position of the tip
    /// </summary>
    public Transform endPoint;
    float currentSpeed;
    float recalculateSpeed;
    float midWidth;
    float startWidth;
    float endScale;
    /// <summary>
    /// Current beam length in world units. It starts at startWidth + endScale and changes each
    /// frame by the net speed.
    /// </summary>
    float noobFix;
    SpriteRenderer mySpriteRenderer;
    BoxCollider2D myCollider;
    SpawnPool effectSpam;
    Transform myTransform;
    HitData beam;
    HitData hit;
    float lastHit;
    /// <summary>
    /// Together with lastHit, this paces the small hits: at most five, each more than 0.15 s after
    /// the previous one.
    /// </summary>
    int hitCount;
    bool isLimitBreak;
    bool canSeeEachOtherAttack;
    bool isFinish;
    private void DoBox() {
        // The box is centred between the start and the tip, with their distance as its length, and
        // is rotated with startPoint; a zero-distance cast works as an overlap test.
        Vector3 midpoint = (startPoint.position + endPoint.position) / 2;
        float distance = Vector3.Distance(startPoint.position, endPoint.position);

        Vector2 boxSize = new Vector2(distance, height);
        RaycastHit2D[] hit = Physics2D.BoxCastAll(midpoint, boxSize, startPoint.eulerAngles.z, Vector2.zero, 0, (int)targetMask);

        int hitsLength = hit.Length;

        if( hitsLength > 0) {
            for (int i = 0; i < hitsLength; i++) {
                if (hit[i].transform.Equals(myTransform)) {
                    continue;
                }
                else {
                    if (hit[i].collider.CompareTag("KI_BLAST")) {
                        hit[i].collider.GetComponent<BaseSkill>().GetDestroy();
                        continue;
                    }
					
                    if (hit[i].collider.CompareTag("KI_BEAM")) {
                        BaseSkill temp = hit[i].collider.GetComponent<BaseSkill>();
                        if (temp != null) {
                            // Only the first beam contact decides whether a clash starts. If
                            // either side sees no opponent hitbox, later contacts with beams push
                            // nothing and fall through to the hitbox check.
                            if (!isLimitBreak) {
                                isLimitBreak = true;
                                if (temp.CanHitOppenent() && CanHitOppenent()) {
                                    canSeeEachOtherAttack = true;
                                    // The other beam subtracts this speed from its next growth
                                    // step, so a speed of 3 pushed by 5 shrinks by 2 units per
                                    // second.
                                    temp.OppenentPushSpeed(currentSpeed);
                                    SuperSkillReloadParam param = new SuperSkillReloadParam(false , true , false);
                                    owner.currentState.ReloadState(param);
                                    // Breaking here skips every remaining contact this frame,
                                    // hitboxes included.
                                    break;
                                }
                            }
                            else {
                                if (canSeeEachOtherAttack) {
                                    temp.OppenentPushSpeed(currentSpeed);
                                    break;
                                }
                            }
                        }
                    }

                    HitboxArea target = hit[i].collider.GetComponent<HitboxArea>();
                    if (target != null) {
                        if (hitCount < 5) {
                            // With lastHit 0, contacts at 1.0, 1.1 and 1.2 s land hits at 1.0 and
                            // 1.2 s only, because 0.1 s is not past the gap.
                            if (Time.time - lastHit > 0.15f) {
                                hitCount++;
                                lastHit = Time.time;
                                target.parent.OnGetHit( this.hit , hit[i].point );
                                Transform temp = owner.effectSpam.SpawnPrefab(this.hit.hitFx);
                                temp.position = hit[i].point;
                            }
                        }
                        else {
                            // After five small hits, the next hitbox contact gets the finisher
                            // with no time-gap check.
                            isFinish = true;
                            target.parent.OnGetHit(beam, hit[i].point);
                            Transform temp = owner.effectSpam.SpawnPrefab(beam.hitFx);
                            temp.position = hit[i].point;

                            SuperSkillReloadParam param = new SuperSkillReloadParam( true , false , false );
                            owner.currentState.ReloadState(param);
                            // The finisher lands once, on the first hitbox it meets.
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Check Opponent can be attack or not
    /// </summary>
    public override bool CanHitOppenent() {
        // Probes a box 2000 units long that starts at startPoint and runs in the facing direction.
        // It reports whether any other hitbox is in line, and blasts and beams are ignored.
        Vector3 dir = startPoint.right * upDirection;
        Vector3 origin = startPoint.position;

        Vector3 midpoint = origin + dir * 1000;
        float distance = 2000;

        Vector2 boxSize = new Vector2(distance, height);
        RaycastHit2D[] hit = Physics2D.BoxCastAll(midpoint, boxSize, startPoint.eulerAngles.z, Vector2.zero, 0, (int)targetMask);

        int hitsLength = hit.Length;

        if (hitsLength > 0) {
            for (int i = 0; i < hitsLength; i++) {
                if (hit[i].transform.Equals(myTransform)) {
                    continue;
                }
                else {
                    if (hit[i].collider.CompareTag("KI_BLAST")) {
                        continue;
                    }

                    if (hit[i].collider.CompareTag("KI_BEAM")) {
                        continue;
                    }

                    HitboxArea target = hit[i].collider.GetComponent<HitboxArea>();
                    if (target != null) {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    private void Start() {
        myTransform = transform;
    }

    public override void StartSkill(BaseCharacter _owner) {
        base.StartSkill(_owner);
        beam = owner.GetHitData(HitDataIndexName.ULTIMATE_MOVE_0);
        hit = owner.GetHitData(HitDataIndexName.ULTIMATE_MOVE_1);

        // Widths and components are fetched only on the first cast, with myCollider serving as the
        // flag.
        if( myCollider == null) {
            mySpriteRenderer = midPoint.GetComponent<SpriteRenderer>();
            startWidth = startPoint.GetComponent<SpriteRenderer>().sprite.rect.size.x / 4;
            midWidth = midPoint.GetComponent<SpriteRenderer>().sprite.rect.size.x / 4;
            endScale = endPoint.GetComponent<SpriteRenderer>().sprite.rect.size.x / 4;
            myCollider = GetComponent<BoxCollider2D>();
        }

        currentSpeed = moveSpeed;
        recalculateSpeed = 0;
        lastHit = 0;
        hitCount = 0;
        isFinish = false;
        canSeeEachOtherAttack = false;
        isLimitBreak = false;
        // Compute has to come after the caching because the starting length depends on startWidth
        // and endScale.
        Compute();
    }

    public override void OwnerPushSpeed(float speed) {
        // Pushes add up for the rest of the cast, and StartSkill restores moveSpeed.
        currentSpeed += speed;
    }
	
    public override void OppenentPushSpeed(float speed) {
        // ShootKameha clears this after one use, so a push lasts one frame unless it is renewed.
        recalculateSpeed = speed;
    }

    private void Compute() {
        upDirection = (transform.localScale.x > 0) ? 1 : -1;
        // The starting length covers only the start and tip sprites, so the body is left with zero
        // stretch.
        noobFix = startWidth + endScale;
        endPoint.position = startPoint.position + startPoint.right * upDirection * noobFix;

        Vector2 col = myCollider.size;
        col.x = noobFix;
        myCollider.size = col;
        col.y = 0;
        // The offset is half the length on x, so the collider runs forward from the local origin.
        col.x = col.x / 2;
        myCollider.offset = col;


        Vector3 rocketScale = midPoint.localScale;
        rocketScale.x = 1;
        midPoint.localScale = rocketScale;
    }

    void AddBeamToPool(SpawnPool _pool) {
        effectSpam = _pool;
    }

    private void Update() {
        if(isFinish) {
            return;
        }
        // Growing before casting means DoBox tests the beam at this frame's length.
        ShootKameha();
        DoBox();
    }

    void ShootKameha() {
        Vector3 dir = startPoint.right * upDirection;

        noobFix += (currentSpeed - recalculateSpeed) * Time.deltaTime;
        // The tip sits one unit short of the full length here, while Compute places it at the full
        // length.
        endPoint.position = startPoint.position + dir * (noobFix - 1);

        Vector2 col = myCollider.size;
        col.x = noobFix;
        myCollider.size = col;
        col.y = 0;
        col.x = col.x / 2;
        myCollider.offset = col;

        Vector3 middleScale = midPoint.localScale;
        // Body stretch is the length left after both ends, in body-sprite widths: lengths 1, 1, 2
        // and total 5 give 1.5.
        middleScale.x = (noobFix - startWidth - endScale) / midWidth;
        midPoint.localScale = middleScale;
        scale.x = middleScale.x;
        mySpriteRenderer.material.mainTextureScale = scale;
        offset.x = Time.time * -5;
        recalculateSpeed = 0;

        // If the beam is pushed back below its starting length, the owner's state is reloaded with
        // all three flags set.
        if(noobFix < startWidth + endScale) {
            SuperSkillReloadParam param = new SuperSkillReloadParam(true, true , true);
            owner.currentState.ReloadState(param);
        }
    }
}
