/*
 * Runs the game-over panel. Each time it is enabled it shows the current and high scores, counts
 * the finished game toward ad pacing, and then chooses between a cross-promo square, an
 * interstitial, or going straight to the continue offer. When the interstitial path ends,
 * ShowContinueGameOverScreen offers a second-chance button with a draining radial timer. After
 * that timer, or on a later game over, only the icon row appears. OnDisable removes the three
 * handlers that OnEnable adds, and PlayerPrefs flags carry state from one game over to the next.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GameOverScreen : MonoBehaviour {
    
    public Text CurrentScoreText;
    public Text HighScoreText;
    public RectTransform TelbeTorSquarePosition;
    public GameObject GetOneMoreChance;
    public GameObject ContinuePlaying;
    public GameObject Icons;
    public GameObject BuyNoAdsButton;
    public Sprite NoAdsSpriteDisabled;

    /// <summary>
    /// Length in seconds of the button's fill drain. FillImageTimer reads this field for its drain
    /// rate as well as receiving it as the timer argument.
    /// </summary>
    public float fillImageTmer = 5f;
    
    void Start () 
    {
        
    }
    
    void OnEnable () 
    {
        // The current values are written once before subscribing, so the labels are right even if
        // no update event fires while the panel is open.
        HighScoreUpdated(Singleton<GameManager>.Instance.HighScore);
        CurrentScoreUpdated(Singleton<GameManager>.Instance.CurrentScore);
        Singleton<GameManager>.Instance.CurrentScoreUpdated += CurrentScoreUpdated;
        Singleton<GameManager>.Instance.HighScoreUpdated += HighScoreUpdated;

        // The count goes up before the checks below, so the first game over sees a count of 1.
        Singleton<AdsManager>.Instance.NumberOfTimesGamePlayedCountForAD += 1;

        NoAdsInAppBought(Singleton<AdsManager>.Instance.NoAdsInAppBought);
        Singleton<AdsManager>.Instance.NoAdsInAppBoughtEvent += NoAdsInAppBought;
        ContinuePlaying.SetActive(false);
        GetOneMoreChance.SetActive(false);
        Icons.SetActive(false);

        // This flag is set when the square is shown below and consumed here on the next game over.
        // So the square shown at count 3 leads to a fetch at count 4.
        if (PlayerPrefs.GetInt("ShouldFetchCrossPromo") == 1)
        {
            Telbetor.TelbetorPromo.FetchSquare();
            PlayerPrefs.SetInt("ShouldFetchCrossPromo", 0);
        }

        // Runs on every third counted game over (3, 6, 9 and so on). The square is shown unless
        // no-ads was bought, but the fetch flag is set either way.
        if (Singleton<AdsManager>.Instance.NumberOfTimesGamePlayedCountForAD != 0 && Singleton<AdsManager>.Instance.NumberOfTimesGamePlayedCountForAD % 3 == 0)
        {
            if (!Singleton<ShopManager>.Instance.IsNoAdsInAppPurchased())
            {
                Telbetor.TelbetorPromo.ShowSquare(TelbeTorSquarePosition.position);
            }
            PlayerPrefs.SetInt("ShouldFetchCrossPromo", 1);
        }

        // On the other counted game overs (1, 2, 4, 5 and so on) the video coin object is shown
        // instead. The non-zero guards keep a count of zero out of both branches.
        if (Singleton<AdsManager>.Instance.NumberOfTimesGamePlayedCountForAD != 0 && Singleton<AdsManager>.Instance.NumberOfTimesGamePlayedCountForAD % 3 != 0)
        {
            Singleton<AdsManager>.Instance.VideoCoinObject.SetActive(true);
        }
            
        // With no-ads bought, or when offline, the continue offer appears at once; otherwise an
        // interstitial is attempted first.
        if (!Singleton<ShopManager>.Instance.IsNoAdsInAppPurchased())
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                ShowContinueGameOverScreen();
                return;
            }
            else
            {
                FairbidInterstitialListener listener = new FairbidInterstitialListener();

                // onShow does nothing, so the continue offer waits for the hide or a failure
                // callback. Both failure paths also call RequestInterstitial on AdsManager.
                listener.onShow += () =>
                {

                };
                listener.onShowFailure += () =>
                {
                    ShowContinueGameOverScreen();
                    Singleton<AdsManager>.Instance.RequestInterstitial();
                };

                listener.onHide += () =>
                {
                    ShowContinueGameOverScreen();
                };

                listener.onFailed += () =>
                {
                    ShowContinueGameOverScreen();
                    Singleton<AdsManager>.Instance.RequestInterstitial();
                };
                Singleton<AdsManager>.Instance.ShowHeyzapInterstitialAD(listener);
            }
        }
        else
        {
            ShowContinueGameOverScreen();
        }

        
    }
    
    /// <summary>
    /// The timed offer appears only on a call that finds "rewardedVideoAdOnlyOnce" at 0. The flag
    /// is then set to 1 and nothing here resets it, so later calls only show Icons. Random.Range(0,
    /// 10) on ints returns 0 to 9: the values 6 to 9 (four in ten) pick GetOneMoreChance, and 0 to
    /// 5 pick ContinuePlaying.
    /// </summary>
    public void ShowContinueGameOverScreen()
    {
        if (PlayerPrefs.GetInt("rewardedVideoAdOnlyOnce") == 0)
        {
            Singleton<AudioManager>.Instance.TimerOneMoreChance.PlayDelayed(0.5f);
            if (UnityEngine.Random.Range(0, 10) > 5)
            {
                GetOneMoreChance.SetActive(true);
                GetOneMoreChance.GetComponent<Image>().fillAmount = 1;
                StartCoroutine(FillImageTimer(GetOneMoreChance.GetComponent<Image>(), fillImageTmer));
            }
            else
            {
                ContinuePlaying.SetActive(true);
                ContinuePlaying.GetComponent<Image>().fillAmount = 1;
                StartCoroutine(FillImageTimer(ContinuePlaying.GetComponent<Image>(), fillImageTmer));
            }
            PlayerPrefs.SetInt("rewardedVideoAdOnlyOnce", 1);
        }
        else
        {
            Icons.SetActive(true);

        }
    }
    /// <summary>
    /// Each frame subtracts deltaTime from the local timer and deltaTime/fillImageTmer from
    /// fillAmount. With 5 seconds the fill falls by 0.2 a second, from 1 to about 0. Once the timer
    /// goes below zero the button is hidden and Icons is shown.
    /// </summary>
    IEnumerator FillImageTimer(Image image, float timer)
    {
        while (timer >= 0)
        {
            timer -= Time.deltaTime;
            image.fillAmount = image.fillAmount - ((1/fillImageTmer) * Time.deltaTime);
            yield return null;
        }
        image.gameObject.SetActive(false);
        Icons.SetActive(true);
    }
   

    void OnDisable()
    {
        Singleton<GameManager>.Instance.CurrentScoreUpdated -= CurrentScoreUpdated;
        Singleton<GameManager>.Instance.HighScoreUpdated -= HighScoreUpdated;
        Singleton<AdsManager>.Instance.NoAdsInAppBoughtEvent -= NoAdsInAppBought;
    }

    /// <summary>
    /// Only true swaps the sprite. False leaves whatever sprite is already there.
    /// </summary>
    void NoAdsInAppBought(bool value)
    {
        if(value)
        {
            BuyNoAdsButton.GetComponent<Image>().sprite = NoAdsSpriteDisabled;
        }
    }
    void HighScoreUpdated(int highScore)
    {
        HighScoreText.text = highScore.ToString();
    }
    
    void CurrentScoreUpdated(int score)
    {
        CurrentScoreText.text = score.ToString();
    }
}
