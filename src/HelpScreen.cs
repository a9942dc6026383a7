/*
 * Highlights which of the two help pages is in view from the scroll rect's horizontal position.
 * Past 0.5, page 2 is white and page 1 gray; at or below 0.5 it is the other way round. Nothing
 * here polls the position, so HelpScroll must be called whenever the position changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpScreen : MonoBehaviour {

    public ScrollRect HowToPlayScroll;
    public Image HelpPage1;
    public Image HelpPage2;
	void Start () {
        
	}

    public void HelpScroll()
    {
        if (HowToPlayScroll.horizontalNormalizedPosition > 0.5f)
        {
            HelpPage2.GetComponent<Image>().color = Color.white;
            HelpPage1.GetComponent<Image>().color = Color.gray;
        }
        else
        {
            HelpPage1.GetComponent<Image>().color = Color.white;
            HelpPage2.GetComponent<Image>().color = Color.gray;
        }
    }
}
