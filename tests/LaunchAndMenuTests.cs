/*
 * End-to-end tests of start-up and the main menu. Each test makes a Session with its own empty
 * settings file. It may seed PlayerPrefs before Launch so the game reads them at start. It then
 * advances time or sends host commands and checks the screen name, the SDK stubs and the menu's
 * state.
 */
using System.Collections.Generic;
using Fyber;
using GooglePlayGames;
using Telbetor;
using TelveVio;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LaunchAndMenuTests
{
    [Fact]
    public void LaunchShowsTheSplashForTwoSecondsThenTheMenuWithEverySdkStarted()
    {
        Session session = new Session();
        // Seeded before Launch so the game starts muted.
        PlayerPrefs.SetInt("SoundOff", 1);
        int promos = 0;
        UnityEngine.Events.UnityAction<TelbetorPromo.OnPromotionResultArgs> count = args => promos++;
        TelbetorPromo.onPromotionResult.AddListener(count);
        // 1.9 seconds stops just short of the two-second splash. The next 0.2 takes the total to
        // 2.1, past it, so the menu must then be up.
        session.Launch(1.9f);
        Assert.Equal("FakeSplash", session.Screen);
        Engine.Run(0.2f);
        TelbetorPromo.onPromotionResult.RemoveListener(count);

        Assert.Equal("MainMenu", session.Screen);
        Assert.Equal(0f, AudioListener.volume);
        Assert.NotNull(FairBid.StartedAppId);
        Assert.True(Interstitial.IsAvailable("YOUR_INTERSTITIAL_PLACEMENT_ID") && Rewarded.IsAvailable("YOUR_REWARDED_PLACEMENT_ID"));
        Assert.True(Social.localUser.authenticated);
        Assert.Equal(100.0, PlayGamesPlatform.Instance.Achievements["Achievement01"]);
        Assert.Equal(1, promos);
    }

    [Fact]
    public void NoCrossPromoOnceNoAdsIsBought()
    {
        Session session = new Session();
        PlayerPrefs.SetInt("NoAdsInAppBought", 1);
        int promos = 0;
        // This counts closed events rather than results: with the no-ads purchase saved, launch
        // must show no promotion that could close.
        UnityEngine.Events.UnityAction closed = () => promos++;
        TelbetorPromo.onPromotionClosed.AddListener(closed);
        session.Launch();
        TelbetorPromo.onPromotionClosed.RemoveListener(closed);
        Assert.Equal(0, promos);
    }

    [Fact]
    public void MainMenuShowsCoinsGdprAndTheShopIconAnimatedFrom200Coins()
    {
        Session session = new Session();
        // With 200 saved coins the shop icon is expected to animate. Saving UnlockAllInAppBought
        // later stops the animation while the coins stay the same.
        PlayerPrefs.SetInt("savedNumberOfCoins", 200);
        session.Launch();
        MainMenuScreen menu = SerializedSingleton<SimpleUISwitcher>.Instance.MenuScreens["MainMenu"].GetComponent<MainMenuScreen>();
        Assert.Equal("200", menu.CoinText.text);
        Assert.True(menu.GDPRbutton.activeSelf);
        Assert.True(menu.ShopIcon.GetComponent<Animator>().enabled);

        bool? accepted = null;
        TelbetorPromo.onGDPRResult.AddListener(args => accepted = args.HasBeenAccepted);
        session.Run("tap gdpr", "tap rate");
        Assert.True(accepted);
        Assert.Contains("market://details?id=YOUR_APP_ID", Application.openedURLs);

        PlayerPrefs.SetInt("UnlockAllInAppBought", 1);
        // Restart reloads the same settings file, so the purchase saved just before is read by the
        // new launch.
        session.Restart();
        Assert.False(SerializedSingleton<SimpleUISwitcher>.Instance.MenuScreens["MainMenu"].GetComponent<MainMenuScreen>().ShopIcon.GetComponent<Animator>().enabled);
    }

    [Fact]
    public void SoundToggleSwapsTheButtonsAndIsKeptAcrossARestart()
    {
        Session session = new Session().Launch();
        session.Run("tap sound");
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal(Color.grey, AudioManager.Instance.SoundButton.color);
        Assert.Same(AudioManager.Instance.SoundOff, AudioManager.Instance.SoundButton1.sprite);

        // The volume is still 0 after Restart, so the mute was saved to the settings file and not
        // only held in memory.
        session.Restart();
        Assert.Equal(0f, AudioListener.volume);
        session.Run("tap sound");
        Assert.Equal(1f, AudioListener.volume);
        Assert.Same(AudioManager.Instance.SoundOn, AudioManager.Instance.SoundButton.sprite);
        Assert.False(AudioManager.Instance.MusicOffLineObj.enabled);
    }

    [Fact]
    public void HelpPagePastHalfwayIsWhiteAndTheOtherGrey()
    {
        Session session = new Session().Launch();
        // Past halfway means above 0.5. At 0.8 the second page is lit, while 0.5 itself still
        // counts as the first page, so the colours swap back.
        session.Run("tap help", "scroll 0.8");
        HelpScreen help = session.Scene.HelpScreen.GetComponent<HelpScreen>();
        Assert.Equal(new List<Color> { Color.gray, Color.white }, new List<Color> { help.HelpPage1.color, help.HelpPage2.color });
        session.Run("scroll 0.5");
        Assert.Equal(new List<Color> { Color.white, Color.gray }, new List<Color> { help.HelpPage1.color, help.HelpPage2.color });
    }

    [Fact]
    public void NotchHandlerKeepsTheElementInPlaceOnThisScreen()
    {
        Session session = new Session().Launch();
        // Pause is tapped twice to open and close it, so the bar is checked on the gameplay screen
        // at the stub's 1080 by 1920 size.
        session.Run("tap play", "tap pause", "tap pause");
        RectTransform bar = (RectTransform)Object.FindObjectOfType<NotchHandler>().transform;
        Assert.Equal(-100f, bar.anchoredPosition.y);
    }
}
