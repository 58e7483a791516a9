/*
 * OnShare sets the static IsShare flag and ignores calls while it is set. It captures a screenshot
 * at end of frame and builds the share text from the localized pattern. Once the file exists, it
 * passes path and text to ShareAndroid. IsShare is cleared later by ShareAndroid or ShareIOS.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;
using UnityEngine;

public class ShareControl : MonoBehaviour
{
    #region __Internal

    [DllImport("__Internal")]
    private static extern bool IsExists(string path);

    #endregion
    
    public string gameName = string.Empty;
    public string iosLink = string.Empty;
    public string androidLink = string.Empty;

    public static bool IsShare { get; set; }

    /// <summary>
    /// Create screenshot and share
    /// </summary>
    public void OnShare()
    {
        if (IsShare)
        {
            return;
        }
        IsShare = true;

        StartCoroutine(Share());
    }
    
    private IEnumerator Share()
    {
        yield return new WaitForEndOfFrame();
        
        // The timestamp has one-second resolution, so two captures within the same second share a
        // name.
        var filename = string.Format("screen-{0}.png", DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss"));
        Application.CaptureScreenshot(filename);
        var path = Path.Combine(Application.persistentDataPath, filename);

        var pattern = gameObject.GetComponent<StringInternationalizerScript>().getString();
        // A pattern "Best [SCORE] in [GAME]" with best score 42 becomes "Best 42 in " followed by
        // gameName.
        var text = pattern.Replace("[SCORE]", ScoreCounter.instance.BestScore.ToString())
            .Replace("[GAME]", gameName).Replace("[URLS]", $"iOS: {iosLink} Android: {androidLink}");
        StartCoroutine(isExistANDROID(path, text));
    }
    
    /// <summary>
    /// Polls the native IsExists and only clears IsShare; no share is started here.
    /// </summary>
    private IEnumerator isExistIOS(string path, string text)
    {

        while (true)
        {
            yield return null;

            if (IsExists(path))
            {
                break;
            }
        }

        IsShare = false;
    }
    
    private IEnumerator isExistANDROID(string path, string text)
    {
        while (true)
        {
            yield return null;

            if (File.Exists(path))
            {
                break;
            }
        }

        // Requires a ShareAndroid component on the same GameObject.
        GetComponent<ShareAndroid>().Share(path, text);
    }
}
