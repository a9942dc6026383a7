/*
 * Swaps the pause screen's no-ads button to its disabled sprite once the purchase is known. The
 * current state is applied on enable, and the purchase event is followed only while the screen is
 * enabled. A false value leaves the sprite as it is.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseScreen : MonoBehaviour
{
    public GameObject BuyNoAdsButton;
    public Sprite NoAdsSpriteDisabled;

    void OnEnable()
    {
        NoAdsInAppBought(Singleton<AdsManager>.Instance.NoAdsInAppBought);
        Singleton<AdsManager>.Instance.NoAdsInAppBoughtEvent += NoAdsInAppBought;
    }

    void OnDisable()
    {
        Singleton<AdsManager>.Instance.NoAdsInAppBoughtEvent -= NoAdsInAppBought;
    }

    void NoAdsInAppBought(bool value)
    {
        if (value)
        {
            BuyNoAdsButton.GetComponent<Image>().sprite = NoAdsSpriteDisabled;
        }
    }
}
