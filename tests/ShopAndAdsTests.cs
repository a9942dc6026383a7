/*
 * Drives a scripted Session through taps, key presses and waits, then checks the state held by the
 * shop, ad and UI singletons. Coins are checked for surviving a Restart and for reaching the coin
 * text on each screen. Banner visibility is checked against opening and closing the shop, and
 * purchases against whether AppStore.AnswersPaid makes the store report payment. The last test
 * covers the coin video offered at game over.
 */
using Fyber;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopAndAdsTests
{
    /// <summary>
    /// Finds a menu screen by its key in the UI switcher's MenuScreens and returns that screen's
    /// component of type T.
    /// </summary>
    static T Screen<T>(string name)
    {
        return SerializedSingleton<SimpleUISwitcher>.Instance.MenuScreens[name].GetComponent<T>();
    }

    [Fact]
    public void CoinsAreKeptAcrossARestartAndEveryCoinTextFollowsThem()
    {
        Session session = new Session().Launch();
        session.Run("tap shop", "tap video");
        // The session starts with no coins, so one rewarded video from the shop makes the shop's
        // coin text read 20.
        Assert.Equal("20", ShopManager.Instance.ShopScreen.GetComponent<ShopScreen>().CoinText.text);
        Assert.StartsWith("rewarded", FairBid.LastShown);

        // Restart keeps saved data, so the main menu must still show the 20 coins earned before
        // it.
        session.Restart();
        Assert.Equal("20", Screen<MainMenuScreen>("MainMenu").CoinText.text);
        session.Run("tap play");
        // One extra coin during play must reach the gameplay screen's own text: 20 + 1 = 21.
        ShopManager.Instance.ModifyCoinsByAmount(1);
        Assert.Equal("21", Screen<GamePlayScreen>("Gameplay").CoinText.text);
    }

    [Fact]
    public void OpeningTheShopRemovesTheBannerAndEscapeClosesIt()
    {
        Session session = new Session().Launch();
        session.Run("tap play", "tap pause", "tap home");
        Assert.NotNull(Banner.Shown);
        // The short wait gives the banner time to be removed before the check.
        session.Run("tap shop", "wait 0.1");
        Assert.Null(Banner.Shown);
        session.Run("key escape");
        Assert.False(ShopManager.Instance.ShopScreen.activeSelf);
        session.Run("tap shop", "tap closeshop");
        Assert.False(ShopManager.Instance.ShopScreen.activeSelf);
    }

    [Fact]
    public void UnpaidPurchasesChangeNothingAndPaidOnesRemoveAdsAndUnlockAll()
    {
        Session session = new Session().Launch();
        session.Run("tap play", "tap pause", "tap noads");
        PauseScreen pause = Screen<PauseScreen>("Pause");
        Assert.NotNull(Banner.Shown);
        // The first tap happens while the store reports no payment, so the banner and the button
        // sprite must stay as they were.
        Assert.NotSame(pause.NoAdsSpriteDisabled, pause.BuyNoAdsButton.GetComponent<Image>().sprite);

        AppStore.AnswersPaid = true;
        session.Run("tap noads");
        Assert.Null(Banner.Shown);
        Assert.Same(pause.NoAdsSpriteDisabled, pause.BuyNoAdsButton.GetComponent<Image>().sprite);
        session.Run("tap home");
        // The disabled sprite must also reach the main menu's button, not only the pause screen's.
        Assert.Same(pause.NoAdsSpriteDisabled, Screen<MainMenuScreen>("MainMenu").BuyNoAdsButton.GetComponent<Image>().sprite);
        Assert.True(ShopManager.Instance.IsNoAdsInAppPurchased());

        AppStore.AnswersPaid = false;
        session.Run("tap shop", "tap unlockall");
        Assert.False(ShopManager.Instance.IsUnlockAllInAppPurchased());
        AppStore.AnswersPaid = true;
        session.Run("tap unlockall");
        Assert.True(ShopManager.Instance.IsUnlockAllInAppPurchased());
    }

    [Fact]
    public void CoinsForAVideoAtGameOverAlsoSayYouWon20Coins()
    {
        Session session = new Session().PlayToGameOver();
        session.Run("tap gameovervideo");
        // From a start of zero coins, one video at game over gives exactly 20.
        Assert.Equal(20, ShopManager.Instance.NumberOfCoins);
        Assert.True(ShopManager.Instance.YouWon20CoinsObject.activeSelf);
        Assert.False(AdsManager.Instance.VideoCoinObject.activeSelf);
    }
}
