/*
 * Singleton that drives a game session: it starts or restores play, keeps score and high score,
 * ends the game, and saves and restores state through PlayerPrefs. StartGamePlay loads saved
 * values through RetrieveStateOfGamePlay, then either rebuilds the saved rows and ball position or
 * seeds a new game from _startingScore. Each round ends in AllBallsReachedBottom, which resets
 * fast-forward and calls IncreaseScore, and that spawns and lowers the next row. It also owns the
 * time scale for pause and fast-forward, a once-per-second timer that reveals the fast-forward
 * button, and the clamping of positions inside the four boundary colliders.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;
using System.Text;

public class GameManager : Singleton<GameManager>
{
    public GameObject SlideToLaunchObject;
    public GameObject AlertYouLoseObject;
    /// <summary>
    /// Seeds both the score and the ball count of a new game.
    /// </summary>
    [SerializeField] int _startingScore;
    int currentScore;
    int highScore;
    /// <summary>
    /// Raised by the CurrentScore setter with the new value. Subscribers are notified on every set,
    /// even when the value does not change.
    /// </summary>
    public Action<int> CurrentScoreUpdated;
    public Action<int> HighScoreUpdated;

    public int CurrentScore
    {
        get
        {
            return currentScore;
        }
        set
        {
            currentScore = value;
            if (CurrentScoreUpdated != null)
                CurrentScoreUpdated(value);
        }
    }
    public int HighScore
    {
        get
        {
            return highScore;
        }
        set
        {
            highScore = value;
            if (HighScoreUpdated != null)
                HighScoreUpdated(value);
        }
    }

    public float CurrentXPositionForMonster;
    public int BlockBreakCount;

    public GameObject GamePlayEnvironment;
    public BoxCollider2D GamePlayEnvironment_Top;
    public BoxCollider2D GamePlayEnvironment_Left;
    public BoxCollider2D GamePlayEnvironment_Right;
    public BoxCollider2D GamePlayEnvironment_Bottom;
    /// <summary>
    /// Extra gap used twice: it is added inside each Get*Constraint bound and again when Constrain
    /// pushes a position back in.
    /// </summary>
    float errorMargin = 0.1f;

    public GameObject FastForwardButton;
    public GameObject FastForwardLabel;
    public int FastForwardTimeScale = 2;
    /// <summary>
    /// Multiplies FFShowTime in IncreaseTimerCoroutine. With FFShowTime 10, the button waits about
    /// 10 ticks the first time, 20 after one fast-forward, and so on.
    /// </summary>
    public int FastForwardIncrements = 1;
    public bool FastForwardEnabled;
    public int FFShowTime = 10;

    public GameObject ReplayButton;

    public bool DidReachBottom;
    /// <summary>
    /// Read from PlayerPrefs in StartGamePlay; 1 means a saved session exists and should be
    /// rebuilt.
    /// </summary>
    public int ShouldGamePlayBeRestored;

    public GameObject MonsterHoldingBall;
    public GameObject GamePlayBG;

    /// <summary>
    /// Hit counts at which an obstacle reapplies its band colours when struck, as checked in
    /// Obstacle.Activate.
    /// </summary>
    public int[] scoreSets;
    public GameObject FirstGamePlayHelp;
    public GameObject BallSelection;
    public bool canPlayLevelUpSound;
    public AudioClip GameOverSound;
    public bool rewardedVideoAdOnlyOnce;
    public bool IsDead;
    public Text HighScoreTextInGameOver, CurrentScoreTextInGameOver;

    #region MonoBehaviourMethods

    public void FastForward()
    {
        // Each use raises FastForwardIncrements, which lengthens the wait before the button can
        // appear again. AllBallsReachedBottom and unpausing put it back to 1.
        Time.timeScale = FastForwardTimeScale;
        FastForwardEnabled = true;
        FastForwardButton.SetActive(false);
        FastForwardLabel.SetActive(false);
        FastForwardIncrements++;

    }

    protected override void Awake()
    {
        base.Awake();

        // Fits the orthographic camera to the screen proportions: 11.5 is the size at 16:9
        // portrait, scaled linearly for taller screens. For example, a 2:1 screen gives 2 × 11.5 /
        // 1.7778 ≈ 12.94. Wider screens are clamped up to 11.5, and 100 is the cap.
        float hStar = 1.7777778f;
        float wStar = 11.5f;
        float h = (float)Screen.height / Screen.width;
        float clampedValue = Mathf.Clamp(h * wStar / hStar, wStar, 100f);

        Camera.main.orthographicSize = clampedValue;
    }

    private void Start()
    {
        // Keeps the screen awake and caps the frame rate at 60. Time scale and fast-forward start
        // from their normal values before any screen is shown.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Application.targetFrameRate = 60;
        Time.timeScale = 1;
        FastForwardIncrements = 1;
        SocialManager.Instance.AuthenticateUser();
        SocialManager.Instance.PopulateBallColors();
        AdsManager.Instance.StartHeyzapAd();
        AdsManager.Instance.RequestTelbetorPromo();
        StartCoroutine(FakeSplashScreenCoroutine());

        AudioManager.Instance.InitializeSound();
        // CurrentScore is still at its default of 0 here, since StartGamePlay has not yet read the
        // saved score, so this runs at every start.
        if (CurrentScore == 0)
        {
            SlideToLaunchObject.SetActive(true);
            // Clears the stored rewardedVideoAdOnlyOnce value, as the new-game branch of
            // StartGamePlay also does.
            PlayerPrefs.SetInt("rewardedVideoAdOnlyOnce", 0);
        }
        AdsManager.Instance.LoadAllAds();
    }

    IEnumerator FakeSplashScreenCoroutine()
    {
        SerializedSingleton<SimpleUISwitcher>.Instance.ActivateScreen("FakeSplash");
        // WaitForSeconds counts scaled time, so the two seconds rely on Time.timeScale having been
        // set to 1 in Start.
        yield return new WaitForSeconds(2);
        SerializedSingleton<SimpleUISwitcher>.Instance.ActivateScreen("MainMenu");
    }

    #endregion

    #region MainAPIS
    public void StartGamePlay()
    {
        // Fast-forward and the time scale are reset first, so a restart never inherits a sped-up
        // or frozen clock.
        PlayerPrefs.SetInt("DidShowFastForwardMessage", 0);
        Time.timeScale = 1;
        FastForwardIncrements = 1;
        FastForwardEnabled = false;
        IsDead = false;
        SerializedSingleton<SimpleUISwitcher>.Instance.ActivateScreen("Gameplay");
        AdsManager.Instance.HeyzapAd();
        Telbetor.TelbetorPromo.RemoveSquare();
        Telbetor.TelbetorPromo.FetchSquare();
        AdsManager.Instance.VideoCoinObject.SetActive(false);
        ShopManager.Instance.YouWon20CoinsObject.SetActive(false);

        GamePlayBG.SetActive(true);
        GamePlayEnvironment.SetActive(true);
        FastForwardButton.SetActive(false);
        FastForwardLabel.SetActive(false);
        canPlayLevelUpSound = false;
        AudioManager.Instance.PlayThisAudio(AudioManager.Instance.ButtonClickSound, AudioManager.Instance.AudioEffectSource, 0.3F);

        // Order matters: the saved score, balls and rows are loaded before the restore flag is
        // read and before the ball handler initialises. For a new game, the score and ball count
        // loaded here are then overwritten from _startingScore.
        RetrieveStateOfGamePlay();
        ShouldGamePlayBeRestored = PlayerPrefs.GetInt("ShouldGamePlayBeRestored");

        BallsLogicHandler.Instance.InitializeGameplay();
        BallsLogicHandler.Instance.AllowBallLogic();

        if (ShouldGamePlayBeRestored == 1)
        {
            // A restored game puts the first ball back at its saved position and rebuilds the
            // saved rows instead of spawning a fresh one.
            BallsLogicHandler.Instance.SetupFirstBall(new Vector3(PlayerPrefs.GetFloat("BallPosX"),
                PlayerPrefs.GetFloat("BallPosY"),
                PlayerPrefs.GetFloat("BallPosZ")));
            RowLogicHandler.Instance.SetupRows();
        }
        else
        {
            // A new game stores _startingScore as the saved score right away and places the first
            // ball at y = -7.2, the same base line Misc uses for pickup balls.
            PlayerPrefs.SetInt("savedCurrentScore", _startingScore);
            CurrentScore = _startingScore;
            BallsLogicHandler.Instance.NumberOfAvailableBalls = _startingScore;
            RowLogicHandler.Instance.InstantiateAndLowerRowPrefabs();
            BallsLogicHandler.Instance.UpdateNumberOfAvailableBalls();
            PlayerPrefs.SetInt("rewardedVideoAdOnlyOnce", 0);
            BallsLogicHandler.Instance.SetupFirstBall(Vector3.up * -7.2f);
        }

        // The help overlay shows only when the score is exactly 1.
        FirstGamePlayHelp.SetActive(CurrentScore == 1);

        // The high score is read again after the branch, so it shows the stored best whether or
        // not play was restored.
        HighScore = PlayerPrefs.GetInt("savedHighScore");
    }

    public void GameOver()
    {
        // Clears the restore flag so the next StartGamePlay begins a new game instead of reloading
        // the lost one.
        PlayerPrefs.SetInt("ShouldGamePlayBeRestored", 0);
        SocialManager.Instance.ReportLeaderboardScore(CurrentScore);

        IsDead = true;
        AudioManager.Instance.AudioEffectSource.PlayOneShot(GameOverSound, 1);
        SerializedSingleton<SimpleUISwitcher>.Instance.ActivateScreen("GameOver");
        BallsLogicHandler.Instance.ResetFirstBallYPosition();
    }

    public void IncreaseScore()
    {
        CurrentScore += 1;
        // Because of >=, once the player ties the best, the high score is rewritten and
        // HighScoreUpdated is raised on every point. It is stored under two keys, and only
        // savedHighScore is read back in this class.
        if (CurrentScore >= HighScore)
        {
            HighScore = CurrentScore;
            PlayerPrefs.SetInt("highScore", HighScore);
            PlayerPrefs.SetInt("savedHighScore", HighScore);
        }

        // Each point spawns and lowers the next row, which keeps scoring and row advance in step.
        RowLogicHandler.Instance.InstantiateAndLowerRowPrefabs();
    }

    void OnApplicationQuit()
    {
        PlayerPrefs.SetInt("loadOnce", 0);
        RowLogicHandler.Instance.ResetRowLogicHandler();
    }

    private void Update()
    {

        // Escape, which Unity also reports for the Android back button, only closes the shop when
        // it is open; other screens ignore it.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (ShopManager.Instance.ShopScreen.activeInHierarchy)
            {
                ShopManager.Instance.CloseShopScreen();
            }
        }
    }

    #endregion

    #region CustomMethods
    public void ReloadGamePlay()
    {
        // Both handlers are reset and the restore flag and row count are cleared before
        // StartGamePlay, so it takes the new-game branch.
        BallsLogicHandler.Instance.ResetBallLogicHandler();
        RowLogicHandler.Instance.ResetRowLogicHandler();
        ClearSavedGameState();
        StartGamePlay();
    }

    public void ContinueGamePlayAfterDeath()
    {
        Debug.Log("ContinueGamePlayAfterDeath");
        // Sets each listed audio source back to full volume in one chained assignment.
        AudioManager.Instance.AudioEffectSource.volume = AudioManager.Instance.BallHitAudioEffectSource.volume = AudioManager.Instance.LaserAudioEffectSource.volume = AudioManager.Instance.NumberOfCoinsBallPlusAudioSource.volume = AudioManager.Instance.SpreadBallAudioEffectSource.volume = AudioManager.Instance.CoinIncreaseCounter.volume = 1;
        Telbetor.TelbetorPromo.RemoveSquare();
        FastForwardButton.SetActive(false);
        FastForwardLabel.SetActive(false);
        IsDead = false;
        // GameOver cleared the restore flag, so saving here sets it back to 1. A later
        // StartGamePlay then restores the continued game.
        SaveStateOfGamePlay();
        SerializedSingleton<SimpleUISwitcher>.Instance.ActivateScreen("Gameplay");
    }

    public void OnHideUnity()
    {
        Debug.Log("OnHideUnityCalled");
    }

    public void RetrieveStateOfGamePlay()
    {
        // Missing keys read as 0, so on a first run the score, high score and ball count all start
        // at 0.
        CurrentScore = PlayerPrefs.GetInt("savedCurrentScore");
        HighScore = PlayerPrefs.GetInt("savedHighScore");
        BallsLogicHandler.Instance.NumberOfAvailableBalls = PlayerPrefs.GetInt("savedNumberOfBalls");
        RowLogicHandler.Instance.RetrieveStateOfGamePlayRows();
    }

    public void SaveStateOfGamePlay()
    {
        PlayerPrefs.SetInt("ShouldGamePlayBeRestored", 1);
        PlayerPrefs.SetInt("savedCurrentScore", CurrentScore);
        PlayerPrefs.SetInt("savedHighScore", HighScore);
        PlayerPrefs.SetInt("savedNumberOfBalls", BallsLogicHandler.Instance.NumberOfAvailableBalls);
        // The ball position is saved only when a first ball exists. Otherwise the earlier
        // BallPosX/Y/Z values stay stored and are used on the next restore.
        if (BallsLogicHandler.Instance.FirstBall != null)
        {
            PlayerPrefs.SetFloat("BallPosX", BallsLogicHandler.Instance.FirstBall.transform.position.x);
            PlayerPrefs.SetFloat("BallPosY", BallsLogicHandler.Instance.FirstBall.transform.position.y);
            PlayerPrefs.SetFloat("BallPosZ", BallsLogicHandler.Instance.FirstBall.transform.position.z);
        }
        RowLogicHandler.Instance.SaveStateOfGamePlayRows();
    }

    public void ClearSavedGameState()
    {
        PlayerPrefs.SetInt("ShouldGamePlayBeRestored", 0);
        // Clears only the restore flag and the row count, keeping the saved high score for the
        // next game.
        PlayerPrefs.SetInt("SavedNumberOfRows", 0);
    }

    public IEnumerator IncreaseTimerCoroutine()
    {
        // Ticks once per second of scaled time until DidReachBottom is set, blinking the label
        // between full and 0.4 alpha. With FFShowTime 10 and FastForwardIncrements 1, the button
        // appears on the 11th tick and the count restarts. The caller must clear DidReachBottom
        // first, or the loop ends at once.
        int elapsedTimeSinceBallFired = 0;
        while (!DidReachBottom)
        {
            elapsedTimeSinceBallFired++;
            FastForwardLabel.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, elapsedTimeSinceBallFired % 2 == 1 ? 1 : 0.4f);
            if (elapsedTimeSinceBallFired > FFShowTime * FastForwardIncrements)
            {
                elapsedTimeSinceBallFired = 0;
                FastForwardButton.SetActive(true);
                FastForwardLabel.SetActive(true);
            }
            yield return new WaitForSeconds(1);
        }
        FastForwardButton.SetActive(false);
        FastForwardLabel.SetActive(false);
    }
    #endregion

    #region CS_Utilities
    public static string Log(params object[] data)
    {
        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < data.Length; i++)
        {
            // Each argument is followed by a tab, including the last. Every entry must be
            // non-null, since ToString is called on each.
            builder.Append(data[i].ToString());
            builder.Append("\t");
        }
        string output = builder.ToString();
        Debug.Log(output);
        return output;
    }

    void OnDrawGizmos()
    {
        Gizmos.DrawSphere(GetLeftPoint(), 0.1f);
        Gizmos.DrawSphere(GetRightPoint(), 0.1f);
    }
    Vector3 GetLeftPoint()
    {
        float width = GamePlayEnvironment_Left.size.x;
        // Half the visible world width is orthographicSize × aspect. The point sits a further half
        // wall width beyond the left screen edge, at y = 0, and is used only for gizmo drawing.
        return new Vector3(-((2f * Camera.main.orthographicSize) * Camera.main.aspect) / 2f - width / 2, 0);
    }
    Vector3 GetRightPoint()
    {
        float width = GamePlayEnvironment_Right.size.x;
        return new Vector3(((2f * Camera.main.orthographicSize) * Camera.main.aspect) / 2f + width / 2, 0);
    }

    #endregion

    #region GamePlayChange

    public void AllBallsReachedBottom()
    {
        // Setting DidReachBottom ends IncreaseTimerCoroutine on its next tick. The clock returns
        // to normal speed before the ball handler and the score update run.
        DidReachBottom = true;
        Time.timeScale = 1;
        FastForwardIncrements = 1;
        FastForwardEnabled = false;
        PlayerPrefs.SetInt("DidShowFastForwardMessage", 0);
        FastForwardButton.SetActive(false);
        FastForwardLabel.SetActive(false);
        BallsLogicHandler.Instance.BallsReachedBottom();
        IncreaseScore();
    }

    public void TogglePauseAndPlay()
    {
        AudioManager.Instance.PlayThisAudio(AudioManager.Instance.ButtonClickSound, AudioManager.Instance.AudioEffectSource, 0.3F);
        // Any running speed, including fast-forward, pauses. Resuming always returns to 1, which
        // drops fast-forward.
        if (Time.timeScale > 0)
        {
            SerializedSingleton<SimpleUISwitcher>.Instance.ActivateScreen("Pause");
            Time.timeScale = 0;
        }
        else if (Time.timeScale == 0)
        {
            Time.timeScale = 1;
            FastForwardIncrements = 1;
            FastForwardEnabled = false;
            SerializedSingleton<SimpleUISwitcher>.Instance.ActivateScreen("Gameplay");
            PlayerPrefs.SetInt("DidShowFastForwardMessage", 0);
        }
    }


    public Vector3 Constrain(Vector3 position, CircleCollider2D _col)
    {
        // Fixes at most one axis per call, checked in the order bottom, top, left, right, so a
        // position past both the bottom and the left bound moves only vertically. A corrected
        // position ends up radius plus 0.2 from the wall face, because errorMargin is counted both
        // in the bound and here.
        Vector3 origPos = position;
        if (position.y < GetBotConstraint(_col))
        {
            position = new Vector3(position.x, GetBotConstraint(_col) + errorMargin, position.z);
        }
        else if (position.y > GetTopConstraint(_col))
        {
            position = new Vector3(position.x, GetTopConstraint(_col) - errorMargin, position.z);
        }
        else if (position.x < GetLeftConstraint(_col))
        {
            position = new Vector3(GetLeftConstraint(_col) + errorMargin, position.y, position.z);
        }
        else if (position.x > GetRightConstraint(_col))
        {
            position = new Vector3(GetRightConstraint(_col) - errorMargin, position.y, position.z);
        }

        if (Vector3.Distance(origPos, position) > 0.01f)
        {
            Debug.Log("Constrained: " + origPos + " into: " + position);
        }

        return position;
    }

    float GetBotConstraint(CircleCollider2D _col)
    {
        // Example: with the wall centre at y = -10, size.x 1, offset.x 0 and a ball radius of
        // 0.25, the bound is -10 + 0.5 + 0.25 + 0.1 = -9.15.
        return GamePlayEnvironment_Bottom.transform.position.y + (GamePlayEnvironment_Bottom.size.x / 2) + GamePlayEnvironment_Bottom.offset.x + _col.radius + errorMargin;
    }

    float GetTopConstraint(CircleCollider2D _col)
    {
        return GamePlayEnvironment_Top.transform.position.y - (GamePlayEnvironment_Top.size.x / 2) + GamePlayEnvironment_Top.offset.x - _col.radius - errorMargin;
    }

    float GetLeftConstraint(CircleCollider2D _col)
    {
        return GamePlayEnvironment_Left.transform.position.x + (GamePlayEnvironment_Left.size.x / 2) + GamePlayEnvironment_Left.offset.x + _col.radius + errorMargin;
    }

    float GetRightConstraint(CircleCollider2D _col)
    {
        // Mirror of the left bound: half the wall's size.x, the ball radius and the margin are
        // subtracted from the wall centre x.
        return GamePlayEnvironment_Right.transform.position.x - (GamePlayEnvironment_Right.size.x / 2) + GamePlayEnvironment_Right.offset.x - _col.radius - errorMargin;
    }

    #endregion
}
