/*
 * Calls GameManager.FastForward when this object's collider is clicked or tapped, through Unity's
 * OnMouseDown.
 */
using UnityEngine;

public class FastForwardTouchAction : MonoBehaviour
{
	private void OnMouseDown()
	{
		Singleton<GameManager>.Instance.FastForward();
	}
}
