/*
 * Spaces and scales the dots of an aiming arrow from a drag value, and only while Time.timeScale
 * is exactly 1. The first dot is pinned at x = -2.25.
 */
using UnityEngine;

public class Arrow : MonoBehaviour 
{
    public GameObject[] PathInArrow;

    public void SetPathInArrow(float value)
    {
        if (Time.timeScale == 1)
        {
                value /= 500;
                value = Mathf.Clamp(value, 0, 0.6f);
                PathInArrow[0].transform.localPosition = Vector3.left * 2.25f;
                for (int i = 1; i < PathInArrow.Length; i++)
                {
                    // Each dot sits 0.3 plus the clamped value to the left of the one before. A
                    // raw value of 250 becomes 0.5, which gives a 0.8 gap.
                    PathInArrow[i].transform.localPosition = new Vector3(PathInArrow[i - 1].transform.localPosition.x - 0.3f - value,
                        PathInArrow[i].transform.localPosition.y,
                        PathInArrow[i].transform.localPosition.z);
                }

                for (int i = 0; i < PathInArrow.Length; i++)
                {
                    PathInArrow[i].transform.localScale = Vector3.one * 0.3f + PathInArrow[i].transform.localScale * value;
                }
        }
    }
}
