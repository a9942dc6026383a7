/*
 * Gameplay tests. Rounds are either started by tapping play or seeded through Session.PlaySaved,
 * which saves rows in the game's format before launch. They are then driven by host commands
 * (drag, wait, tap) or by Session.Volley, which frames until the next drag is allowed or the round
 * leaves Gameplay. Results are read from the score texts, the printed board (seven cells a line,
 * "." for an empty one), the game's singletons and the SDK stubs.
 */
using System.Linq;
using Fyber;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class RoundTests
{
    static GameObject ScreenObject(string name)
    {
        return SerializedSingleton<SimpleUISwitcher>.Instance.MenuScreens[name];
    }

    /// <summary>
    /// Only the Gameplay screen carries a GamePlayScreen, so its absence selects the GameOver
    /// texts. The result is score, high score and coins, or only score and high score.
    /// </summary>
    static string[] Texts(string screen)
    {
        GamePlayScreen play = ScreenObject(screen).GetComponent<GamePlayScreen>();
        GameOverScreen over = ScreenObject(screen).GetComponent<GameOverScreen>();
        return play != null ? new[] { play.CurrentScoreText.text, play.HighScoreText.text, play.CoinText.text } : new[] { over.CurrentScoreText.text, over.HighScoreText.text };
    }

    [Fact]
    public void PlayStartsARoundWithOneRowNumberedByTheScoreAndTheBanner()
    {
        Session session = new Session().Launch();
        session.Run("tap play");
        Assert.Equal("Gameplay", session.Screen);
        Assert.Equal(new[] { "1", "0", "0" }, Texts("Gameplay"));
        string[] board = session.Board();
        // The first row may hold only blocks numbered 1, "+", "$" or empty cells, with exactly one
        // "+" and at least one block. Every lower line must be empty.
        Assert.Matches(@"^( +(1|\+|\$|\.))+$", board[0]);
        Assert.Contains(" 1", board[0]);
        Assert.Single(board[0].Split(' '), cell => cell == "+");
        Assert.All(board.Skip(1), line => Assert.Matches(@"^[ .]+$", line));
        Assert.Contains("balls x1", session.Host.Show());
        Assert.True(GameManager.Instance.FirstGamePlayHelp.activeSelf);
        Assert.Equal("YOUR_BANNER_PLACEMENT_ID", Banner.Shown);
    }

    [Fact]
    public void NoBannerOnceNoAdsIsBought()
    {
        Session session = new Session();
        PlayerPrefs.SetInt("NoAdsInAppBought", 1);
        session.Launch().Run("tap play");
        Assert.Null(Banner.Shown);
    }

    [Fact]
    public void VolleyHitsBlocksCollectsPickupsThenLowersTheRowsAndAddsOne()
    {
        Session session = new Session().PlaySaved(3, 2, (0, 3, 0, 3), (0, 0, 0, 3), (1, 3, 1, 0), (2, 3, 2, 0)).Volley();

        Assert.Equal(new[] { "4", "4", "1" }, Texts("Gameplay"));
        Assert.Equal(4, PlayerPrefs.GetInt("savedHighScore"));
        Assert.Contains("balls x3", session.Host.Show());
        string[] board = session.Board();
        Assert.Equal(new[] { "3", ".", ".", "1", ".", ".", "." }, board[1].Split(' ', System.StringSplitOptions.RemoveEmptyEntries));
        Assert.Contains(" 4", board[0]);
        Assert.All(board.Skip(2), line => Assert.Matches(@"^[ .]+$", line));
        Ball first = BallsLogicHandler.Instance.FirstBall;
        // The first ball must be back at the saved height -7.2, at GameManager's
        // CurrentXPositionForMonster.
        Assert.Equal(new Vector3(GameManager.Instance.CurrentXPositionForMonster, -7.2f, 0), first.transform.position);
        Assert.True(BallsLogicHandler.Instance.CanDragAndRelease);
        Assert.Equal("+1", BallsLogicHandler.Instance.CollectedBallTextObject.text);
        session.Run("tap pause", "tap restart");
        Assert.True(BallsLogicHandler.Instance.CollectedBallTextObject == null);
    }

    [Fact]
    public void FastForwardShowsAfterTenSecondsAndLaunchesMergedBalls()
    {
        Session session = new Session().PlaySaved(1, 200);
        // Two hundred balls keep the volley flying past ten seconds. At 9.9 seconds "tap ff" fails
        // (Host.Run returns a message) because the button is not up yet. At 10.1 it works and time
        // runs at double speed.
        session.Run("drag 540 1000 540 600", "wait 9.9");
        Assert.NotNull(session.Host.Run("tap ff"));
        session.Run("wait 0.2", "tap ff", "wait 0.3");
        Assert.Equal(2f, Time.timeScale);
        Transform balls = BallsLogicHandler.Instance.BallsParent.transform;
        Assert.Contains(Enumerable.Range(0, balls.childCount), i => balls.GetChild(i).GetComponent<Ball>().ExtraStrength == 4);

        // "wait 0" replaces the drag, so Volley only frames until the balls in flight come home.
        // Afterwards time is back at 1, and the next launch carries no merged balls.
        session.Volley("wait 0");
        Assert.Equal(new[] { "2", "2", "0" }, Texts("Gameplay"));
        Assert.Equal(1f, Time.timeScale);
        session.Run("drag 540 1000 540 600", "wait 0.5");
        Assert.All(Enumerable.Range(0, balls.childCount), i => Assert.Equal(1, balls.GetChild(i).GetComponent<Ball>().ExtraStrength));
    }

    [Fact]
    public void PauseStopsTimeAndTheButtonsLeadBackHomeOrToANewRound()
    {
        Session session = new Session().Launch();
        session.Run("tap play", "wait 0.5", "drag 540 1000 540 600", "tap pause");
        Assert.Equal("Pause", session.Screen);
        Transform ball = BallsLogicHandler.Instance.BallsParent.transform.GetChild(0);
        Vector3 stopped = ball.position;
        // A second of waiting must not move the paused ball. Tapping pause again returns to
        // Gameplay at full speed.
        session.Run("wait 1");
        Assert.Equal(stopped, ball.position);
        session.Run("tap pause");
        Assert.Equal(("Gameplay", 1f), (session.Screen, Time.timeScale));

        session.Run("wait 8", "drag 540 1000 540 600", "tap pause", "tap restart");
        Assert.Equal(("Gameplay", 1f), (session.Screen, Time.timeScale));
        Assert.Equal("1", Texts("Gameplay")[0]);
        session.Run("tap pause", "tap home");
        Assert.Equal(("MainMenu", 1f), (session.Screen, Time.timeScale));
    }

    [Fact]
    public void RestartWhileBallsGatherLeavesOnlyTheNewRoundsBall()
    {
        // The first ball breaks the block and lands apart from the next, which glides over to it.
        Session session = new Session().PlaySaved(3, 3, (3, 3, 0, 1));
        session.Run("drag 540 1000 500 600");
        // Frames until ReachedBackToDownAfterRelease reaches 2, capped at 1000 frames so the test
        // ends even if the count never gets there.
        for (int frame = 0; frame < 1000 && BallsLogicHandler.Instance.ReachedBackToDownAfterRelease < 2; frame++)
        {
            Engine.Frame();
        }
        session.Run("tap pause", "tap restart");
        Assert.Equal(1, BallsLogicHandler.Instance.BallsParent.transform.childCount);
    }

    [Fact]
    public void GameOverReportsTheScoreAndOffersOneMoreChanceOncePerRound()
    {
        Session session = new Session().PlaySaved(5, 1, (6, 0, 0, 9), (5, 0, 0, 9)).Volley();
        Assert.Equal("GameOver", session.Screen);
        Assert.Equal(new[] { "6", "6" }, Texts("GameOver"));
        Assert.Equal(6, PlayGamesPlatform.Instance.BestScores[SocialManager.leaderboardID]);
        Assert.StartsWith("interstitial", FairBid.LastShown);
        GameOverScreen over = ScreenObject("GameOver").GetComponent<GameOverScreen>();
        Assert.True(over.GetOneMoreChance.activeSelf ^ over.ContinuePlaying.activeSelf);
        Assert.False(over.Icons.activeSelf);

        session.Run("tap chance");
        Assert.Equal("Gameplay", session.Screen);
        Assert.StartsWith("rewarded", FairBid.LastShown);
        session.Volley();
        Assert.Equal("GameOver", session.Screen);
        Assert.True(over.Icons.activeSelf);
        Assert.False(over.GetOneMoreChance.activeSelf || over.ContinuePlaying.activeSelf);

        session.Run("tap replay");
        Assert.Equal(("Gameplay", "1"), (session.Screen, Texts("Gameplay")[0]));
    }

    [Fact]
    public void ContinueOfferEndsInTheIconsAfterFiveSeconds()
    {
        Session session = new Session().PlayToGameOver();
        GameOverScreen over = ScreenObject("GameOver").GetComponent<GameOverScreen>();
        // The offer lasts five seconds: at 4.9 the icons are still hidden, and at 5.1 they replace
        // it.
        session.Run("wait 4.9");
        Assert.False(over.Icons.activeSelf);
        session.Run("wait 0.2");
        Assert.True(over.Icons.activeSelf);
        Assert.False(over.GetOneMoreChance.activeSelf || over.ContinuePlaying.activeSelf);
    }

    [Fact]
    public void RowWithOnlyPickupsReachingTheLastLineGoesWithoutEndingTheRound()
    {
        Session session = new Session().PlaySaved(5, 1, (6, 0, 1, 0), (6, 6, 2, 0)).Volley();
        Assert.Equal("Gameplay", session.Screen);
        Assert.Matches(@"^[ .]+$", session.Board()[7]);
        Assert.Equal(1, RowLogicHandler.Instance.transform.childCount);
    }

    [Fact]
    public void RoundIsResumedAfterHomeAndAfterARestart()
    {
        Session session = new Session().Launch();
        session.Run("tap play", "wait 0.5");
        session.Volley("drag 540 1000 400 600");
        session.Volley("drag 540 1000 650 600");
        string[] board = session.Board();
        string[] texts = Texts("Gameplay");
        int balls = BallsLogicHandler.Instance.NumberOfAvailableBalls;
        Vector3 position = BallsLogicHandler.Instance.FirstBall.transform.position;

        session.Run("tap pause", "tap home", "tap play");
        Assert.Equal(board, session.Board());
        session.Restart().Run("tap play");
        Assert.Equal(board, session.Board());
        Assert.Equal(texts, Texts("Gameplay"));
        Assert.Equal(balls, BallsLogicHandler.Instance.NumberOfAvailableBalls);
        Assert.Equal(position, BallsLogicHandler.Instance.FirstBall.transform.position);
    }

    [Fact]
    public void BlockTakenOutOfPlayLeavesItsRowAndTheCacheEvenWhenTakenTwice()
    {
        Session session = new Session().PlaySaved(1, 1, (0, 3, 0, 5));
        Row row = RowLogicHandler.Instance.transform.GetChild(0).GetComponent<Row>();
        GameObject block = row.Items[3].gameObject;
        // Deactivating the same block twice must neither fail nor leave it behind. After one frame
        // it is destroyed, its slot is empty and the cache holds nothing.
        row.RowItemDeactivated(block);
        row.RowItemDeactivated(block);
        Engine.Frame();
        Assert.True(block == null && row.Items[3] == null);
        Assert.Empty(RowLogicHandler.Instance.cachedBaseRowItems);
    }

    [Fact]
    public void ObstacleColourFollowsItsBandAndDamageStopsAtZeroThenRemovesIt()
    {
        Session session = new Session().PlaySaved(1, 1, (0, 3, 0, 5));
        Obstacle block = (Obstacle)RowLogicHandler.Instance.transform.GetChild(0).GetComponent<Row>().Items[3];
        // Each pair is a hit count and the index it should pick in StartColors and
        // NumberTextColors. The bands are not in order of hits: 13 picks 0 while 5 picks 4.
        foreach ((int hits, int band) in new[] { (5, 4), (6, 3), (12, 3), (13, 0), (31, 1), (50, 2), (71, 5) })
        {
            block.SetValueOfItem(hits);
            Assert.Equal((block.StartColors[band], block.NumberTextColors[band]), (block.ObstacleSprite.color, block.NumberText.color));
        }
        block.SetValueOfItem(2);
        // Five damage on a block with 2 hits stops at 0 rather than -3, and the label keeps "2".
        // Within 0.2 seconds the block is destroyed and leaves the cache.
        block.Activate(5);
        Assert.Equal((0, "2"), (block.HitsLeft, block.NumberText.text));
        session.Run("wait 0.2");
        Assert.True(block == null);
        Assert.Empty(RowLogicHandler.Instance.cachedBaseRowItems);
    }

    [Fact]
    public void ConstrainFixesOnlyTheFirstBoundPassed()
    {
        new Session().Launch().Run("tap play");
        CircleCollider2D ball = BallsLogicHandler.Instance.FirstBall.Collider;
        // Only the first bound passed is corrected. With y in range, x -6.5 becomes -6.1. With y
        // at -9, only y moves, to -7.1, and x keeps -6.5. A point inside comes back unchanged.
        Assert.Equal(new Vector3(-6.1f, -7.2f, 0), GameManager.Instance.Constrain(new Vector3(-6.5f, -7.2f, 0), ball));
        Assert.Equal(new Vector3(-6.5f, -7.1f, 0), GameManager.Instance.Constrain(new Vector3(-6.5f, -9f, 0), ball));
        Assert.Equal(new Vector3(2f, 0, 0), GameManager.Instance.Constrain(new Vector3(2f, 0, 0), ball));
    }

    [Fact]
    public void PoolGrowsWhenEmptyAndTakesBallsBackReadyToFly()
    {
        new Session().Launch();
        SimpleObjectPool pool = SimpleObjectPool.Instance;
        // Twenty-one retrievals must all give distinct balls, so the pool has to grow when it runs
        // out. Nine objects are then expected under the pool's transform.
        Ball[] balls = Enumerable.Range(0, 21).Select(i => pool.RetrieveItem()).ToArray();
        Assert.Equal(21, balls.Distinct().Count());
        Assert.Equal(9, pool.transform.childCount);
        balls[0].Rigid.simulated = balls[0].Collider.enabled = false;
        // Physics and collider are switched off first so that PutItemBack can be seen switching
        // them back on while it deactivates and reparents the ball.
        pool.PutItemBack(balls[0]);
        Assert.True(balls[0].Rigid.simulated && balls[0].Collider.enabled && !balls[0].gameObject.activeSelf);
        Assert.Same(pool.transform, balls[0].transform.parent);
    }
}
