/*
 * Runs the game's screen flow from one scene-wide controller. It switches among the main menu,
 * game window, pause, info, guide, exit and game-over panels, and it starts and tears down runs
 * through SceneManager. It also handles the revive offer after a death. A death goes from GameOver
 * to Pause1, which freezes time and opens the revive panel through ToggleReviveView and
 * CheckCOINS. A coin or video revive ends in Pause11, which calls Resurrection and starts the
 * Update countdown that restores Time.timeScale. PlayerPrefs keys (ResurrectionSwitch, DieCount,
 * COINS, GuideSwitch) persist the state that gates revives, pop-up ads and the rating guide.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Awake adds OpenGameOverWindow to this static delegate, so any script that invokes it opens
    /// the game-over window on the controller whose Awake ran.
    /// </summary>
    public static Action OnOpenGameOverWindow;

    /// <summary>
    /// Set in Awake to the latest controller; other scripts reach the controller through this
    /// field.
    /// </summary>
    public static GameController instance = null;

    public GameObject mainMenu;
    public GameObject gameWindow;
    public GameObject gameOverWindow;
    public GameObject info;

    //---提示好评
    public string androidLink = string.Empty;
    public string iosLink     = string.Empty;
    public string facebookLink= string.Empty;
    public string selvivelLink  = string.Empty;

    //---金币复活---
    public Image CoinResurrectionWind;
    /// <summary>
    /// CheckCOINS shows or hides these two revive images and swaps their material to NoColor to
    /// mark a revive as unavailable. SeeVidoImg is the watch-a-video-for-coins offer.
    /// </summary>
    public Image VdioAdResurrectionWind;
    public Image SeeVidoImg;
    public Material NoColor;


    //--- 國家化 ---
    public List<GameObject> internationalizable = new List<GameObject>();


    public GameObject player;
    public GameObject pauseView;
    public GameObject pauseButton;
    public GameObject score;

    //=== no ads 按钮 ===
    public GameObject menuNoAds;

    /// <summary>
    /// ExcludeNoAds pairs these two lists by index: entry i of gameOverWithAds (i ≥ 1) takes the
    /// anchored position of entry i-1 of gameOverWithoutAds. The second list therefore needs at
    /// least Count-1 entries.
    /// </summary>
    public List<RectTransform> gameOverWithAds    = new List<RectTransform>();
    public List<RectTransform> gameOverWithoutAds = new List<RectTransform>();

    /// <summary>
    /// Stored by OpenInfo so that CloseInfo can bring back the panel it hid.
    /// </summary>
    GameObject infoOpposite;

    /// <summary>
    /// Holds the last start button pressed. StartGame disables it to block a second start and
    /// re-enables the one before it. ContinueBackToMainMenu enables it again.
    /// </summary>
    [HideInInspector]
    public Button someButton;

    public Canvas rootCanvas;

    public Animator pbGameOver;
    public Animator obGameOver;

    public CanvasGroup startGameImage, tapToStart;

    /// <summary>
    /// Captured once in Awake. These positions put the player and camera back at the start of a
    /// run.
    /// </summary>
    Vector3 defaultPlayerPosition;
    Vector3 defaultCameraPosition;

    /// <summary>
    /// Backing field for IsPlaying. Write it through the property so CameraFollower stays in step.
    /// </summary>
    bool isPlaying;




    //---复活部分---
    /// <summary>
    /// 减速时间
    /// </summary>
    private float LastTime = 4f;
    /// <summary>
    /// 记录
    /// </summary>
    private float countdownTime = 1f;

    /// <summary>
    /// Resurrection places this object 2.5 units left of CameraGame at y -4.4 and shows it.
    /// StartGame and BackToMainMenu hide it again.
    /// </summary>
    public GameObject Game;

    public Camera CameraGame;

    /// <summary>
    /// Revive panel: ToggleReviveView opens it on a death and closes it after a revive. StartGame
    /// and BackToMainMenu hide it if it is still up.
    /// </summary>
    public GameObject DesStting;

    /// <summary>
    /// Shows the countdown digits that Update writes after a revive.
    /// </summary>
    public Text Timing;

    /// <summary>
    /// 判断点击游戏广告按钮是否返回首页统计次数
    /// </summary>
    public static int count = 0;

    /// <summary>
    /// 判断是否结束新手教程
    /// </summary>
    public static int isEndTutorial = 0;

    /// <summary>
    /// 减速开关
    /// </summary>
    private bool TimeSwitch = false;

    private int _gold;

    /// <summary>
    /// _resurrectionSwitch gates ResurrectionGoldCOINS, and _videoAdResurrectionSwitch gates the
    /// Tag 0 video in VideoResurrection. CheckCOINS sets both on each death.
    /// </summary>
    private bool _resurrectionSwitch = true;
    private bool _videoAdResurrectionSwitch = true;

    public Texture2D iconShare;

    /// <summary>
    /// Overlay shown by BackToMainMenu and hidden when a game or the tutorial starts.
    /// </summary>
    public GameObject _shade;

    /// <summary>
    /// While the controller is enabled, a finished revive video (onVdioAdDone) revives through
    /// Pause11, and onVdioAdDone1 grants coins through SeeVideoGold. OnDisable removes the same
    /// handlers.
    /// </summary>
    void OnEnable()   { 
        UnityHelper.onVdioAdDone += Pause11;
        UnityHelper.onVdioAdDone1 += SeeVideoGold;
    }
    void OnDisable() { 
		UnityHelper.onVdioAdDone -= Pause11;
        UnityHelper.onVdioAdDone1 -= SeeVideoGold;
    }

    /// <summary>
    /// Awake reads the start positions here, so player and the main camera must be assigned and in
    /// place before this runs.
    /// </summary>
    void Awake()
    {
        instance = this;

        //---複活---
        defaultPlayerPosition = player.transform.position;
        defaultCameraPosition = Camera.main.transform.position;

        OnOpenGameOverWindow += OpenGameOverWindow;
        //---End---
    }

    #region RateApp
    /// <summary>
    /// 用戶進行評分。
    /// </summary>
    public void RateApp()
    {
        // RateApp opens androidLink on every platform.
        Application.OpenURL(androidLink);
    }
    #endregion

    /// <summary>
    /// 開啟淘寶網。
    /// </summary>
    public void OpenSite()
    {
        Application.OpenURL(selvivelLink);
    }

    /// <summary>
    /// 開啟FaceBook。
    /// </summary>
    public void OpenFacebook()
    {
        Application.OpenURL(facebookLink);
    }


    /// <summary>
    /// Hides the no-ads menu button and the first game-over ad button, then moves the rest into the
    /// no-ads layout. Example: with three entries in gameOverWithAds, entries 1 and 2 take the
    /// positions of gameOverWithoutAds entries 0 and 1.
    /// </summary>
    public void ExcludeNoAds()
    {
        menuNoAds.SetActive(false);
        gameOverWithAds[0].gameObject.SetActive(false);

        for(int i = 1; i < gameOverWithAds.Count; i++)
        {
            gameOverWithAds[i].anchoredPosition = gameOverWithoutAds[i-1].anchoredPosition;
        }
    }

    /// <summary>
    /// The setter also starts or stops CameraFollower, so CameraFollower.instance must exist before
    /// any write.
    /// </summary>
    public bool IsPlaying
    {
        get { return isPlaying; }
        set
        {
            isPlaying = value;
            CameraFollower.instance.IsStart = value;
        }
    }

    public bool GamePaused
    {
        // True when timeScale is 0 or below. Both the Pause1 revive freeze and PauseShowWindows
        // count as paused here.
        get { return !(Time.timeScale > 0); }
    }

    public bool CanSpawn
    {
        get { return IsPlaying; }
    }

    public void PauseShowWindows()
    {
        Time.timeScale = 0f;
        // The argument is true because timeScale was set to 0 on the line before.
        StartCoroutine(TogglePauseView(Time.timeScale == 0f));
     }

    /// <summary>
    /// Closes the pause view and starts the Update countdown. Time.timeScale is left alone here;
    /// Update sets it back to 1 when the countdown ends.
    /// </summary>
    public void Pause()
    {
        StartCoroutine(TogglePauseView(false));

        TimeSwitch   = true;
    }

    /// <summary>
    /// The hide path waits in real time, because timeScale may be 0 and a scaled wait would not
    /// finish while it is.
    /// </summary>
    IEnumerator TogglePauseView(bool show)
    {
        if (show)
        {
            pauseView.SetActive(true);
            yield return null;
        }
        else
        {
            pauseView.GetComponent<AnimationRevertScript>().Disappear();
            yield return new WaitForSecondsRealtime(0.15f);
            pauseView.SetActive(false);
        }
    }

    /// <summary>
    /// Outside the tutorial, a death saves the score and enters the revive flow. Inside the
    /// tutorial, the tutorial resets and play goes on at once with gravity reset.
    /// </summary>
    public void GameOver() {
        if ( !TutorialController.instance.tutorialStarted )
        {
            ScoreCounter.instance.SaveScore();

            Pause1();
        }
        else {
            TutorialController.instance.DeadReset();
            SetActiveObj(player, true);
            IsPlaying = true;
            GravityChanger.instance.ResetGravity();
        }
    }

    /// <summary>
    /// Invoked through OnOpenGameOverWindow. It resets gravity and the player position before the
    /// window is used, then calls the video-ad hook.
    /// </summary>
    void OpenGameOverWindow()
    {
        SetActiveObj(pauseButton, false);
        SetActiveObj(score, false);
        SetActiveObj(gameOverWindow, true);

        GravityChanger.instance.ResetGravity();

        player.transform.position = defaultPlayerPosition;
        HeyZapControl.onShowVideoAd();
    }

    public void PlayGameOverWindowAnim()
    {
        // These animators are enabled here and disabled again in StartGame, so the button
        // animations run only while the game-over window is in use.
        pbGameOver.enabled = true;
        pbGameOver.Play("PlayButtonFadeIn");

        obGameOver.enabled = true;
        obGameOver.Play("RoundButtonsAppearing");
    }

    /// <summary>
    /// Entry point for the start buttons. Before the tutorial has ended, it hides the menu and
    /// calls Play. After it has ended, it swaps the disabled start button. If time is frozen (a
    /// paused or dead run), it first tears that run down: it stops the scene coroutine, hides and
    /// resets the player, destroys the scene, resets the score and unfreezes time. ContinueStarting
    /// then loads a new scene, and a banner ad is requested.
    /// </summary>
    public void StartGame(Button _button)
    {
        Debug.Log("-----------------------------"+ _button.ToString());

        // Hides the revive leftovers in case this start follows a death.
        if (Game.activeSelf)
        {
            Game.SetActive(false);
        }

        if (DesStting.activeSelf)
        {
            DesStting.SetActive(false);
        }

        _shade.SetActive(false);
        Debug.Log("---------------------關閉遮罩");

        TutorialController.instance.CheckTutorial();
        ScoreCounter.instance.coinsLabel.text = ScoreCounter.instance.Coins + "";

        if (TutorialController.instance.tutorialEnded )
        {
            Debug.Log("---------------------:"+ TutorialController.instance.tutorialEnded);
            if (someButton != null)
            {
                someButton.enabled = true;
            }
            someButton = _button;
            _button.enabled = false;


            mainMenu.GetComponent<MainMenuScript>().StopUnlockButtonSound();
            mainMenu.GetComponent<AnimationRevertScript>().Disappear();

            if (GamePaused)
            {
                SceneManager.instance.StopCurrentCoroutine();

                SetActiveObj(player, false);
                IsPlaying = false;
                player.transform.position = defaultPlayerPosition;
                SceneManager.instance.DestroyScene();
                ScoreCounter.instance.ResetScore();

                // timeScale is set to 1 before TogglePauseView starts, so the call passes false
                // and the pause view closes.
                Time.timeScale = 1;
                GravityChanger.instance.ResetGravity();
                StartCoroutine(TogglePauseView(Time.timeScale == 0f));

                // Invoke by name defers ContinueStarting instead of calling it directly in this
                // frame.
                Invoke("ContinueStarting", 0);
            }
            else
            {
                Invoke("ContinueStarting", 0);
            }

            UnityHelper.Unity_BannerAD();
        }
        else
        {
            Debug.Log("---------------------:" + TutorialController.instance.tutorialEnded);
            mainMenu.GetComponent<MainMenuScript>().StopUnlockButtonSound();
            mainMenu.GetComponent<AnimationRevertScript>().Disappear();
            Play();
        }

        // Switched off on every start. PlayGameOverWindowAnim turns them back on.
        pbGameOver.enabled = false;
        obGameOver.enabled = false;
    }

    /// <summary>
    /// Starts the tutorial from the menu. It clears the current scene, closes info, and sets
    /// tutorialStarted so that GameOver takes the tutorial reset path. Then it shows the game
    /// window through Play.
    /// </summary>
    public void StartTutorialButton()
    {
        _shade.SetActive(false);
        SceneManager.instance.DestroyScene();
        SetActiveObj(info, false);
        mainMenu.GetComponent<MainMenuScript>().StopUnlockButtonSound();
        mainMenu.GetComponent<AnimationRevertScript>().Disappear();
        TutorialController.instance.StartTutorial();
        TutorialController.instance.tutorialStarted = true;
        Play();
        // Hides layer 8 from the main camera, the same mask ValidateInfo sets when info closes.
        Camera.main.cullingMask = ~(1 << 8);
        TutorialController.instance.tutorialOkButton.GetComponent<Button>().enabled = true;

    }

    void ContinueStarting()
    {

        // The camera goes back to its Awake position before SceneManager builds the new scene.
        Camera.main.transform.position = defaultCameraPosition;
        SceneManager.instance.LoadScene();
    }

    public void Play()
    {
        SetActiveObj(gameWindow, true);
        SetActiveObj(mainMenu, false);
        IsPlaying = true;
        // Closes or opens the pause view depending on whether time is frozen at this moment.
        StartCoroutine(TogglePauseView(Time.timeScale == 0f));

        SetActiveObj(player, true);
    }

    /// <summary>
    /// Returns from a run to the menu. It unfreezes time, shows the shade, and sets
    /// ResurrectionSwitch to 1 so the next run can revive. It closes the banner ad and clears the
    /// scene, player and revive objects. If prevObject is given, its disappear animation plays and
    /// ContinueBackToMainMenu runs 0.3 s later; otherwise ContinueBackToMainMenu runs at once.
    /// </summary>
    public void BackToMainMenu(GameObject prevObject)
    {
        Time.timeScale = 1f;
        _shade.SetActive(true);

        PlayerPrefs.SetInt("ResurrectionSwitch",1);
        //---关闭BannerAD--
        UnityHelper.Unity_CloseBannerAD();
        SceneManager.instance.DestroyScene();
        GravityChanger.instance.ResetGravity();

        //---避免复活出现UI遮挡问题
        if (Game.activeSelf)
        {
            Game.SetActive(false);
        }

        if (DesStting.activeSelf)
        {
            DesStting.SetActive(false);
        }

        // The menu label shows the coin count followed by "/150".
        ScoreCounter.instance.coinsLabel.text = ScoreCounter.instance.Coins+ "/150";
        SceneManager.instance.StopCurrentCoroutine();
        SetActiveObj(player, false);
        IsPlaying = false;
        SetActiveObj(pauseButton, false);
        SetActiveObj(score, false);
        player.transform.position = defaultPlayerPosition;

        if (pauseView.active)
        {
            Time.timeScale = 1;
            StartCoroutine(TogglePauseView(Time.timeScale == 0f));
            GravityChanger.instance.ResetGravity();
            SetActiveObj(mainMenu, true);
        }

        if (prevObject != null)
        {
            prevObject.GetComponent<AnimationRevertScript>().Disappear();
            // Invoke uses scaled time; timeScale was set to 1 at the top, so the delay does run
            // out.
            Invoke("ContinueBackToMainMenu", 0.3f);
        }
        else
        {
            ContinueBackToMainMenu();
        }


        // The promotion runs at most once, 1 s after the first menu return, because DelayCoroutine
        // sets count to 1. It is skipped when isEndTutorial is non-zero, and that flag resets on
        // every call.
        if (count == 0 && isEndTutorial == 0)
        {
            Debug.Log("==============================================..................");
            StartCoroutine(DelayCoroutine());

        }
        isEndTutorial = 0;
    }


    IEnumerator DelayCoroutine()
    {
        yield return new WaitForSeconds(1);

        count = 1;
        UnityHelper.Unity_PromoteHT();
    }

    /// <summary>
    /// Finishes the return to the menu. It resets the score, restores the HUD, re-enables the last
    /// start button, stops platform movement, hides the start prompts and restarts the scene. The
    /// scene is destroyed here again only once the tutorial has ended.
    /// </summary>
    public void ContinueBackToMainMenu()
    {
        if (TutorialController.instance.tutorialEnded )
        {
            SceneManager.instance.DestroyScene();
        }

        ScoreCounter.instance.ResetScore();
        SetActiveObj(gameOverWindow, false);
        SetActiveObj(gameWindow, false);
        SetActiveObj(score, true);
        SetActiveObj(mainMenu, true);
        SetActiveObj(pauseButton, true);
        if (someButton != null)
        {
            someButton.enabled = true;
        }

        SceneManager.instance.mayPlatformsMove = false;

        startGameImage.alpha = tapToStart.alpha = 0f;

        SceneManager.instance.RestartScene();

        // An unset GuideSwitch reads as an empty string, so the guide opens for any player whose
        // best score is 35 or more until GuideOK or GuidePauseClose writes "false".
        if (PlayerPrefs.GetString("GuideSwitch") != "false")
        {
            if (ScoreCounter.instance.BestScore >= 35)
            {
                GuidePauseOpen();
            }
        }
    }

    /// <summary>
    /// Reverses OpenInfo: plays the disappear animation on info, then after 0.3 s reactivates the
    /// panel OpenInfo stored.
    /// </summary>
    public void CloseInfo()
    {
        info.GetComponent<AnimationRevertScript>().Disappear();
        StartCoroutine(ValidateInfo(false, infoOpposite));
    }

    public void OpenInfo(GameObject opposite)
    {
        infoOpposite = opposite;
        opposite.GetComponent<AnimationRevertScript>().Disappear();
        StartCoroutine(ValidateInfo(true, opposite));
    }

    /// <summary>
    /// Waits 0.3 s of scaled time for the disappear animation, then swaps which of the two panels
    /// is active. While info is open, the main camera renders only the UI layer. On close it
    /// renders every layer except layer 8.
    /// </summary>
    public IEnumerator ValidateInfo(bool value, GameObject opposite)
    {
        yield return new WaitForSeconds(0.3f);

        SetActiveObj(opposite, !value);
        SetActiveObj(info, value);

        if (value)
        {
            Camera.main.cullingMask = 1 << LayerMask.NameToLayer("UI");
        }
        else
        {
            Camera.main.cullingMask = ~(1 << 8);
        }
    }

    IEnumerator Wait15Seconds()
    {
        yield return new WaitForSeconds(15f);
        SceneManager.instance.mayPlatformsMove = true;
    }

    public bool TouchReceivedByUI(GameObject gameObject)
    {
        // True only for a non-null object tagged CanvasComponent.
        return gameObject != null && gameObject.CompareTag("CanvasComponent");
    }

    void SetActiveObj(GameObject obj, bool isActive)
    {
        obj.SetActive(isActive); 
    }

    /// <summary>
    /// Puts the run back in play after a revive: the HUD comes back, the game-over window closes,
    /// and Game and the player are placed relative to CameraGame's x. Example: with the camera at x
    /// = 10, Game goes to (7.5, -4.4) and the player to (6.5, -3.4), one unit left of it and one
    /// unit higher.
    /// </summary>
    public void Resurrection()
    {
        IsPlaying = true;
        GravityChanger.instance.ResetGravity();
        SetActiveObj(gameWindow, true);
        SetActiveObj(score, true);
        SetActiveObj(pauseButton, true);
        SetActiveObj(gameOverWindow, false);

        Game.transform.position = new Vector3(CameraGame.transform.position.x-2.5f,-4.4f,0);
        Game.SetActive(true);

        player.transform.position = new Vector3(CameraGame.transform.position.x - 3.5f, -3.4f, 0);
        player.SetActive(true);
    }

    private void ShowGameOverWindow()
    {
        SetActiveObj(pauseButton, false);
        SetActiveObj(score, false);
        SetActiveObj(gameOverWindow, true);
    }

    /// <summary>
    /// Time freezes only if a run is in progress; the revive panel opens either way.
    /// </summary>
    public void Pause1()
    {
        if (IsPlaying)
        {
            Time.timeScale = 0f;
        }
        StartCoroutine(ToggleReviveView(true));
    }

    /// <summary>
    /// Shared end of the coin revive and the video-done event. A ResurrectionSwitch of 0 makes
    /// CheckCOINS offer no revive on later deaths until BackToMainMenu writes 1 again.
    /// </summary>
    public void Pause11()
    {
        //---视频复活之后不允许再次复活---
        PlayerPrefs.SetInt("ResurrectionSwitch", 0);
        StartCoroutine(ToggleReviveView(false));
    }

    IEnumerator ToggleReviveView(bool show)
    {
        if (show)
        {
            // On show, the player is hidden and the revive panel opens. Then the persisted
            // DieCount goes up by one before CheckCOINS reads it.
            player.SetActive(false);
            DesStting.SetActive(true);


            //---记录死亡次数---
            int count = PlayerPrefs.GetInt("DieCount");
            int totalNumber = count + 1;
            //---写入
            PlayerPrefs.SetInt("DieCount", totalNumber);
            CheckCOINS();

            // A pop-up ad is requested on every tenth death except the tenth itself, and only
            // while the best score is 55 or lower. Example: DieCount 10 is skipped, while 20 and
            // 30 request an ad.
            if (PlayerPrefs.GetInt("DieCount") != 10)
            {
                if (PlayerPrefs.GetInt("DieCount") % 10 == 0)
                {
                    if (ScoreCounter.instance.BestScore <= 55)
                    {
                        UnityHelper.Unity_PopAD();
                    }
                    else {
                        Debug.Log("int.Parse(ScoreCounter.instance.BestScore.ToString()) 大于 55");
                    }
                }
            }


            // The best score is sent as text on every death.
            UnityHelper.Unity_GameCenterUploadTheScore(ScoreCounter.instance.BestScore.ToString());


            yield return null;
        }
        else
        {
            Resurrection();

            // Starts the Update countdown that later sets timeScale back to 1.
            TimeSwitch = true;


			DesStting.GetComponent<AnimationRevertScript>().Disappear();
			// The panel's disappear animation gets 0.1 s before the panel is turned off. This
			// timer uses real time, because the timeScale left at 0 by Pause1 is not reset until
			// the Update countdown ends.
			yield return new WaitForSecondsRealtime(0.1f);
			DesStting.SetActive(false);
        }
    }

    /// <summary>
    /// Update still runs while timeScale is 0, so the countdown advances during the freeze. It
    /// counts frames, not seconds. Each frame adds 0.03 and shows LastTime minus the floor of the
    /// total. From 1.03 the label reads 3, from 2.0 it reads 2, and from 3.0 it reads 1.
    /// </summary>
    void Update()
    {
        if (TimeSwitch)
        {
            countdownTime += 0.03f;
            Timing.text = (LastTime - Math.Floor(countdownTime)).ToString();
            // LastTime is 4, so the countdown ends when countdownTime reaches 4.0, about 100 frames
            // from the reset value of 1. Only here is Time.timeScale set back to 1 after a revive,
            // and countdownTime goes back to 1 for the next one.
            if(Math.Floor(countdownTime) == LastTime)
            {
                TimeSwitch = false;
                countdownTime = 1;
                Timing.text = string.Empty;
                Time.timeScale = 1f;
            }
        }
    }

    /// <summary>
    /// Tag 0 is the revive video. It fetches and then plays an ad, but only if CheckCOINS left
    /// video revive allowed. Tag 1 plays an ad with no check, and any other Tag does nothing.
    /// </summary>
    public void VideoResurrection(int Tag)
    {
        Debug.Log("视频复活");

        if (Tag == 0)
        {
            if (_videoAdResurrectionSwitch)
            {
                UnityHelper.Unity_GetVideoAD();
                UnityHelper.Unity_PlayVideoAD(Tag);
            }
        }
        else if (Tag == 1)
        {
            UnityHelper.Unity_PlayVideoAD(Tag);
        }
    }

    /// <summary>
    /// Chooses the revive options for this death. A revive is offered only when the score reaches
    /// the floor of 90% of the best score and ResurrectionSwitch is 1. Example: a best of 47 gives
    /// floor(42.3) = 42, so a score of 42 qualifies and 41 does not. An unset ResurrectionSwitch
    /// reads as 0, so no revive is offered before BackToMainMenu first writes 1.
    /// </summary>
    public void CheckCOINS() {

        uint count = ScoreCounter.instance.Coins;
        
        if (ScoreCounter.instance.Score >= Math.Floor(ScoreCounter.instance.BestScore * 0.9f))
        {
            if (PlayerPrefs.GetInt("ResurrectionSwitch") == 1)
            {
                CoinResurrectionWind.gameObject.SetActive(true);
                _resurrectionSwitch = true;

                VdioAdResurrectionWind.gameObject.SetActive(true);
                _videoAdResurrectionSwitch = true;

                // Below 30 coins, the coin revive is greyed out with NoColor and blocked. At 30 or
                // more it keeps its own material and stays allowed.
                if (count < 30)
                {
                    CoinResurrectionWind.material = NoColor;
                    _resurrectionSwitch = false;

                    SeeVidoImg.gameObject.SetActive(false);
                }
                else
                {
                    CoinResurrectionWind.material = null;
                    _resurrectionSwitch = true;
                    SeeVidoImg.gameObject.SetActive(false);
                }


                if (PlayerPrefs.GetInt("ResurrectionSwitch") == 0)
                {
                    VdioAdResurrectionWind.material = NoColor;
                    _videoAdResurrectionSwitch = false;
                    SeeVidoImg.gameObject.SetActive(false);
                }
                else
                {
                    VdioAdResurrectionWind.material = null;
                    _videoAdResurrectionSwitch = true;
                    SeeVidoImg.gameObject.SetActive(false);
                }
        
            }else
            {
                // Revive already used this run: both revive images are hidden. The coin-video
                // offer appears only on deaths where DieCount is a multiple of 6, e.g. 6 or 12.
                CoinResurrectionWind.gameObject.SetActive(false);
                _resurrectionSwitch = false;

                VdioAdResurrectionWind.gameObject.SetActive(false);

                if (PlayerPrefs.GetInt("DieCount") % 6 == 0)
                {
                    Debug.Log("=====================666666:"+ PlayerPrefs.GetInt("DieCount"));
                    SeeVidoImg.gameObject.SetActive(true);
                }
				else
				{
                    Debug.Log("=====================NNNNN:" + PlayerPrefs.GetInt("DieCount"));
                    SeeVidoImg.gameObject.SetActive(false);
                }
            }

        }
		else 
		{
            // Score below the threshold: no revive, and the coin-video offer is shown.
            CoinResurrectionWind.gameObject.SetActive(false);
            _resurrectionSwitch = false;

            VdioAdResurrectionWind.gameObject.SetActive(false);
            _videoAdResurrectionSwitch = false;
            SeeVidoImg.gameObject.SetActive(true);
        }
    }

    public GameObject ExitWindows;
    public GameObject GuideWindows;

    /// <summary>
    /// Opens androidLink and writes GuideSwitch "false", which stops ContinueBackToMainMenu from
    /// opening the guide again.
    /// </summary>
    public void GuideOK()
    {
        Application.OpenURL(androidLink);
        GuidePauseClose();
        PlayerPrefs.SetString("GuideSwitch","false");
    }

    /// <summary>
    /// The guide opens only while the main menu is active; ExitPauseOpen follows the same rule.
    /// </summary>
    public void GuidePauseOpen()
    {
        if (mainMenu.activeSelf)
        {
            StartCoroutine(GuideTogglePauseView(true));
        }
    }

    public void GuidePauseClose()
    {
        StartCoroutine(GuideTogglePauseView(false));
        PlayerPrefs.SetString("GuideSwitch", "false");
    }

    /// <summary>
    /// The hide path waits 0.35 s of scaled time for the disappear animation before deactivating
    /// the window.
    /// </summary>
    IEnumerator GuideTogglePauseView(bool show)
    {
        if (show)
        {
            GuideWindows.SetActive(true);
            yield return null;
        }
        else
        {
            GuideWindows.GetComponent<AnimationRevertScript>().Disappear();
            yield return new WaitForSeconds(0.35f);
            GuideWindows.SetActive(false);
        }
    }

    public void ExitOK()
    {
        // Asks the application to quit, then starts closing the exit window.
        Application.Quit();
        ExitPauseClose();
    }

    public void ExitPauseOpen()
    {
        if (mainMenu.activeSelf)
        {
            StartCoroutine(ExitTogglePauseView(true));
        }
    }

    public void ExitPauseClose()
    {
        StartCoroutine(ExitTogglePauseView(false));
    }

    IEnumerator ExitTogglePauseView(bool show)
    {
        if (show)
        {
            ExitWindows.SetActive(true);
            yield return null;
        }
        else
        {
            ExitWindows.GetComponent<AnimationRevertScript>().Disappear();
            yield return new WaitForSeconds(0.35f);
            ExitWindows.SetActive(false);
        }
    }

    /// <summary>
    /// Reward for the coin video, through onVdioAdDone1. It adds 20 to the persisted COINS, mirrors
    /// the value into ScoreCounter and the label, plays the coin sound and hides the offer.
    /// Example: 45 stored coins become 65.
    /// </summary>
    public void SeeVideoGold() {

        int count = PlayerPrefs.GetInt("COINS");

        int coins = count + 20;

        PlayerPrefs.SetInt("COINS", coins);

        ScoreCounter.instance.Coins = (uint)coins;
        ScoreCounter.instance.coinsLabel.text = coins.ToString();
        SoundController.instance.PlayCoin();

        SeeVidoImg.gameObject.SetActive(false);
    }

    /// <summary>
    /// Coin revive: it needs _resurrectionSwitch from CheckCOINS and at least 30 stored coins. It
    /// spends 30 and revives through Pause11, so 42 coins leave 12. With fewer than 30, the button
    /// is greyed out and nothing else changes.
    /// </summary>
    public void ResurrectionGoldCOINS()
    {
        if (_resurrectionSwitch)
        {
            //---CounponsPrefsKey:COINS---死亡金币-30-
            int count = PlayerPrefs.GetInt("COINS");

            if (count >= 30)
            {
                int coins = count - 30;

                PlayerPrefs.SetInt("COINS", coins);

                ScoreCounter.instance.Coins = (uint)coins;
                ScoreCounter.instance.coinsLabel.text = coins.ToString();

                Pause11();
            }
            else
            {
                CoinResurrectionWind.material = NoColor;
                Debug.Log("金币不足:" + count);
            }
        }
    }

    //分享
    public void Share()
    {
        Debug.Log("分享到FaceBook");
        // Passes the best score as text to the share helper.
        UnityHelper.Unity_ShareCircle(ScoreCounter.instance.BestScore.ToString());
    }

    //点赞
    public void ThumbUp()
    {
        Debug.Log("点赞");
        Application.OpenURL(facebookLink);
    }

    //收藏
    public void Collection()
    {
        Debug.Log("收藏");
        Application.OpenURL(androidLink);
    }
}
