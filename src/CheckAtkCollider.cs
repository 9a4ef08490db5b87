using UnityEngine;

public class CheckAtkCollider : MonoBehaviour
{
    private BaseCharacter parent;

    private BoxCollider2D gCollider;

    public LayerMask opMask;
    private Transform _transform;

    private bool _isHitOp;
    // Use this for initialization
    void Awake()
    {
        parent = GetComponentInParent<BaseCharacter>();
        gCollider = GetComponent<BoxCollider2D>();
        _transform = transform;
    }

    private void OnEnable()
    {
        // Re-armed on every activation, so each enable of the hitbox can land one hit.
        _isHitOp = false;
    }
    // Update is called once per frame
    void Update()
    {
        CheckHitOpponent();
    }

    /// <summary>
    /// WHEN ATK'S COLLIDER (CheckAtkCollider) COLLIDER'S WITH THE OTHER PLAYER'S BOX
    ///</summary>
    void CheckHitOpponent()
    {
        if (!_isHitOp)
        {

            // A zero direction and zero distance make this an overlap test at the current
            // position, rotated by the z angle.
            var hit = Physics2D.BoxCast(_transform.position, gCollider.size, _transform.eulerAngles.z, Vector2.zero, 0, opMask);
            if (hit != false && hit.collider != null)
            {
                parent.hitOpponent(hit.point);
                // Stops hitOpponent from firing on every frame of the overlap.
                _isHitOp = true;
            }
        }
    }
}
