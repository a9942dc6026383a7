using System;
using UnityEngine;

/// <summary>
/// Keeps the coins, opens and closes the shop screen and makes the two in-app purchases.
/// </summary>
public class ShopManager : Singleton<ShopManager>
{
    public GameObject ShopScreen;
    public GameObject YouWon20CoinsObject;
    public Action<int> CoinsUpdated;

    private string[] shareRewardKeys = { "isTelbetorFBShared", "isTelbetorTWITTERShared", "isRensaRixFBShared" };

    /// <summary>
    /// Saved on every change, so the coins survive a restart; every change raises CoinsUpdated.
    /// </summary>
    public int NumberOfCoins
    {
        get
        {
            return PlayerPrefs.GetInt("savedNumberOfCoins");
        }
        set
        {
            PlayerPrefs.SetInt("savedNumberOfCoins", value);
            if (CoinsUpdated != null)
                CoinsUpdated(value);
        }
    }

    /// <summary>
    /// The share rewards already earned are shown in the shop again, with the marker on the one
    /// whose colour is selected (share colours fill the last slots of BallColors).
    /// </summary>
    private void Start()
    {
        int firstShareColor = BallsLogicHandler.Instance.BallColors.Length - SocialManager.Instance.ColorObtainedAfterSharing.Length;
        for (int i = 0; i < shareRewardKeys.Length; i++)
        {
            if (PlayerPrefs.GetInt(shareRewardKeys[i]) == 1)
            {
                SocialManager.Instance.BallInShare[i].SetActive(true);
                SocialManager.Instance.SelectedInShare[i].SetActive(PlayerPrefs.GetInt("selectedColor") == firstShareColor + i);
            }
        }
    }

    public void ModifyCoinsByAmount(int amount)
    {
        NumberOfCoins += amount;
    }

    /// <summary>
    /// AdsManager.CheckAndDestroyAd keeps the banner away while the shop is shown and stops itself
    /// once it is hidden.
    /// </summary>
    public void OpenShopScreen()
    {
        ShopScreen.SetActive(true);
        AdsManager.Instance.InvokeRepeating("CheckAndDestroyAd", 0f, 0.5f);
    }

    public void CloseShopScreen()
    {
        ShopScreen.SetActive(false);
    }

    public bool IsNoAdsInAppPurchased()
    {
        return PlayerPrefs.GetInt("NoAdsInAppBought") == 1;
    }

    public bool IsUnlockAllInAppPurchased()
    {
        return PlayerPrefs.GetInt("UnlockAllInAppBought") == 1;
    }

    public void ResetSelectedInShopScreen()
    {
        foreach (GameObject selected in SocialManager.Instance.SelectedInShare)
        {
            selected.SetActive(false);
        }
    }

    public void BuyNoAds()
    {
        AppStore.Purchase("noads", paid =>
        {
            if (paid)
                AdsManager.Instance.NoAds();
        });
    }

    public void BuyUnlockAll()
    {
        AppStore.Purchase("unlockall", paid =>
        {
            if (paid)
                PlayerPrefs.SetInt("UnlockAllInAppBought", 1);
        });
    }
}
