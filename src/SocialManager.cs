/*
 * Singleton for Google Play Games sign-in, achievements and leaderboard scores, plus social follow
 * rewards and gameplay screenshots. Awake makes Play Games the active Social platform, so the
 * later Social calls go through it. The follow buttons open a native app link, wait one second,
 * and open the web page unless OnApplicationPause noticed the game leaving. Separately, an Invoke
 * one second later grants the matching reward ball color. Reward colors take the last entries of
 * BallsLogicHandler.BallColors, which PopulateBallColors fills from ColorObtainedAfterSharing.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;
using GooglePlayGames;
using System.Collections.Generic;

public class SocialManager : Singleton<SocialManager>
{
	private string textToShare;
	private int highScore;
    public  static string leaderboardID = "YOUR_LEADERBOARD_ID";
    public  static string iOSleaderboardID = "YOUR_IOS_LEADERBOARD_ID";

    public GameObject RensaRixFacebookObject;
    public GameObject TelbetorTwitterObject;
    public GameObject TelbetorFacebookObject;
	public Color[] ColorObtainedAfterSharing;
    public GameObject[] SelectedInShare;
	public GameObject[] BallInShare;
    /// <summary>
    /// Set by OnApplicationPause and cleared by the page-opening coroutines. Those coroutines read
    /// it one second after opening the native link.
    /// </summary>
    private bool leftApp;
    private byte[] screenshot;
	/// <summary>
	/// Holds the latest screenshot. Takescreenshot destroys the previous texture before replacing
	/// it, so only one texture is kept.
	/// </summary>
	public Texture2D tempTexture;

    protected override void Awake()
    {
        base.Awake();
        // Builds a default client configuration. Activate then routes Social.localUser,
        // ReportScore and ReportProgress through Play Games.
        PlayGamesPlatform.InitializeInstance(new PlayGamesClientConfiguration.Builder().Build());
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();
    }

    public void AuthenticateUser()
    {
        // Authentication is asynchronous. ProcessAuthentication receives the result and loads
        // achievements only on success.
        Social.localUser.Authenticate(ProcessAuthentication);
    }

    void ProcessAuthentication(bool success)
    {
        if (success)
        {
            Debug.Log("Authenticated, checking achievements");

            // Request loaded achievements, and register a callback for processing them
            Social.LoadAchievements(ProcessLoadedAchievements);
        }
        else
            Debug.Log("Failed to authenticate");
    }

    void ProcessLoadedAchievements(IAchievement[] achievements)
    {
        if (achievements.Length == 0)
            Debug.Log("Error: no achievements found");
        else
            Debug.Log("Got " + achievements.Length + " achievements");
		
        // Reports 100 percent progress for "Achievement01" after every successful sign-in, whether
        // or not any achievements were loaded.
        Social.ReportProgress("Achievement01", 100.0, result =>
            {
                if (result)
                    Debug.Log("Successfully reported achievement progress");
                else
                    Debug.Log("Failed to report achievement");
            });
    }
	public void LeaderBoard()
	{
        PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderboardID);
	}

    private void OnPlayerConnected()
    {
        Debug.Log("Player Connected");
    }

    private void OnPlayerDisconnected()
    {
        Debug.Log("Player Disconnected");
    }

    /// <summary>
    /// A score is sent only while a user is signed in. Otherwise the call only logs, and the score
    /// is not kept for later.
    /// </summary>
    public void ReportLeaderboardScore(long currentScore)
    {
        if (Social.localUser.authenticated)
        {
            Social.ReportScore(currentScore, leaderboardID, (bool success) =>
            {
                Debug.Log((success) ? "Reported score successfully" : "Failed to report score");
            });
        }
        else
        {
            Debug.Log("==iOS GC can't report score, not authenticated\n");
        }
    }

    IEnumerator SaveAndShare()
    {
        yield return  null;
    }

	public void TwitterShare()
	{
		highScore = PlayerPrefs.GetInt("savedHighScore");
		textToShare = "Playing Ballz. It is awesome. My best score is " + highScore + ". Can you beat my score?";
	}
     
    public void EnableThis(GameObject obj)
    {
        obj.SetActive(true);
    }

    public void DisableThis(GameObject obj)
    {
        obj.SetActive(false);
    }

    /// <summary>
    /// The reward is scheduled by method name and fires after one second whether or not a page
    /// opens, so renaming DoThisForTelbetorFacebook breaks the Invoke without a compile error. The
    /// button stays hidden until OnApplicationPause shows it again.
    /// </summary>
    public void TelbetorFacebook()
    {
        Invoke("DoThisForTelbetorFacebook", 1f);
        DisableThis(TelbetorFacebookObject);
        OpenTelbetorFacebookPage();
    }

    IEnumerator OpenFacebookPage()
    {
        leftApp = false;
        //Native application FB URL
        Application.OpenURL("fb://page/100000000000000");
        // If the native app opens, the game pauses and OnApplicationPause sets leftApp before this
        // wait ends. If leftApp is still false, the web page is opened instead.
        yield return new WaitForSeconds(1f);
        if (leftApp)
        {
            //I got here because the application openned and as a result, I'm going back to the game. So do nothing. 
            leftApp = false;
        }
        else
        {
            //I know the app is not installed, open web URL. 
            Application.OpenURL("https://www.facebook.com/examplestudio/");
        }
    }

    /// <summary>
    /// It takes no pause flag, so pausing and resuming are treated the same: both mark leftApp and
    /// show the Facebook button again.
    /// </summary>
    void OnApplicationPause()
    {
        leftApp = true;
        EnableThis(TelbetorFacebookObject);
    }
    public void OpenTelbetorFacebookPage()
    {
        StartCoroutine(OpenFacebookPage());
    }
    /// <summary>
    /// Grants the first share reward. It stores the shared flag, selects share color 0, and shows
    /// ball and marker 0. The Twitter and RensaRix versions do the same with indices 1 and 2.
    /// </summary>
    public void DoThisForTelbetorFacebook()
    {
		Singleton<ShopManager>.Instance.ResetSelectedInShopScreen();
        PlayerPrefs.SetInt("isTelbetorFBShared", 1);
        SetSelectedColorAfterShare(0);
        BallInShare[0].SetActive(true);
        SelectedInShare[0].SetActive(true);
	}
    /// <summary>
    /// Unlike TelbetorFacebook, this does not hide its button object.
    /// </summary>
    public void TelbetorTwitter()
    {
        Invoke("DoThisForTelbetorTwitter", 1f);
        StartCoroutine(OpenTwitterPage());
    }

    IEnumerator OpenTwitterPage()
    {
        leftApp = false;
        //Native application Twitter
        Application.OpenURL("twitter://user?user_id=1000000000");
        yield return new WaitForSeconds(1f);
        if (leftApp)
        {
            //I got here because the application openned and as a result, I'm going back to the game. So do nothing. 
            leftApp = false;
        }
        else
        {
            //I know the app is not installed, open web URL. 
            Application.OpenURL("https://twitter.com/examplestudio");
        }
    }
    public void DoThisForTelbetorTwitter()
    {
        Singleton<ShopManager>.Instance.ResetSelectedInShopScreen();
		PlayerPrefs.SetInt("isTelbetorTWITTERShared", 1);
        SetSelectedColorAfterShare(1);
		BallInShare[1].SetActive(true);
        SelectedInShare[1].SetActive(true);
	}
    public void DoThisForRensaRixFacebook()
    {
        Singleton<ShopManager>.Instance.ResetSelectedInShopScreen();
        PlayerPrefs.SetInt("isRensaRixFBShared", 1);
        SetSelectedColorAfterShare(2);
        BallInShare[2].SetActive(true);
        SelectedInShare[2].SetActive(true);
    }
    

    public void FacebookShare()
    {
        highScore = PlayerPrefs.GetInt("savedHighScore");
        textToShare = "Playing Ballz It is awesome. My best score is " + highScore + ". Can you beat my score?";
    }

    public void ScreenshotWithDelay()
    {
        Debug.Log("screenshot");
        StartCoroutine(Takescreenshot());
    }
    /// <summary>
    /// Waits for the end of the frame so ReadPixels copies a fully drawn frame. Nothing is captured
    /// while the player is dead, and RowLogicHandler's takeScreenshot is cleared only after a
    /// capture.
    /// </summary>
    IEnumerator Takescreenshot()
    {
        yield return new WaitForEndOfFrame();
        if (!Singleton<GameManager>.Instance.IsDead)
        {
            int width = Screen.width;
            int height = Screen.height;
            Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
            // Read screen contents into the texture
            tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
            tex.Apply();
            if (tempTexture != null)
            {
                Destroy(tempTexture);
            }
            tempTexture = tex;
            Singleton<RowLogicHandler>.Instance.takeScreenshot = false;
        }
    }

    IEnumerator ShareScreenshotOnFB()
    {
        yield return null;
        WWWForm wwwForm = new WWWForm();
        screenshot = tempTexture.EncodeToPNG();
        wwwForm.AddBinaryData("image", screenshot, "Screenshot.png");
        wwwForm.AddField("message", textToShare);
    }
    /// <summary>
    /// Share colors sit at the end of BallColors, so the index is shifted by the difference in
    /// lengths. With 10 ball colors and 3 share colors, num 1 stores 10 - 3 + 1 = 8.
    /// </summary>
    public void SetSelectedColorAfterShare(int num)
    {
		Singleton<ShopManager>.Instance.ResetSelectedInShopScreen();
        PlayerPrefs.SetInt("selectedColor", (Singleton<BallsLogicHandler>.Instance.BallColors.Length - ColorObtainedAfterSharing.Length) + num);
    }
    /// <summary>
    /// Copies the share colors into the end of BallColors, from the back. With 10 and 3, indices 9,
    /// 8 and 7 receive share colors 2, 1 and 0. BallColors must be at least as long as
    /// ColorObtainedAfterSharing, or the index goes negative.
    /// </summary>
    public void PopulateBallColors()
    {
        for (int i = 0; i < ColorObtainedAfterSharing.Length; i++)
        {
            Singleton<BallsLogicHandler>.Instance.BallColors[(Singleton<BallsLogicHandler>.Instance.BallColors.Length - 1) - i] = ColorObtainedAfterSharing[(ColorObtainedAfterSharing.Length - 1) - i];
        }
    }
}
