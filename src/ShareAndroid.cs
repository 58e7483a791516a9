/*
 * Waits frame by frame until the screenshot file exists, then starts an Android ACTION_SEND intent
 * with the share text and an image type from Unity's current activity. The image is attached as a
 * file Uri when present. Clearing ShareControl.IsShare afterwards allows the next share.
 */
using System.Collections;
using System.IO;
using UnityEngine;

public class ShareAndroid : MonoBehaviour
{
    public void Share(string path, string text)
    {
        StartCoroutine(ShareCoroutine(path, text));
    }
    
    private IEnumerator ShareCoroutine(string path, string text)
    {
        // No timeout: if the file never appears, polling continues and IsShare stays true.
        while (true)
        {
            yield return null;

            if (File.Exists(path))
            {
                break;
            }
        }

        ShareTextWithImage(path, text);
        ShareControl.IsShare = false;
    }
    
    private void ShareTextWithImage(string path, string text)
    {
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

        intentObject.Call<AndroidJavaObject>("setType", "image/*");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), text);

        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        AndroidJavaClass fileClass = new AndroidJavaClass("java.io.File");
        AndroidJavaObject fileObject = new AndroidJavaObject("java.io.File", path);
        // Uri.fromFile yields a file-scheme Uri for the screenshot path.
        AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("fromFile", fileObject);
        bool fileExists = fileObject.Call<bool>("exists");

        if (fileExists)
        {
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
        }

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

        currentActivity.Call("startActivity", intentObject);
    }
}
