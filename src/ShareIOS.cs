/*
 * Polls the native IsExists each frame until the screenshot file exists, then calls the native
 * share with an empty message and clears ShareControl.IsShare.
 */
using System.Collections;
using System.Runtime.InteropServices;
using UnityEngine;

public class ShareIOS : MonoBehaviour
{
    #region __Internal

    [DllImport("__Internal")]
    private static extern void _ShareTextWithImage(string path, string message);
    
    [DllImport("__Internal")]
    private static extern bool IsExists(string path);
    
    #endregion
    
    public void Share(string path)
    {
        StartCoroutine(ShareCoroutine(path));
    }

    private IEnumerator ShareCoroutine(string path)
    {
        while (true)
        {
            yield return null;

            if (IsExists(path))
            {
                break;
            }
        }
        _ShareTextWithImage(path, string.Empty);
        ShareControl.IsShare = false;
    }
}
