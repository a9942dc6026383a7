/*
 * Handles one ball in the 2D playfield: forces set its motion, and contacts or triggers look up
 * row items by transform in RowLogicHandler.cachedBaseRowItems and activate them with
 * ExtraStrength. A hit on the bottom wall stops the ball and hands it to BallsLogicHandler.
 * Side-wall hits that are nearly horizontal or dead-on get their vertical component adjusted.
 */
using System.Collections.Generic;
using UnityEngine;

public class Ball : MonoBehaviour
{
    public int ExtraStrength = 1;
    public float maxSpeed = 0.104f;

	private Vector3 diff;
    RaycastHit2D[] hits = new RaycastHit2D[5];

    public LayerMask CollisionLayerMask;
    public LayerMask ItemPickupLayerMask;
    private float radius;
    Collider2D[] collidedWith = new Collider2D[5];

    public Rigidbody2D Rigid;
    public CircleCollider2D Collider;

    public Vector3 travelDirection = Vector3.zero;

    [System.Serializable]
    public struct CustomGizmos {
        public Vector3 position;
        public Color color;
    }

    public List<CustomGizmos> gizmoPositions = new List<CustomGizmos>();

    Color[] gizmoColors = new Color[5] {Color.black, Color.cyan, Color.yellow, Color.magenta, Color.white};

    bool isActive;
    Vector3 lastReflection;
    private List <Vector3> previousPositions = new List<Vector3>();
    private Vector3 BottomHitPosition = Vector3.zero;

    private float totalDistanceFromCollisions;

    private BaseRowItem rowItem;

    private int nrOfCol;
    

	void Awake ()
    {
		Rigid = GetComponent<Rigidbody2D>();
        Collider = GetComponent<CircleCollider2D>();
        // The radius is read once here, in collider-local units, and reused by the overlap check.
        radius = Collider.radius;
    }

    public void ApplyForce(Vector2 dir, bool setActive = true)
    {
        // The applied force is dir scaled by maxSpeed.
        Rigid.AddForce(dir * maxSpeed);
    }

    void ModifyVelocity(Vector2 vel)
    {
        Rigid.velocity = vel;
    }

    void CheckCollisions()
    {
        // The non-alloc query fills at most the 5 slots of collidedWith. Overlapped items are
        // activated with strength 0, unlike the ExtraStrength used for contacts.
        if (Physics2D.OverlapCircleNonAlloc(transform.position, radius, collidedWith, ItemPickupLayerMask) > 0)
        {        
            for (int i = 0; i < collidedWith.Length; i++)
            {    
                if (collidedWith[i])
                {
                    if (RowLogicHandler.Instance.cachedBaseRowItems.ContainsKey(collidedWith[i].transform))
                    {
                        RowLogicHandler.Instance.cachedBaseRowItems[collidedWith[i].transform].Activate(0);
                    }
                }
            }
        }

        // Every slot is cleared because the buffer is reused and the query writes only as many
        // slots as it finds. Without this, stale colliders from an earlier call would be activated
        // again.
        for (int i = 0; i < collidedWith.Length; i++)
        {
            collidedWith[i] = null;
        }
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (RowLogicHandler.Instance.cachedBaseRowItems.ContainsKey(col.transform))
        {
            RowLogicHandler.Instance.cachedBaseRowItems[col.transform].Activate(ExtraStrength);
        }
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        if (RowLogicHandler.Instance.cachedBaseRowItems.ContainsKey(col.transform))
        {
            RowLogicHandler.Instance.cachedBaseRowItems[col.transform].Activate(ExtraStrength);
        }

        if (col.gameObject == GameManager.Instance.GamePlayEnvironment_Bottom.gameObject)
        {
            // Velocity is zeroed before the ball is handed over, so it stays at rest at the
            // bottom.
            Rigid.velocity = Vector2.zero;
            BallsLogicHandler.Instance.BallReachedBottom(this);
        }

        if (col.gameObject == GameManager.Instance.GamePlayEnvironment_Left.gameObject
            || col.gameObject == GameManager.Instance.GamePlayEnvironment_Right.gameObject)
        {
            Vector3 wallNormal = col.contacts[0].normal;
            Vector3 velocity = Rigid.velocity;

            // An angle of 175° or more means the velocity is nearly parallel to the contact
            // normal, pointing along it rather than against it.
            if (Vector3.Angle(velocity, -wallNormal) >= 175f)
            {
                // don't allow balls to go straight to left and right
                if (velocity.y == 0f)
                {
                    velocity.y = -0.0001f;
                }
                // For a side wall with a horizontal normal, negating x and then reflecting cancels
                // out, so x is kept and only y is scaled. For example, (3, -0.1) becomes (3,
                // -0.12). A zero y is first replaced by -0.0001 so there is a value to scale.
                Rigid.velocity = Vector3.Reflect( new Vector2( -velocity.x, velocity.y * 1.2f ), wallNormal);
                return;
            }
            if (Vector3.Angle(velocity, -wallNormal) == 0f)
            {
                // A velocity exactly along -wallNormal gets y replaced with -0.3, which gives it a
                // fixed downward component while x is kept as above.
                Rigid.velocity = Vector3.Reflect( new Vector2( -velocity.x, -0.3f ), wallNormal );
            }
        }
    }
}
