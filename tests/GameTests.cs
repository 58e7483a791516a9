/*
 * Drives each game feature end to end through a Scene host. Tests send it text commands such as
 * click, touch, leave, wait, send and drag, then assert on scene objects, PlayerPrefs, gravity,
 * Time.timeScale and captured console output. The constructor clears PlayerPrefs and sends Console
 * to a StringWriter, so every test starts as a first launch and can read what the UnityHelper stub
 * and the host print. Started takes a fresh scene past the tutorial into a running game, and most
 * tests begin there. Building a new Scene partway through a test shows what the game kept in
 * PlayerPrefs. Parallel runs are off because all tests share Console, PlayerPrefs, gravity, time
 * scale, culture and UnityHelper's static callbacks.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The game's features, each driven through the host's scene as a player would.</summary>
public class GameTests
{
    /// <summary>
    /// Collects every line printed during a test, including each UnityHelper stub call and the
    /// sound and URL lines that assertions look for.
    /// </summary>
    readonly StringWriter output = new StringWriter();
    /// <summary>
    /// Set by Started or directly by a test. Replacing it builds the game again over the same
    /// PlayerPrefs.
    /// </summary>
    Scene scene;

    public GameTests()
    {
        // Coins, best score, death count, tutorial state and switches all start empty. A test that
        // needs other values sets them before it builds a scene.
        PlayerPrefs.DeleteAll();
        Console.SetOut(output);
    }

    void Run(params string[] commands)
    {
        // Runs the commands one after another, in the order given.
        foreach (var command in commands) scene.Run(command);
    }

    /// <summary>A new start, then the tutorial ended with OK and a run started from the main menu.</summary>
    Scene Started()
    {
        scene = new Scene();
        // The first Play opens the tutorial because prefs are empty, and TutorialOK returns to the
        // main menu. The second Play starts the run, and the one-second wait lets it begin.
        Run("click Play", "click TutorialOK", "click Play", "wait 1");
        return scene;
    }

    string Printed()
    {
        // Reading and then clearing makes each call return only what was printed since the
        // previous call, so a bare Printed() call discards earlier output.
        var s = output.ToString();
        output.GetStringBuilder().Clear();
        return s;
    }

    /// <summary>
    /// Looked up on each use, so it always follows the current scene, even after the scene is
    /// replaced.
    /// </summary>
    GravityPlayerScript Player => scene.player.GetComponent<GravityPlayerScript>();

    [Fact]
    public void PlayBuildsTheLevelAndStartsTheRun()
    {
        Started();
        Assert.Contains("Blocks: Beginning/", scene.Show());
        Assert.True(scene.gameWindow.activeSelf && scene.player.activeSelf && !scene.mainMenu.activeSelf);
        Assert.True(scene.game.IsPlaying);
        Assert.Contains("show banner ad", Printed());
    }

    [Fact]
    public void TapFlipsGravityWhenGroundedAndTheLandingScores()
    {
        Started();
        Run("click Tap");
        // A tap on the ground turns gravity from the default -9.81 to +9.81. The assertion
        // compares to two decimal places.
        Assert.Equal(9.81f, Physics2D.gravity.y, 2);
        // Leaving a Platform and touching one again counts as a landing worth one point. The next
        // tap flips gravity back, and the next landing makes the score 2.
        Run("leave Platform", "touch Platform");
        Assert.Equal(1, scene.score.Score);
        Run("click Tap", "touch Platform");
        Assert.Equal(2, scene.score.Score);
    }

    [Fact]
    public void TapMidAirFlipsOnlyWhenAPlatformLiesAhead()
    {
        Started();
        // A downward velocity as the player leaves the platform puts it in the Falling state.
        Player.rb2d.velocity = new Vector2(8.8f, -1);
        Run("leave Platform");
        Assert.Equal(GravityPlayerScript.PlayerState.Falling, Player.State);
        // At x 500 no platform lies ahead, so a tap after a short wait leaves gravity at -9.81. At
        // x -6 a platform is ahead, and the tap flips gravity to 9.81.
        scene.player.transform.position = new Vector3(500, -3.25f);
        Run("wait 0.02", "click Tap");
        Assert.Equal(-9.81f, Physics2D.gravity.y, 2);
        scene.player.transform.position = new Vector3(-6, -3.25f);
        Run("wait 0.02", "click Tap");
        Assert.Equal(9.81f, Physics2D.gravity.y, 2);
    }

    [Fact]
    public void TriggersPlaceBlocksAndWorldsChangeThenPlatformsMove()
    {
        Started();
        // Each SceneTrigger places the next block 20 units further on: Beginning at 20, then
        // Forest at 40, Desert at 60 and Night at 100. The waits come before the triggers that
        // bring the changes of world.
        Run("touch SceneTrigger");
        Assert.Matches("Beginning/\\d at x 20", scene.Show());
        Run("wait 10.5", "touch SceneTrigger");
        Assert.Matches("Forest/\\d at x 40", scene.Show());
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<Transform>(), t => t.name == "End");
        Run("touch SceneTrigger");
        Assert.Matches("Desert/\\d at x 60", scene.Show());
        // Platforms are not allowed to move until a Night block is in place. After that, a
        // Platform's y position changes within half a second.
        Assert.False(scene.level.mayPlatformsMove);
        Run("wait 20", "touch SceneTrigger", "touch SceneTrigger");
        Assert.Matches("Night/\\d at x 100", scene.Show());
        Assert.True(scene.level.mayPlatformsMove);
        var platform = Array.Find(UnityEngine.Object.FindObjectsOfType<BoxCollider2D>(), b => b.name == "Platform").transform;
        float y = platform.position.y;
        Run("wait 0.5");
        Assert.NotEqual(y, platform.position.y);
    }

    [Fact]
    public void CoinsAreCollectedOnceAndKept()
    {
        Started();
        // The second touch on the same Coin adds nothing. The count of 1 appears on coinsLabel and
        // is still there in a fresh Scene.
        Run("touch Coin", "touch Coin");
        Assert.Equal(1u, scene.score.Coins);
        Assert.Equal("1", scene.score.coinsLabel.text);
        scene = new Scene();
        Assert.Equal(1u, scene.score.Coins);
    }

    [Fact]
    public void TrampolinesBounceAndGravityBoxesRestoreTheirScale()
    {
        Started();
        Player.rb2d.velocity = new Vector2(8.8f, -1);
        // Hitting a trampoline while falling turns the player to Rising, with gravityScale 0.7 and
        // the trampoline sound.
        Run("leave Platform", "touch Trampoline");
        Assert.Equal(GravityPlayerScript.PlayerState.Rising, Player.State);
        Assert.Equal(0.7f, Player.rb2d.gravityScale);
        Assert.Contains("Trampoline Sound", Printed());
        // When GravityBox is named too, the trampoline acts on the box. Its gravityScale becomes
        // 0.67 and its upward velocity 15. Platform contacts keep 0.67, and a second trampoline
        // contact brings the scale back to 1.
        Run("touch Trampoline GravityBox");
        var box = Array.Find(UnityEngine.Object.FindObjectsOfType<Rigidbody2D>(), b => b.name == "GravityBox");
        Assert.Equal(0.67f, box.gravityScale);
        Assert.Equal(15f, box.velocity.y);
        Run("touch Platform GravityBox", "touch Platform GravityBox");
        Assert.Equal(0.67f, box.gravityScale);
        Run("touch Trampoline GravityBox");
        Assert.Equal(1f, box.gravityScale);
    }

    [Fact]
    public void DeathShowsTheRevivePanelCountsAndSavesTheBestScore()
    {
        Started();
        // A landing scores 1 before the death. The death then freezes time, hides the player,
        // raises DieCount from 0 to 1, and saves and uploads a best score of 1.
        Run("click Tap", "leave Platform", "touch Platform", "touch \"Death Trigger\"");
        Assert.True(scene.revive.activeSelf);
        Assert.False(scene.player.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(1, PlayerPrefs.GetInt("DieCount"));
        Assert.Equal(1, PlayerPrefs.GetInt("BestScore"));
        Assert.Contains("upload score 1", Printed());
        Assert.Contains("Revive buttons: ReviveCoins shown greyed, ReviveVideo shown, VideoCoins hidden", scene.Show());
    }

    [Fact]
    public void OffScreenEndsTheRun()
    {
        Started();
        // With its SpriteRenderer disabled, the player counts as off screen. One short wait is
        // enough to end the run with the game-over sound.
        scene.player.GetComponent<SpriteRenderer>().enabled = false;
        Run("wait 0.02");
        Assert.True(scene.revive.activeSelf);
        Assert.Contains("Game Over Sound", Printed());
    }

    [Theory]
    [InlineData(1, 0, 5, "ReviveCoins shown greyed, ReviveVideo shown, VideoCoins hidden")]
    [InlineData(1, 0, 40, "ReviveCoins shown, ReviveVideo shown, VideoCoins hidden")]
    [InlineData(1, 10, 40, "ReviveCoins hidden, ReviveVideo hidden, VideoCoins shown")]
    [InlineData(0, 0, 40, "ReviveCoins hidden, ReviveVideo hidden, VideoCoins hidden", 6)]
    [InlineData(0, 0, 40, "ReviveCoins hidden, ReviveVideo hidden, VideoCoins shown", 5)]
    public void ReviveButtonsFollowCheckCoins(int reviveSwitch, int best, int coins, string buttons, int deaths = 0)
    {
        // Coins and best score are set before the scene loads. The switch and death count are set
        // after the run starts, so the death reads the values given here.
        PlayerPrefs.SetInt("BestScore", best);
        PlayerPrefs.SetInt("COINS", coins);
        Started();
        PlayerPrefs.SetInt("ResurrectionSwitch", reviveSwitch);
        // Cases: with switch 1 and best 0, 5 coins grey ReviveCoins and 40 enable it. A best of 10
        // hides both revive buttons for VideoCoins. With switch 0, a preset count of 5 shows
        // VideoCoins but 6 does not.
        PlayerPrefs.SetInt("DieCount", deaths);
        Run("touch \"Death Trigger\"");
        Assert.Contains("Revive buttons: " + buttons, scene.Show());
    }

    [Theory]
    [InlineData(19, 0, true)]
    [InlineData(9, 0, false)]
    [InlineData(18, 0, false)]
    [InlineData(29, 56, false)]
    public void EveryTenthDeathButTheTenthPopsAnAd(int deaths, int best, bool ad)
    {
        PlayerPrefs.SetInt("BestScore", best);
        Started();
        // The death adds one to this count, as it goes from 0 to 1 elsewhere. A preset 19 is the
        // 20th death and pops an ad. A preset 9 is the 10th and does not. 18 gives the 19th, with
        // no ad. 29 with a best of 56 is the 30th, and still no ad.
        PlayerPrefs.SetInt("DieCount", deaths);
        Run("touch \"Death Trigger Platform\"");
        var printed = Printed();
        Assert.Equal(ad, printed.Contains("pop-up ad"));
        // A death trigger that also names Platform plays no enemy sound.
        Assert.DoesNotContain("Enemy Sound", printed);
    }

    [Fact]
    public void ReviveForThirtyCoinsAfterTheCountdown()
    {
        PlayerPrefs.SetInt("COINS", 40);
        Started();
        // Reviving with coins costs 30, taking 40 down to 10 both in the score and in prefs.
        Run("touch \"Death Trigger\"", "click ReviveCoins");
        Assert.Equal(10u, scene.score.Coins);
        Assert.Equal(10, PlayerPrefs.GetInt("COINS"));
        Assert.True(scene.player.activeSelf);
        Assert.Equal("3", scene.game.Timing.text);
        // The countdown starts at 3 and reads 2 after 0.8 seconds, with time still frozen. After
        // 2.3 seconds in all, time runs again, the label is empty and the panel is closed.
        Run("wait 0.8");
        Assert.Equal("2", scene.game.Timing.text);
        Assert.Equal(0f, Time.timeScale);
        Run("wait 1.5");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("", scene.game.Timing.text);
        Assert.False(scene.revive.activeSelf);
        // A second death in the same run shows neither revive button.
        Run("touch \"Death Trigger\"");
        Assert.Contains("ReviveCoins hidden, ReviveVideo hidden", scene.Show());
    }

    [Fact]
    public void ReviveByVideoAd()
    {
        Started();
        // The stub reports tag 0 as watched through onVdioAdDone. That completes the revive, and
        // the countdown finishes within 2.5 seconds.
        Run("touch \"Death Trigger\"", "click ReviveVideo", "wait 2.5");
        Assert.Contains("play video ad 0", Printed());
        Assert.True(scene.player.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0, PlayerPrefs.GetInt("ResurrectionSwitch"));
    }

    [Fact]
    public void AVideoForTwentyCoins()
    {
        // A best score of 10 puts VideoCoins on the revive panel. The stub's instantly watched ad
        // pays 20 coins, in memory and in prefs, and hides SeeVidoImg.
        PlayerPrefs.SetInt("BestScore", 10);
        Started();
        Run("touch \"Death Trigger\"", "click VideoCoins");
        Assert.Equal(20u, scene.score.Coins);
        Assert.Equal(20, PlayerPrefs.GetInt("COINS"));
        Assert.False(scene.game.SeeVidoImg.gameObject.activeSelf);
    }

    [Fact]
    public void AgainFromTheRevivePanelStartsANewRun()
    {
        Started();
        // The trigger first adds a block at x 20. After Again, the score is 0 and the anchored
        // pattern finds only a Beginning block at x 0.
        Run("touch SceneTrigger", "click Tap", "leave Platform", "touch Platform", "touch \"Death Trigger\"", "click Again", "wait 0.1");
        Assert.False(scene.revive.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0, scene.score.Score);
        Assert.True(scene.player.activeSelf);
        Assert.Matches("Blocks: Beginning/\\d at x 0\\s*$", scene.Show());
    }

    [Fact]
    public void PauseAndResume()
    {
        Started();
        Run("click Pause");
        Assert.True(scene.pauseView.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        // Resume only restores time once its countdown ends, which the 2.5-second wait allows.
        Run("click Resume", "wait 2.5");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(scene.pauseView.activeSelf);
    }

    [Fact]
    public void BackToTheMainMenuFromEachPanelWithThePromotionOnce()
    {
        Started();
        // The first return home prints the promotion, and the menu's coin label shows "0/150".
        // Later returns through ReviveHome and GameOverHome print none.
        Run("click Pause", "click PauseHome", "wait 1.1");
        Assert.True(scene.mainMenu.activeSelf && !scene.pauseView.activeSelf && !scene.player.activeSelf);
        Assert.Equal("0/150", scene.score.coinsLabel.text);
        Assert.Contains("promotion", Printed());
        Run("click Play", "wait 0.1", "touch \"Death Trigger\"", "click ReviveHome", "wait 1.1");
        Assert.True(scene.mainMenu.activeSelf && !scene.revive.activeSelf);
        // ShakeCamera sent to the main camera leads to the game-over panel after the wait.
        Run("send \"Main Camera\" ShakeCamera", "click Play", "wait 1.1");
        Run("click GameOverHome", "wait 1.1");
        Assert.True(scene.mainMenu.activeSelf && !scene.gameOver.activeSelf);
        Assert.DoesNotContain("promotion", Printed());
    }

    [Fact]
    public void TheRatePromptShowsAtBest35UntilAnswered()
    {
        // A best score of 35 opens the guide on the menu. GuideOK opens the Android store link and
        // closes the guide, and it stays closed on the next return home.
        PlayerPrefs.SetInt("BestScore", 35);
        Started();
        Assert.True(scene.guide.activeSelf);
        Run("click GuideOK", "wait 0.4");
        Assert.Contains("OpenURL: https://example.com/android", Printed());
        Assert.False(scene.guide.activeSelf);
        Run("click Play", "click Pause", "click PauseHome", "wait 0.4");
        Assert.False(scene.guide.activeSelf);

        PlayerPrefs.DeleteAll();
        // In a fresh launch with a best of 40, GuideClose also closes the guide and stores "false"
        // under GuideSwitch.
        PlayerPrefs.SetInt("BestScore", 40);
        Started();
        Run("click GuideClose", "wait 0.4");
        Assert.False(scene.guide.activeSelf);
        Assert.Equal("false", PlayerPrefs.GetString("GuideSwitch"));
    }

    [Fact]
    public void ExitDialogOpensClosesAndQuits()
    {
        scene = new Scene();
        bool quit = false;
        // The Application.quitting handler records that ExitOK really quits.
        Application.quitting += () => quit = true;
        Run("click Back");
        Assert.True(scene.exit.activeSelf);
        Run("click ExitClose", "wait 0.4");
        Assert.False(scene.exit.activeSelf);
        Run("click Back", "click ExitOK", "wait 0.4");
        Assert.True(quit);
        Assert.False(scene.exit.activeSelf);
    }

    [Fact]
    public void InfoPanelOpensAndClosesWithTheCameraMask()
    {
        scene = new Scene();
        Run("click Info", "wait 0.3");
        Assert.True(scene.info.activeSelf && !scene.mainMenu.activeSelf);
        // While the info panel is open, the camera draws only layer 5 (mask 32). Closing the panel
        // sets every layer but 8, which is ~256.
        Assert.Equal(1 << 5, Camera.main.cullingMask);
        Run("click CloseInfo", "wait 0.3");
        Assert.True(!scene.info.activeSelf && scene.mainMenu.activeSelf);
        Assert.Equal(~(1 << 8), Camera.main.cullingMask);
    }

    [Fact]
    public void TutorialRespawnsGivesNoScoreAndEndsForGood()
    {
        scene = new Scene();
        Run("click Play");
        Assert.True(scene.tutorial.activeSelf && scene.buttons["TutorialOK"].gameObject.activeSelf);
        float start = scene.player.transform.position.x;
        // During the tutorial, a landing scores nothing. A death puts the player back at its
        // starting x instead of opening the revive panel.
        Run("click Tap", "leave Platform", "touch Platform", "touch \"Death Trigger\"");
        Assert.Equal(0, scene.score.Score);
        Assert.True(scene.player.activeSelf);
        Assert.Equal(start, scene.player.transform.position.x);
        Assert.False(scene.revive.activeSelf);
        Run("click TutorialOK");
        Assert.True(scene.mainMenu.activeSelf && !scene.tutorial.activeSelf);
        // Once TutorialOK has been pressed, a fresh scene goes straight to the run. The tutorial
        // can still be started again from the menu's Tutorial button.
        scene = new Scene();
        Run("click Play", "wait 0.1");
        Assert.False(scene.tutorial.activeSelf);
        Assert.Contains("Blocks: Beginning/", scene.Show());
        Run("click Pause", "click PauseHome", "wait 0.4", "click Tutorial");
        Assert.True(scene.tutorial.activeSelf && scene.tutorialController.tutorialStarted);
    }

    [Fact]
    public void UnlockAnAffordableHeroKeptAndSelected()
    {
        // 15 coins keep the unlock button hidden, while 25 show it with its sound. The unlock
        // costs 20 and leaves 5.
        PlayerPrefs.SetInt("COINS", 15);
        scene = new Scene();
        Assert.False(scene.heroes.button.transform.parent.gameObject.activeSelf);
        PlayerPrefs.SetInt("COINS", 25);
        scene = new Scene();
        Assert.True(scene.heroes.button.transform.parent.gameObject.activeSelf);
        Assert.Contains("Unlock Button Sound", Printed());
        Run("wait 0.2", "click Unlock", "wait 1");
        Assert.Equal("Hero1", scene.heroes.player.sprite.name);
        Assert.Equal(5u, scene.score.Coins);
        Assert.False(scene.heroes.button.transform.parent.gameObject.activeSelf);
        Assert.Contains("Hero Unlocked Sound", Printed());
        // A fresh scene keeps hero 1 unlocked and selected. Clicking Hero0 selects the other hero
        // again.
        scene = new Scene();
        Run("wait 1");
        Assert.False(scene.heroes.heroes[1].isBlocked);
        Assert.Equal("Hero1", scene.heroes.player.sprite.name);
        Run("click Hero0", "wait 1");
        Assert.Equal("Hero0", scene.heroes.player.sprite.name);
    }

    [Fact]
    public void CarouselSnapsToTheNearestCellAndSelectsItsHero()
    {
        // After a drag of -25, the content snaps to about x -60. Cell 1 scales up to about 1 and
        // cell 0 to 0.85. Hero 1 is selected and stored as LHero 1.
        PlayerPrefs.SetInt("HeroId - 1", 1);
        scene = new Scene();
        Run("wait 1", "drag -25", "wait 1");
        var content = scene.carousel.scrollRect.content;
        Assert.InRange(content.localPosition.x, -61, -59);
        Assert.InRange(scene.heroes.cells[1].cell.transform.localScale.x, 0.98f, 1);
        Assert.Equal(0.85f, scene.heroes.cells[0].cell.transform.localScale.x, 2);
        Assert.Equal("Hero1", scene.heroes.player.sprite.name);
        Assert.Equal(1, PlayerPrefs.GetInt("LHero"));
    }

    [Fact]
    public void MuteSilencesEverySoundAndSetsBothSprites()
    {
        scene = new Scene();
        // Mute silences the sounds and sets the Sound Off sprite on both mute buttons. A later tap
        // therefore prints no "Sound:" line. GameOverMute turns sound back on.
        Run("click Mute");
        Assert.True(scene.sounds.gravityChange.mute);
        Assert.Equal("Sound Off", scene.sounds.muteMenu.image.overrideSprite.name);
        Assert.Equal("Sound Off", scene.sounds.muteGameOver.image.overrideSprite.name);
        Run("click Play", "click TutorialOK", "click Play", "wait 1");
        Printed();
        Run("click Tap");
        Assert.DoesNotContain("Sound:", Printed());
        OpenGameOver();
        Run("click GameOverMute");
        Assert.False(scene.sounds.gravityChange.mute);
        Assert.Equal("Sound On", scene.sounds.muteMenu.image.overrideSprite.name);
    }

    [Theory]
    [InlineData("zh-CN", "Title (Chinese)", "我在Gravity Runner的最高分是0！")]
    [InlineData("en-US", "Title (English)", "My best score in Gravity Runner is 0!")]
    [InlineData("fr-FR", "Title (English)", "My best score in Gravity Runner is 0!")]
    public void StringsAndSpritesFollowTheSystemLanguage(string culture, string title, string text)
    {
        var before = CultureInfo.CurrentCulture;
        // The culture is process-wide, so finally always puts it back. fr-FR has no strings of its
        // own and shows the English title and text.
        CultureInfo.CurrentCulture = new CultureInfo(culture);
        try
        {
            Started();
            Assert.Contains("Title: " + title, scene.Show());
            Assert.StartsWith(text, scene.game.GetComponent<StringInternationalizerScript>().getString()
                .Replace("[GAME]", "Gravity Runner").Replace("[SCORE]", "0"));
        }
        finally
        {
            CultureInfo.CurrentCulture = before;
        }
    }

    void OpenGameOver()
    {
        // ShakeCamera leads to the game-over panel once 1.1 seconds have passed.
        Run("send \"Main Camera\" ShakeCamera", "wait 1.1");
    }

    [Fact]
    public void ShareSendsTheScreenshotAndTheBestScore()
    {
        Started();
        OpenGameOver();
        Run("click Share", "wait 0.1");
        var printed = Printed();
        // Share prints an Android send intent. It carries a PNG screenshot from the persistent
        // path and the best-score text, and leaves IsShare false afterwards.
        Assert.Matches("startActivity action=ACTION_SEND type=image/\\* stream=android.net.Uri\\(java.io.File\\(.*persistent/screen-.*\\.png\\)\\) text=My best score in Gravity Runner is 0! iOS: https://example.com/ios Android: https://example.com/android", printed);
        Assert.False(ShareControl.IsShare);
        // ShareScore passes the best score, 0, to Unity_ShareCircle.
        Run("click ShareScore");
        Assert.Contains("share best score 0", Printed());
    }

    [Fact]
    public void LinksOpen()
    {
        Started();
        OpenGameOver();
        Run("click ThumbUp", "click Collection", "click GameOverHome", "wait 0.4", "click Rate", "click Site", "click Facebook");
        // The pattern checks that the five links open in the order they were clicked.
        Assert.Matches("facebook(.|\n)*android(.|\n)*android(.|\n)*shop(.|\n)*facebook", Printed());
    }

    [Fact]
    public void RemoveAdsWaitsForThePurchase()
    {
        scene = new Scene();
        var noAds = scene.buttons["NoAds"].gameObject;
        // The stub billing answers unpaid, so the NoAds button stays and the purchase key stays
        // empty.
        Run("click NoAds", "click Restore");
        Assert.Contains("unpaid", Printed());
        Assert.True(noAds.activeSelf);
        Assert.Equal("", PlayerPrefs.GetString("com.daddy.RemoveAd_6"));
        // Raising the purchase callback directly, which the stub never does, hides NoAds and moves
        // Mute to x -200.
        UnityHelper.onGroupLayerButton();
        Assert.False(noAds.activeSelf);
        Assert.Equal(-200, scene.buttons["Mute"].transform.localPosition.x);
        // ExcludeNoAds hides the game-over NoAds button and moves Share to x -180.
        Run("send Managers ExcludeNoAds");
        Assert.False(scene.buttons["GameOverNoAds"].gameObject.activeSelf);
        Assert.Equal(-180, scene.buttons["Share"].transform.localPosition.x);
        // With the purchase key set to "open" before loading, NoAds is hidden at start and
        // GameCenter sits at x 200.
        PlayerPrefs.SetString("com.daddy.RemoveAd_6", "open");
        scene = new Scene();
        Assert.False(scene.buttons["NoAds"].gameObject.activeSelf);
        Assert.Equal(200, scene.buttons["GameCenter"].transform.localPosition.x);
    }

    [Fact]
    public void GameCenterOpens()
    {
        scene = new Scene();
        Run("click GameCenter");
        Assert.Contains("open Game Center", Printed());
    }

    [Fact]
    public void ShakeThenGameOverWithTheVideoButtonEveryFifthTime()
    {
        Started();
        var cameraAt = Camera.main.transform.position;
        for (int i = 1; i <= 5; i++)
        {
            // Disabled before each game over, so the assertion after the wait shows that game over
            // enables both animators again.
            scene.game.pbGameOver.enabled = false;
            OpenGameOver();
            Assert.True(scene.gameOver.activeSelf);
            // The video button appears only on the fifth game over in a row.
            Assert.Equal(i == 5, scene.ads.video.gameObject.activeSelf);
            Run("wait 1");
            Assert.True(scene.game.pbGameOver.enabled && scene.game.obGameOver.enabled);
            Assert.True(scene.game.obGameOver.GetCurrentAnimatorStateInfo(0).IsName("RoundButtonsAppearing"));
        }
        Assert.Contains("Button Appears Sound", Printed());
    }

    [Fact]
    public void SplashTweenAndPanelsAppearAndDisappear()
    {
        scene = new Scene();
        var image = scene.splash.GetComponent<UnityEngine.UI.Image>();
        // Two Tweens each print one fade from alpha 1 to 0 and leave the image enabled.
        // TweenRestart disables it.
        Run("send Splash Tween", "send Splash Tween");
        Assert.True(image.enabled);
        var printed = Printed();
        Assert.Contains("Screen Splash Sound", printed);
        Assert.Equal(2, printed.Split("Splash fades from alpha 1 to 0").Length - 1);
        Run("send Splash TweenRestart");
        Assert.False(image.enabled);
        Run("send MainMenu Appear");
        // Appear and Disappear set and clear the animator's Active flag.
        Assert.True(scene.mainMenu.GetComponent<Animator>().GetBool("Active"));
        Run("send MainMenu Disappear");
        Assert.False(scene.mainMenu.GetComponent<Animator>().GetBool("Active"));
    }
}
