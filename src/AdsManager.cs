/*
 * Wraps the FairBid banner, interstitial and rewarded-video calls in one scene singleton, together
 * with a persisted no-ads flag and coin rewards. The banner, interstitial, cross-promo and
 * one-more-chance paths check ShopManager.IsNoAdsInAppPurchased, not this class's own
 * NoAdsInAppBought flag. That flag is read from PlayerPrefs in Start and written by NoAds. Every
 * rewarded video goes through ShowVideo, which installs a fresh listener on each call and forwards
 * its complete and close events to the caller's callbacks. Each Show call is followed by
 * TrackAdsWatched, tagged with the ad type.
 */
using System;
using Telbetor;
using UnityEngine;
using Fyber;

public class AdsManager : Singleton<AdsManager>
{
    private string bannerId = "YOUR_BANNER_PLACEMENT_ID";
    private string rewardedVideoId = "YOUR_REWARDED_PLACEMENT_ID";
    private string interstitialId = "YOUR_INTERSTITIAL_PLACEMENT_ID";


    private bool _didShowCrossPromo;
    /// <summary>
    /// HeyzapAd shows a banner only while this is false, and StartHeyzapAd resets it to false.
    /// </summary>
    public bool didGetBanner;

    public Sprite noAdsDisabledSprite;

    private bool _noAdsInAppBought;

    public Action<bool> NoAdsInAppBoughtEvent;
    /// <summary>
    /// The setter fires NoAdsInAppBoughtEvent on every assignment, even when the value is
    /// unchanged, so subscribers also receive the value loaded in Start.
    /// </summary>
    public bool NoAdsInAppBought
    {
        get { return _noAdsInAppBought; }
        set 
        { 
            _noAdsInAppBought = value;
            NoAdsInAppBoughtEvent?.Invoke( value );
        }
    }

    /// <summary>
    /// Reset to 0 when a rewarded coin video completes, or when the one-more-chance is granted
    /// without a video.
    /// </summary>
    public int NumberOfTimesGamePlayedCountForAD;

    public GameObject VideoCoinObject;


    private void Start()
    {
        // GetInt returns 0 for a missing key, so a fresh install reads as not purchased. Assigning
        // through the property notifies subscribers.
        NoAdsInAppBought = PlayerPrefs.GetInt("NoAdsInAppBought") == 1;      
    }

    public void HeyzapAd()
    {
        // Shows the banner only when no-ads is not purchased and didGetBanner is false. A new
        // listener is set before every Show.
        if (!ShopManager.Instance.IsNoAdsInAppPurchased() && !didGetBanner)
        {
            // display fairbid banner at the bottom
            Banner.SetBannerListener(new FairbidBannerListener());
            var options = new BannerOptions();
            options.DisplayAtTheBottom();
            Banner.Show(bannerId, options);

            AppsFlyerObject.Instance.TrackAdsWatched("BANNER");

        }

    }

   
    public void NoAds() 
    {
        // The flag is saved before the property is set, so the purchase survives a restart. The
        // banner is then removed at once.
        PlayerPrefs.SetInt("NoAdsInAppBought", 1);
        NoAdsInAppBought = true;
        DestroyBanner();
    }

    public void StartHeyzapAd()
    {
        Debug.Log("Start initiated/ Starting heyzap");

        string appId = "YOUR_FAIRBID_APP_ID";
        
        // Clears the banner gate so HeyzapAd may show a banner again after this start.
        didGetBanner = false;

        FairBid.Start(appId);

    }
    public void RequestTelbetorPromo()
    {
        bool purchasedIAP = ShopManager.Instance.IsNoAdsInAppPurchased();
        Debug.Log("purchasedIAP: " + purchasedIAP);
        if (!purchasedIAP)
        {
            Debug.Log("_didShowCrossPromo: " + _didShowCrossPromo);
            // The flag is set before the request, so the promo is requested at most once per
            // lifetime of this component, whatever the request's result.
            if (!_didShowCrossPromo)
            {
                _didShowCrossPromo = true;
                // Display the promotion
                TelbetorPromo.RequestTelbetorPromo(false);
            }

        }
    }

    public void ShowSuite()
    {
        FairBid.ShowTestSuite();
    }

    /// <summary>
    /// Both requests are skipped when an ad of that type is already available, so repeated calls do
    /// not queue duplicate requests.
    /// </summary>
    public void LoadAllAds() 
    {
        RequestInterstitial();
        if (Rewarded.IsAvailable(rewardedVideoId) == false)
        {
            Rewarded.Request(rewardedVideoId);
        }
    }

    public void ShowHeyzapInterstitialAD(InterstitialListener listener)
    {

        if (!ShopManager.Instance.IsNoAdsInAppPurchased())
        {
            Debug.Log("no ads not purchased, showing interstitial");

            // If no interstitial is ready yet, this call only requests one and sets the listener;
            // nothing is shown.
            RequestInterstitial();

            Interstitial.SetInterstitialListener(listener);        
            if (Interstitial.IsAvailable(interstitialId))
            {
                // Show the loaded interstitial
                Interstitial.Show(interstitialId);
                AppsFlyerObject.Instance.TrackAdsWatched("INTERSTITIAL");
            }
        }

    }

    public void RequestInterstitial() 
    {
        if (!Interstitial.IsAvailable(interstitialId))
        {
            Interstitial.Request(interstitialId);
        }
    }

