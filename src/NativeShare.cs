/*
 * Shares a screenshot with a message that includes the current high score. Share builds the
 * message and starts a coroutine that waits for the end of the frame so it is fully rendered. The
 * coroutine then reads the screen into an RGB texture, writes it as a PNG to the temporary cache
 * and passes the file, subject and text to NativeShare2.
 */
using UnityEngine;
using System.Collections;
using System.IO;
public class NativeShare : MonoBehaviour {

    public string subject;
    public string ShareMessage;
    public string url;


    public void ShareScreenshotWithText()
    {
		
    }

    public void Share()
    {
        Debug.Log("NativeShare.Sharing for Android initiated.");
        ShareMessage = "Playing Ballz. It is awesome. My best score is " + GameManager.Instance.HighScore+ ". Can you beat my score? Get Ballz here: market://details?id=YOUR_APP_ID";
        url = "";
        StartCoroutine(ShareScreenshot());
    }

    public string ScreenshotName = "screenshot.png";

    public IEnumerator ShareScreenshot()
    {
        Debug.Log("Processing screenshot");
        yield return new WaitForEndOfFrame();
        Texture2D ss = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        ss.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);

        ss.Apply();
        string filePath = Path.Combine(Application.temporaryCachePath, "shared img.png");
        File.WriteAllBytes(filePath, ss.EncodeToPNG());
 
        // To avoid memory leaks
        Destroy(ss);

        new NativeShare2().AddFile(filePath, null)
            .SetSubject("Ballz").SetText(ShareMessage).Share();
    }
}
