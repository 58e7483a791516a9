/*
 * Counts calls to ShowVideoAd, which Awake subscribes to the static onShowVideoAd action, and on
 * every fifth call reveals the video button and its underlay with animations. It also opens the
 * game-over window through GameController, immediately or after one second. The
 * onShowInterstitialAd action is raised when the counter is back at zero after an earlier call.
 * _GroupLayerButton rearranges four UI objects. It runs from Awake when the stored purchase flag
 * reads "open", and again whenever UnityHelper.onGroupLayerButton fires while this component is
 * enabled.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class HeyZapControl : MonoBehaviour 
{
    private static Action onShowInterstitialAd;
    public static Action onShowVideoAd;
    
    public static Action<bool> onShowBanner;

    public string publisherID = string.Empty;

    public Button video;
    public GameObject videoUnderlay;

    public int videoAdAmount;
    private bool isNeedInterstitial = false;

    public GameObject[] _gameObject;
    
    public static HeyZapControl instance = null;
    
    private void Awake()
    {
        instance = this;
        onShowVideoAd += ShowVideoAd;

        //If bought RemoveAds, buttons will moved and inactive 'Remove Ads Button'
        if (PlayerPrefs.GetString("com.daddy.RemoveAd_6") == "open")
        {
            _GroupLayerButton();
        }
    }

    /// <summary>
    /// Trace from a counter of 0: the first call hides the underlay, skips the interstitial because
    /// isNeedInterstitial is still false, and sets the counter to 1. Calls two to four raise it to
    /// 4. The fifth call makes it 5, shows the button and resets it to 0. The sixth call sees 0
    /// again, hides the underlay and now raises the interstitial.
    /// </summary>
    void ShowVideoAd()
    {
        if (videoAdAmount == 0)
        {
            videoUnderlay.SetActive(false);
        }
        
        if (isNeedInterstitial && videoAdAmount == 0)
        {
            onShowInterstitialAd?.Invoke();
        }

        videoAdAmount += 1;
        isNeedInterstitial = true;
            
        if (videoAdAmount == 5)
        {
            showButtonAppears();
            videoAdAmount = 0;
            // Invoke by method name delays the window by one second so it follows the button
            // animation started just above.
            GameController.instance.Invoke("PlayGameOverWindowAnim", 1f);
        }
        else
        {
            GameController.instance.PlayGameOverWindowAnim();
        }
    }

    /// <summary>
    /// Create some Animation when
    /// button appears
    /// </summary>
    private void showButtonAppears()
    {
        SoundController.instance.PlayButtonAppears();
        
        videoUnderlay.SetActive(true);
        video.gameObject.SetActive(true);
        video.animator.enabled = true;
        // The underlay starts fully transparent and the button fully opaque before the underlay's
        // Animator is enabled.
        videoUnderlay.GetComponent<CanvasGroup>().alpha = 0;
        video.GetComponent<CanvasGroup>().alpha = 1;
        videoUnderlay.GetComponent<Animator>().enabled = true;
        video.interactable = true;
    }

    private void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps a disabled component from
        // receiving the event.
        UnityHelper.onGroupLayerButton += _GroupLayerButton;
    }
    private void OnDisable()
    {
        UnityHelper.onGroupLayerButton -= _GroupLayerButton;
    }

    /// <summary>
    /// Change objects position
    /// </summary>
    public void _GroupLayerButton()
    {
        // _gameObject needs at least four entries: index 1 is hidden, and entries 0, 2 and 3 are
        // placed at x -200, 0 and 200, keeping their y.
        _gameObject[1].SetActive(false);
        _gameObject[0].transform.localPosition = new Vector3(-200f,_gameObject[0].transform.localPosition.y, 0f);
        _gameObject[2].transform.localPosition = new Vector3(0f,_gameObject[2].transform.localPosition.y, 0f);
        _gameObject[3].transform.localPosition = new Vector3(200f, _gameObject[3].transform.localPosition.y, 0f);
    }

    /// <summary>
    /// If you want Off ads
    /// </summary>
    public void AdPay()
    {
        UnityHelper.Unity_Billing("com.daddy.RemoveAd_6");
    }

    //Game Center
    public void GameCenter()
    {
        UnityHelper.Unity_GameCenteCall();
    }
}