    /// <summary>
    /// Grants 20 coins only on the complete event, so closing early gives nothing. Unlike
    /// OneMoreChanceRewardedVideo, there is no no-ads check here.
    /// </summary>
    public void GetCoinsByWatchingAVideo()
    {

        ShowVideo(
            onComplete: () => 
            {
                ShopManager.Instance.ModifyCoinsByAmount(20);
                AudioManager.Instance.CoinIncreaseCounter.Play();
                NumberOfTimesGamePlayedCountForAD = 0;
            },
            onClosed: null);
    }

    /// <summary>
    /// Grants the same 20 coins, and also shows the won-coins object and hides VideoCoinObject.
    /// </summary>
    public void GetCoinsByWatchingAVideoInGameOver()
    {
        ShowVideo(
            onComplete: () => 
            {
                ShopManager.Instance.ModifyCoinsByAmount(20);
                ShopManager.Instance.YouWon20CoinsObject.SetActive(true);
                AudioManager.Instance.CoinIncreaseCounter.Play();
                VideoCoinObject.SetActive(false);
                NumberOfTimesGamePlayedCountForAD = 0;
            },
            onClosed: null );
    }

    /// <summary>
    /// onStart mutes the six effect sources and the timer before the ad. onClosed restores the six
    /// to volume 1 but leaves the timer at 0. Play continues only on the complete event, so closing
    /// early restores audio without continuing.
    /// </summary>
    public void OneMoreChanceRewardedVideo()
    {
        if (!ShopManager.Instance.IsNoAdsInAppPurchased())
        {

            ShowVideo( 
                onComplete: () => 
                {
                    GameManager.Instance.ContinueGamePlayAfterDeath();
                }, 
                onClosed: () => 
                {
                    AudioManager.Instance.AudioEffectSource.volume = AudioManager.Instance.BallHitAudioEffectSource.volume = AudioManager.Instance.LaserAudioEffectSource.volume
                        = AudioManager.Instance.NumberOfCoinsBallPlusAudioSource.volume = AudioManager.Instance.SpreadBallAudioEffectSource.volume
                        = AudioManager.Instance.CoinIncreaseCounter.volume = 1f;
                    AudioManager.Instance.TimerOneMoreChance.volume = 0f;
                }, 
                onStart: () => 
                {
                    AudioManager.Instance.AudioEffectSource.volume = AudioManager.Instance.BallHitAudioEffectSource.volume = AudioManager.Instance.LaserAudioEffectSource.volume
                        = AudioManager.Instance.NumberOfCoinsBallPlusAudioSource.volume = AudioManager.Instance.SpreadBallAudioEffectSource.volume
                        = AudioManager.Instance.CoinIncreaseCounter.volume = 0f;
                    AudioManager.Instance.TimerOneMoreChance.volume = 0f;
                } );
        }
        else // if no ads, then just continue play without seeing the video
        {
              // With no-ads bought, the continue is granted at once, with the timer muted and the
              // ad counter reset; the video path does not reset the counter.
              AudioManager.Instance.TimerOneMoreChance.volume = 0f;
                NumberOfTimesGamePlayedCountForAD = 0;
                GameManager.Instance.ContinueGamePlayAfterDeath();
        }
    }

    /// <summary>
    /// If no video is loaded, one is requested first. The show step below runs only if IsAvailable
    /// is true at that point; otherwise onStart is not called and nothing is shown.
    /// </summary>
    public void ShowVideo( Action onComplete, Action onClosed, Action onStart = null ) 
    {

        if (Rewarded.IsAvailable(rewardedVideoId) == false)
        {
            Rewarded.Request(rewardedVideoId);
        }
        FairbidRewardListener fairbidListener = new FairbidRewardListener();
        fairbidListener.OnComplete += () => 
        {
                if (onComplete != null)
                    onComplete();
        };
        fairbidListener.OnClosed += () => 
        {
                if (onClosed != null)
                    onClosed();
                // After every close a new rewarded video is requested, so a later ShowVideo call
                // finds one loading or loaded.
                Rewarded.Request(rewardedVideoId);
        };
        
        Rewarded.SetRewardedListener(fairbidListener);
        if (Rewarded.IsAvailable(rewardedVideoId))
        {
            // onStart runs before Show, so any audio changes it makes take effect before the ad
            // appears.
            if( onStart != null )
                onStart();

            // Show the loaded Rewarded Video ad
            Rewarded.Show(rewardedVideoId);
            AppsFlyerObject.Instance.TrackAdsWatched("REWARDED_VIDEO");
        }
    }

    public void DestroyBanner() 
    {
        Banner.Destroy( bannerId );
    }

    /// <summary>
    /// While the shop screen is active, each call destroys the banner. Once the screen is inactive,
    /// any pending Invoke of this method by name is cancelled.
    /// </summary>
    public void CheckAndDestroyAd()
    {
        if( ShopManager.Instance.ShopScreen.activeInHierarchy ) 
        {
            DestroyBanner();
        }
        else 
        {
            CancelInvoke("CheckAndDestroyAd");
        }
    }

    /// <summary>
    /// Unlike HeyzapAd, this uses the caller's listener and options and skips the no-ads and
    /// didGetBanner checks.
    /// </summary>
    public void ShowBanner( FairbidBannerListener listener, BannerOptions options )
    {
        Banner.SetBannerListener( listener );
        Banner.Show( bannerId, options );
    }
}
