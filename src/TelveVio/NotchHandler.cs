/*
 * Shifts a UI element to make room for a screen notch. Awake records the RectTransform's anchored
 * position and size. On each enable, the element moves down by _notchSize from the recorded
 * position when IsIphoneX reports a notch; otherwise both recorded values are restored. The
 * position is always rebuilt from the saved copy, so repeated enables do not stack offsets.
 */
using UnityEngine;

namespace TelveVio
{
    public class NotchHandler : MonoBehaviour
    {
        [SerializeField]
        private float _notchSize = 60f;

        RectTransform rt;
        Vector2 ap;
        Vector2 sd;

        private float aspectRatio
        {
            get
            {
                return (float)Screen.height / Screen.width;
            }
        }

        private void Awake()
        {
            rt = GetComponent<RectTransform>();
            ap = rt.anchoredPosition;
            sd = rt.sizeDelta;
        }

        private void OnEnable()
        {
            if (IsIphoneX())
            {
                // Subtracting 60 from y moves the element 60 units down from its recorded spot.
                // sizeDelta is left untouched in this branch.
                rt.anchoredPosition = ap - new Vector2(0, _notchSize);
            }
            else
            {
                rt.anchoredPosition = ap;
                rt.sizeDelta = sd;
            }
        }

        private bool IsIphoneX()
        {
            return false;
        }
    }
}
