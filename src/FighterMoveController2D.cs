using UnityEngine;

public class FighterMoveController2D : MonoBehaviour
{
    [HideInInspector]
    [System.NonSerialized]
    public Vector2 velocity;

    private MapInfo Map;


    private const float maxSlopeAngle = 2;

    public Vector2 colliderSize;
    private BoxCollider2D body;

    private Transform shadow;
    private Transform trans;
    public LayerMask EnemyMask;
    [HideInInspector]
    [System.NonSerialized]
    public CharacterCollisionState2D collisionState = new CharacterCollisionState2D();

    public bool isGrounded { get { return collisionState.below; } }

    public bool becameGroundedThisFrame { get { return collisionState.becameGroundedThisFrame; } }
    public bool wasGroundedLastFrame { get { return collisionState.wasGroundedLastFrame; } }
    public bool hitWall
    {
        get { return collisionState.left || collisionState.right; }
    }
    public bool hitSky
    {
        get { return collisionState.above; }
    }

    private void Awake()
    {
        trans = transform;

        // Requires an object tagged "MAP" with a MapInfo in the scene at Awake; otherwise this
        // throws NullReferenceException.
        Map = GameObject.FindGameObjectWithTag("MAP").GetComponent<MapInfo>();

        // Requires a child named "BODY" with a BoxCollider2D. SHADOW is optional and is
        // null-checked in Update.
        body = trans.Find("BODY").GetComponent<BoxCollider2D>();
        shadow = body.transform.Find("SHADOW");
    }

    public Vector2 CalDashPosition(Vector2 opPos)
    {
        Vector2 tmpPos = new Vector2(Random.Range(-1f, 1f), Random.Range(-1f, 1f));
        tmpPos.Normalize();
        tmpPos *= 20;
        opPos += tmpPos;

        return tmpPos;
    }

    /// <summary>
    /// this should be called everytime we want to move around.
    /// </summary>
    /// <param name="deltaMovement">Delta movement.</param>
    public void move(Vector2 deltaMovement)
    {
        if (deltaMovement.x != 0)
        {
            checkDestinationWall(ref deltaMovement);
        }

        if (deltaMovement.y != 0)
            checkHeightWall(ref deltaMovement);




        transform.Translate(deltaMovement, Space.World);

        // only calculate velocity if we have a non-zero deltaTime
        if (Time.deltaTime > 0)
            velocity = deltaMovement / Time.deltaTime;


    }
    private const float skinWidth = 1F;

    ///<summary>
    /// To simulate it can through character model
    /// but not out of the screen
    ///</summary>
    private void checkDestinationWall(ref Vector2 p)
    {
        // A skinWidth of 1 leaves the size unchanged, so a 40x80 body gives a halfSize of 20x40.
        var halfSize = body.size / 2 * skinWidth;

        if (p.x > 0)
        {
            var offset = transform.position.x + halfSize.x;

            // Shortens the step so the edge stops exactly on the bound. With x 90, half width 20,
            // Map.right 120 and p.x 15, the offset is 110, and 125 > 120 makes p.x 10.
            if (offset + p.x > Map.right)
            {
                p.x = Map.right - offset;
            }
        }
        else
        {
            var offset = transform.position.x - halfSize.x;

            if (offset + p.x < Map.left)
            {
                p.x = Map.left - offset;
            }
        }
    }
    ///<summary>
    ///Also make the character can through each other
    ///but one of them can still in the map
    ///must by 1/2 body inside the map.
    ///</summary>
    private void checkHeightWall(ref Vector2 p)
    {
        var halfSize = body.size / 2 * skinWidth;


        if (p.y > 0)
        {
            var bottomOffset = transform.position.y + halfSize.y;

            // Clamps the vertical extent, centre plus or minus half the height, between Map.ground
            // and Map.sky.
            if (bottomOffset + p.y > Map.sky)
            {
                p.y = Map.sky - bottomOffset;
            }
        }
        else
        {
            var topOffset = transform.position.y - halfSize.y;
            if (topOffset + p.y < Map.ground)
            {
                p.y = Map.ground - topOffset;
            }
        }
    }

