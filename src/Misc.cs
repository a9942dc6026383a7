/*
 * Controls a pickup ball that is launched upward on Start. When marked as a pickup, it settles on
 * the base line at y = -7.2, then flies to the first ball and destroys itself once the ball
 * handler signals the move. On Start it also marks a pickup as active in the ball handler, and on
 * destroy it removes itself from the handler's powerup list.
 */
using System.Collections.Generic;
using UnityEngine;

public class Misc : MonoBehaviour
{
    public Rigidbody2D rb;
    public bool isPickupBall;
    public bool reachedAtBase;

    private void Start()
    {
        BallsLogicHandler.Instance.PickUpballActive = true;
        rb = gameObject.GetComponent<Rigidbody2D>();
        // A single upward force of 500 launches the ball as it appears.
        rb.AddForce(Vector2.up * 500);
    }

    private void Update()
    {
        if (isPickupBall == true)
        {
            // Once below -7.2, it snaps to that line, becomes kinematic with no gravity and loses
            // its vertical speed, while its horizontal speed is kept. reachedAtBase keeps this
            // from running twice.
            if (transform.position.y < -7.2f && reachedAtBase == false)
            {
                rb.isKinematic = true;
                rb.gravityScale = 0;
                transform.position = new Vector3(transform.position.x, -7.2f, transform.position.z);
                reachedAtBase = true;
                Vector3 velocity = rb.velocity;
                velocity.y = 0;
                rb.velocity = velocity;
            }

            if (BallsLogicHandler.Instance.FirstBall != null)
            {
                if (reachedAtBase == true)
                {
                    if (BallsLogicHandler.Instance.nowPickUpBallMovesToMainBall == true)
                    {
                        // It moves only while the first ball rests exactly at y = -7.2.
                        // MoveTowards lands exactly on the target once within 50 × deltaTime,
                        // which lets the x equality below be reached.
                        if (BallsLogicHandler.Instance.FirstBall.transform.position.y == -7.2f)
                        {
                            SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
                            // selectedColor values of 100 or more skip the colour blend and leave
                            // the sprite colour unchanged.
                            if (BallsLogicHandler.Instance.selectedColor < 100)
                            {
                                spriteRenderer.color = Color.Lerp(spriteRenderer.color, BallsLogicHandler.Instance.BallColors[BallsLogicHandler.Instance.selectedColor], 15 * Time.deltaTime);
                            }
                            transform.position = Vector3.MoveTowards(
                                    transform.position,
                                    BallsLogicHandler.Instance.FirstBall.transform.position,
                                    50 * Time.deltaTime);
                            if (transform.position.x == BallsLogicHandler.Instance.FirstBall.transform.position.x)
                            {
                                Destroy(this.gameObject);
                            }
                        }
                    }
                }
            }

        }
    }

    private void OnDestroy()
    {
        // The handler check covers the case where this object is destroyed after the handler
        // itself is gone, such as on scene unload.
        if (BallsLogicHandler.Instance)
        {
            BallsLogicHandler.Instance.powerupObjectList.Remove(gameObject);
        }
    }

}
