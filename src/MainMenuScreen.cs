/*
 * Resets session state whenever the main menu is shown. It restores normal time scale, clears the
 * fast-forward message flag, refreshes the coin label, shows the GDPR button only in GDPR
 * countries, removes any promo square, and resets the ball and row logic. It also follows the
 * no-ads purchase to swap that button's sprite, subscribing on enable and unsubscribing on
 * disable.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuScreen : MonoBehaviour {

    public Text CoinText;
    public GameObject GDPRbutton;
    public GameObject ShopIcon;
    public GameObject BuyNoAdsButton;
    public Sprite NoAdsSpriteDisabled;
    private int numberOfCoins;
    void Start () {
        
	}

    void OnEnable()
    {
        PlayerPrefs.SetInt("DidShowFastForwardMessage", 0);
        // Sets time back to normal speed, so a paused or sped-up scale from play does not carry
        // over into the menu.
        Time.timeScale = 1;
        CoinText.text = Singleton<ShopManager>.Instance.NumberOfCoins.ToString();
        GDPRbutton.SetActive(Telbetor.TelbetorPromo.IsInGDPRCountry());
        Telbetor.TelbetorPromo.RemoveSquare();
        // The shop icon animator is off by default. It is turned back on only with at least 200
        // coins and no unlock-all purchase, so 199 coins leaves it still. Rotation and scale are
        // reset afterward so a stopped animation does not leave the icon mid-pose.
        ShopIcon.GetComponent<Animator>().enabled = false;
        numberOfCoins = Singleton<ShopManager>.Instance.NumberOfCoins;
        if (numberOfCoins >= 200 && !Singleton<ShopManager>.Instance.IsUnlockAllInAppPurchased())
        {
            ShopIcon.GetComponent<Animator>().enabled = true;
        }
        ShopIcon.SetActive(true);
        ShopIcon.transform.eulerAngles = Vector3.zero;
        ShopIcon.transform.localScale = Vector3.one;
        NoAdsInAppBought(Singleton<AdsManager>.Instance.NoAdsInAppBought);
        Singleton<AdsManager>.Instance.NoAdsInAppBoughtEvent += NoAdsInAppBought;
        Singleton<BallsLogicHandler>.Instance.ResetBallLogicHandler();
        Singleton<RowLogicHandler>.Instance.ResetRowLogicHandler();
    }

    void NoAdsInAppBought(bool value)
    {
        if (value)
        {
            BuyNoAdsButton.GetComponent<Image>().sprite = NoAdsSpriteDisabled;
        }
    }

    void OnDisable()
    {
        Singleton<AdsManager>.Instance.NoAdsInAppBoughtEvent -= NoAdsInAppBought;
    }

    public void ShowGDPR()
    {
        Telbetor.TelbetorPromo.ShowGDPR();
    }

    public void Rate()
    {
        Application.OpenURL("market://details?id=YOUR_APP_ID");
    }
}
