/*
 * Tests sharing, follow rewards and the leaderboard through Session, checking what the fakes
 * record in NativeShare2.LastShared, Application.openedURLs, PlayerPrefs and
 * PlayGamesPlatform.Instance. A follow tap opens the app link first. Once a wait has passed, it
 * also opens the web link, unless the engine paused in between. Each follow reward selects a ball
 * color whose index is stored under selectedColor.
 */
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class SocialTests
{
    [Fact]
    public void ShareHandsAPngOfTheScreenAndTheBestScoreToTheShareSheet()
    {
        Session session = new Session();
        // The high score is saved before Launch so the game reads 9 as its best.
        PlayerPrefs.SetInt("savedHighScore", 9);
        session.Launch().Run("tap play", "tap pause", "tap home", "tap share");
        Assert.Contains("My best score is 9.", NativeShare2.LastShared.Text);
        byte[] png = File.ReadAllBytes(NativeShare2.LastShared.FilePath);
        // The first four bytes must be the PNG signature, which shows the shared file is a PNG
        // image.
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, png.Take(4));
        Assert.Equal(Application.temporaryCachePath, Path.GetDirectoryName(NativeShare2.LastShared.FilePath));
    }

    [Fact]
    public void FollowRewardsOpenTheAppThenTheWebAndSelectTheShareBall()
    {
        Session session = new Session().Launch();
        // An earlier trip out of the game, such as an ad, does not count as the app taking over.
        Engine.Pause(true);
        Engine.Pause(false);
        session.Run("tap facebook");
        Assert.Equal(new[] { "fb://page/100000000000000" }, Application.openedURLs);
        Assert.False(SocialManager.Instance.TelbetorFacebookObject.activeSelf);
        // Each 1.1 second wait lets the app link's time pass, so the web link of that tap opens
        // afterwards.
        session.Run("wait 1.1", "tap twitter", "wait 1.1");
        // Skip(1) drops the first app link, which is already checked, leaving the first web link
        // and then both links of the second tap, in order.
        Assert.Equal(new[] { "https://www.facebook.com/examplestudio/", "twitter://user?user_id=1000000000", "https://twitter.com/examplestudio" }, Application.openedURLs.Skip(1));
        Assert.Equal(8, PlayerPrefs.GetInt("selectedColor"));
        SocialManager social = SocialManager.Instance;
        // These are the share-ball objects followed by their selection markers.
        Assert.Equal(new[] { true, true, false, false, true, false }, social.BallInShare.Concat(social.SelectedInShare).Select(o => o.activeSelf));

        // The same flags after Restart show that the unlocks and the selection are saved.
        session.Restart().Run("tap play");
        social = SocialManager.Instance;
        Assert.Equal(new[] { true, true, false, false, true, false }, social.BallInShare.Concat(social.SelectedInShare).Select(o => o.activeSelf));
        // The first ball is tinted with the color the second follow reward gave.
        Assert.Equal(social.ColorObtainedAfterSharing[1], BallsLogicHandler.Instance.FirstBall.GetComponent<SpriteRenderer>().color);
    }

    [Fact]
    public void AppTakingOverSkipsTheWebPage()
    {
        Session session = new Session().Launch();
        session.Run("tap facebook");
        // A pause after the tap counts as the app taking over, so no web link opens after the
        // wait.
        Engine.Pause(true);
        session.Run("wait 1.1", "tap rensarix");
        Assert.Equal(new[] { "fb://page/100000000000000" }, Application.openedURLs);
        Assert.True(SocialManager.Instance.TelbetorFacebookObject.activeSelf);
        Assert.Equal(9, PlayerPrefs.GetInt("selectedColor"));
        // The newer selection moves the marker to index 2 and clears it at index 0.
        Assert.True(SocialManager.Instance.SelectedInShare[2].activeSelf && !SocialManager.Instance.SelectedInShare[0].activeSelf);
    }

    [Fact]
    public void LeaderboardShowsTheBestScoreReported()
    {
        Session session = new Session().PlayToGameOver();
        session.Run("wait 5.1", "tap leaderboard");
        Assert.Equal(SocialManager.leaderboardID, PlayGamesPlatform.Instance.ShownLeaderboard);
        // Playing to game over must have reported 6 as the best score under this leaderboard ID.
        Assert.Equal(6, PlayGamesPlatform.Instance.BestScores[SocialManager.leaderboardID]);
    }
}