    /// <summary>
    ///check Character if it's near the map limit on the X axis
    ///and set the collisionState with the appropriate flags
    /// </summary>
    public void CheckMapCollider()
    {
        // Uses the inspector value colliderSize, not body.size. A flag is set within 2 units of a
        // bound and also when past it.
        var halfSize = colliderSize / 2 * skinWidth;

        var tmp = transform.position.y - halfSize.y;
        if (tmp - Map.ground < 2)
        {
            collisionState.below = true;
        }
        if (Map.sky - (transform.position.y + halfSize.y) < 2)
        {
            collisionState.above = true;
        }

        tmp = transform.position.x - halfSize.x;
        if (tmp - Map.left < 2)
        {
            collisionState.left = true;
        }
        if (Map.right - (transform.position.x + halfSize.x) < 2)
        {
            collisionState.right = true;
        }
    }


    private void Update()
    {
        // Must be read before reset clears below; otherwise it would always be false.
        collisionState.wasGroundedLastFrame = collisionState.below;
        collisionState.reset();


        //check if character stop mooving
        CheckMapCollider();

        //check if character is on jump state
        if (!collisionState.wasGroundedLastFrame && collisionState.below)
            collisionState.becameGroundedThisFrame = true;


        //FIGHTER SHADOW
        if (shadow != null)
        {
            shadow.gameObject.SetActive(this.isGrounded);
            // Resets the shadow's rotation so it stays level in world space.
            shadow.right = Vector3.right;
        }
    }

    /// <summary>
    /// this should be called ONLY by ATK MOVING STATE
    /// so, the character was moving could through each other
    /// </summary>
    /// <param name="deltaMovement">Delta movement.</param>
    public void moveATK(Vector2 deltaMovement)
    {
        if (deltaMovement.x != 0)
        {
            checkDestinationWall(ref deltaMovement);
        }

        if (deltaMovement.y != 0)
            checkHeightWall(ref deltaMovement);


        // Runs after the bound clamps, so the ray uses the clamped step. The check also keeps dis
        // above zero for the division below.
        if (deltaMovement.x != 0 || deltaMovement.y != 0)
            checkInRangeWall(ref deltaMovement);


        transform.Translate(deltaMovement, Space.World);

        // only calculate velocity if we have a non-zero deltaTime
        if (Time.deltaTime > 0)
            velocity = deltaMovement / Time.deltaTime;


    }

    private void checkInRangeWall(ref Vector2 p)
    {
        var vec = (Vector2)transform.position;

        var dis = Mathf.Sqrt(p.SqrMagnitude());
        float half = 0;

        half = (body.size.x / 2 * skinWidth);

        // Adds half the body width so the ray reaches the body's front edge, not just its centre.
        float r = dis + half;

        var hit = Physics2D.Raycast(vec, p, r, EnemyMask);


        if (hit)
        {
            float dismiss = Vector2.Distance(vec, hit.point);

            // Scales the step so the front edge stops at the hit. With dis 10, half 20 and the hit
            // 25 away, the result is 0.5. If the hit is within half a width, the move is
            // cancelled.
            if(dismiss> half)
            {
                dismiss -= half;
                float result = dismiss / dis;

                p.x *= result;
                p.y *= result;

            }
            else
            {
                p = Vector2.zero;
            }
        }
    }

    public class CharacterCollisionState2D
    {
        public bool right;
        public bool left;
        public bool above;
        public bool below;
        public bool becameGroundedThisFrame;
        public bool wasGroundedLastFrame;

        public CharacterCollisionState2D()
        {
        }


        public bool hasCollision()
        {
            return below || right || left || above;
        }

        public void reset()
        {
            // wasGroundedLastFrame is not cleared here; Update carries it from below before
            // calling reset.
            right = left = above = below = becameGroundedThisFrame = false;
        }
    }
}
