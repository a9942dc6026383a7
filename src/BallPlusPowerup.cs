/*
 * Row item that pulses its first child ring between scales 0.65 and 0.8. When hit, it adds a ball
 * to the player's count, may spawn a pickup ball that the ball handler tracks in its powerup list,
 * and removes itself from its row.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BallPlusPowerup : BaseRowItem
{
    private float minScale = 0.65f;
    private float maxScale = 0.8f;
    public GameObject PickUpBall;

    GameObject Ring;
    public override void Start()
    {
        base.Start();
        // Expects the ring as child index 0, because the scaling coroutine started next uses it.
        Ring = transform.GetChild(0).gameObject;
        StartCoroutine(RingAnimation());
    }

    IEnumerator RingAnimation()
    {
        // Loops while the GameObject reference is still valid. Each leg moves the scale vector by
        // up to 2 units of length per second, so the ring shrinks and grows without end.
        while (gameObject)
        {
            
            while (Ring.transform.localScale != Vector3.one * minScale)
            {
                Ring.transform.localScale = Vector3.MoveTowards(Ring.transform.localScale, Vector3.one * minScale, 2 * Time.deltaTime);
                yield return null;
            }

            while (Ring.transform.localScale != Vector3.one * maxScale)
            {
                Ring.transform.localScale = Vector3.MoveTowards(Ring.transform.localScale, Vector3.one * maxScale, 2 * Time.deltaTime);
                yield return null;
            }
            yield return null;
        }
        
        
    }

    public override void Activate(int Strength)
    {
        BallsLogicHandler.Instance.IncreaseBallCount();
		if (PickUpBall != null)
        {
            AudioManager.Instance.PlayThisAudio(AudioManager.Instance.BallObjectHitSound, AudioManager.Instance.AudioEffectSource, 0.45F);
            // The spawned pickup is recorded in the handler's list. An object with the Misc
            // component removes itself from this list when it is destroyed.
            BallsLogicHandler.Instance.powerupObjectList.Add(Instantiate(PickUpBall, transform.position, Quaternion.identity));
        }

        Deactivate();
    }


}
