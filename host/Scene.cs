// The scene that Unity would load, and the player's input. Every object and inspector field that
// src/ uses is built inactive, wired, then activated managers first; placeholders only (blank
// sprites, silent sounds). The level blocks are registered for Resources.Load.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Constructing a Scene resets the engine and the static fields it touches, so each new instance
/// starts the game over. Afterwards Run drives it one typed command at a time.
/// </summary>
public class Scene
{
    /// <summary>
    /// Filled by Btn and keyed by the GameObject name. A second button with the same name replaces
    /// the first entry, so Click and the lambdas that look a button up by name reach only the
    /// newest one.
    /// </summary>
    public readonly Dictionary<string, Button> buttons = new Dictionary<string, Button>();
    public readonly GameObject player, camera, canvas, mainMenu, gameWindow, scoreView, pauseView, revive, gameOver, info, guide, exit, tutorial, splash;
    public readonly GameController game;
    public readonly SoundController sounds;
    public readonly ScoreCounter score;
    public readonly HeroController heroes;
    public readonly ScrollControl carousel;
    public readonly HeyZapControl ads;
    public readonly CameraShakeScript shake;
    public readonly SceneManager level;
    public readonly TutorialController tutorialController;
    /// <summary>
    /// Show lists these objects, in this order, when they are active in the hierarchy. The tutorial
    /// block is included even though it sits outside the canvas.
    /// </summary>
    readonly GameObject[] panels;

    public Scene()
    {
        // A fresh start of the game: nothing of the last scene, and no handlers left on the static events.
        Engine.NewScene();
        // Static fields outlive a scene. Clearing these gives a second Scene the same starting
        // values as the first.
        GameController.OnOpenGameOverWindow = null;
        HeyZapControl.onShowVideoAd = null;
        GameController.count = 0;
        GameController.isEndTutorial = 0;
        ShareControl.IsShare = false;

        // Root objects start inactive. In Unity a component added to an inactive object gets no
        // Awake until the object activates, so every field wired below is already set when Awake
        // reads it.
        player = Root("Player");
        player.tag = "Player";
        // Same height as the tutorial's Start marker, so a reset to that marker leaves y
        // unchanged.
        player.transform.position = new Vector3(-6, -3.25f);
        Add<SpriteRenderer>(player);
        Add<BoxCollider2D>(player);
        var body = Add<Rigidbody2D>(player);
        Add<ParticleSystem>(Child("Particles", player));
        Add<ParticleSystem>(Child("Tutorial Particles", player));
        var playerScript = Add<GravityPlayerScript>(player);
        playerScript.rb2d = body;
        playerScript.Speed = 8.8f;

        camera = Root("Main Camera");
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);
        var cam = Add<Camera>(camera);
        Add<ParticleSystem>(Child("Background Particles", camera)).SetParticles(new ParticleSystem.Particle[3], 3);
        // CameraFollower.Awake stores camera minus player. Traced: (0, 0, -10) minus (-6, -3.25,
        // 0) gives an offset of (6, 3.25, -10), which is why the player's position is set before
        // the camera wakes.
        Add<CameraFollower>(camera).player = player.transform;
        shake = Add<CameraShakeScript>(camera);
        playerScript.camera = camera.transform;

        // A parentless Piece is an inactive root. This one is a solid box 5 by 0.5 tagged Platform
        // at (0, -4.4), and it becomes game.Game below.
        var revivePlatform = Piece("Revive Platform", null, 0, -4.4f, 5, 0.5f, false, "Platform");
        // Built with level false, so it gets an active Start marker and no SceneTrigger. It stays
        // inactive until StartTutorial shows it.
        tutorial = Block("Tutorial", false);

        // The interface.
        canvas = new GameObject("Canvas", typeof(RectTransform));
        // Kept inactive so no panel's OnEnable or Awake runs before the managers exist.
        canvas.SetActive(false);
        // Shown only in activeSelf. It first enables when the canvas activates at the end of the
        // constructor.
        mainMenu = Panel("MainMenu", true);
        var menu = Add<MainMenuScript>(mainMenu);
        gameWindow = Panel("GameWindow", false);
        scoreView = Panel("Score", true);
        pauseView = Panel("PauseView", false);
        revive = Panel("Revive", false);
        gameOver = Panel("GameOver", false);
        info = Panel("Info", false);
        guide = Panel("Guide", false);
        exit = Panel("Exit", false);
        // Child objects are created active, so Shade, Splash and Countdown show as soon as the
        // canvas does.
        var shade = Child("Shade", canvas);
        Add<Image>(shade);
        splash = Child("Splash", canvas);
        Add<Image>(splash);
        Add<TweenAlpha>(splash);
        var countdown = Add<Text>(Child("Countdown", canvas));
        panels = new[] { mainMenu, gameWindow, scoreView, pauseView, revive, gameOver, info, guide, exit, tutorial };

        var managers = Root("Managers");
        var gravity = Add<GravityChanger>(managers);
        gravity.player = player;
        gravity.playerController = playerScript;

        sounds = Add<SoundController>(managers);
        var soundBox = Child("Sounds", managers);
        // Each sound gets its own AudioSource on a child of the Sounds holder. The one made for
        // the menu is not kept by SoundController.
        AudioSource Sound(string name) => Add<AudioSource>(Child(name, soundBox));
        sounds.bounce = Sound("Bounce Sound");
        sounds.coin = Sound("Coin Sound");
        sounds.enemy = Sound("Enemy Sound");
        sounds.gameover = Sound("Game Over Sound");
        sounds.gravityChange = Sound("Gravity Change Sound");
        sounds.trampoline = Sound("Trampoline Sound");
        sounds.main = Sound("Main Sound");
        sounds.heroUnlocked = Sound("Hero Unlocked Sound");
        sounds.buttonAppears = Sound("Button Appears Sound");
        sounds.videoWatched = Sound("Video Watched Sound");
        sounds.screenSplash = Sound("Screen Splash Sound");
        menu.unlockButtonSound = Sound("Unlock Button Sound");

        score = Add<ScoreCounter>(managers);
        // ScoreCounter.Awake writes both labels, so they must be assigned before the managers
        // activate.
        score.scoreLabel = Add<Text>(Child("ScoreLabel", scoreView));
        score.coinsLabel = Add<Text>(Child("CoinsLabel", scoreView));

        tutorialController = Add<TutorialController>(managers);
        tutorialController.tutorialLevel = tutorial;
        // Finds the direct child named Start. Under the block's x scale of 20, its local x of -0.3
        // lands at world x -6, which is the player's starting x.
        tutorialController.playerStart = tutorial.transform.Find("Start");

        heroes = Add<HeroController>(managers);
        heroes.mmScript = menu;
        heroes.player = player.GetComponent<SpriteRenderer>();

        level = Add<SceneManager>(managers);
        // One entry per World value, in enum order.
        level.worldSettings = new List<WorldSettings>
        {
            new WorldSettings { world = World.Beginning, backgroundParticleColor = Color.white },
            new WorldSettings { world = World.Forest, backgroundParticleColor = new Color(0.3f, 0.8f, 0.3f) },
            new WorldSettings { world = World.Desert, backgroundParticleColor = new Color(1, 0.8f, 0.4f) },
            new WorldSettings { world = World.Night, backgroundParticleColor = new Color(0.2f, 0.2f, 0.6f) },
        };
        // The names match the World names, and the count of 3 matches the three blocks the loop
        // below registers for each world.
        level.realBlockCount = new List<RealBlockCount>
        {
            new RealBlockCount { world = "Beginning", count = 3 },
            new RealBlockCount { world = "Forest", count = 3 },
            new RealBlockCount { world = "Desert", count = 3 },
            new RealBlockCount { world = "Night", count = 3 },
        };
        // Registers twelve blocks under keys from "Beginning/0" to "Night/2", built from the enum
        // name and an index of 0, 1 or 2.
        foreach (var settings in level.worldSettings)
            for (int k = 0; k < 3; k++)
                Resources.Register(settings.world + "/" + k, Block(settings.world + "/" + k, true));

        game = Add<GameController>(managers);
        game.androidLink = "https://example.com/android";
        game.iosLink = "https://example.com/ios";
        game.facebookLink = "https://example.com/facebook";
        game.selvivelLink = "https://example.com/shop";
        game.mainMenu = mainMenu;
        game.gameWindow = gameWindow;
        game.gameOverWindow = gameOver;
        game.info = info;
        game.player = player;
        game.pauseView = pauseView;
        game.score = scoreView;
        game.rootCanvas = Add<Canvas>(canvas);
        game.Game = revivePlatform;
        game.CameraGame = cam;
        game.DesStting = revive;
        game.Timing = countdown;
        game._shade = shade;
        game.ExitWindows = exit;
        game.GuideWindows = guide;
        // Show reports an image as greyed when its material is this instance.
        game.NoColor = new Material { name = "NoColor" };
        game.iconShare = new Texture2D { name = "Share Icon" };
        game.startGameImage = Add<CanvasGroup>(Child("StartGameImage", gameWindow));
        game.tapToStart = Add<CanvasGroup>(Child("TapToStart", gameWindow));

        ads = Add<HeyZapControl>(managers);
        var store = Add<StoreControl>(managers);
        var share = Add<ShareControl>(managers);
        Add<ShareAndroid>(managers);
        share.gameName = "Gravity Runner";
        share.iosLink = game.iosLink;
        share.androidLink = game.androidLink;
        Add<StringInternationalizerScript>(managers).localizations = new List<LocalizedString>
        {
            new LocalizedString { language = SystemLanguage.English, value = "My best score in [GAME] is [SCORE]! [URLS]" },
            new LocalizedString { language = SystemLanguage.Chinese, value = "我在[GAME]的最高分是[SCORE]！[URLS]" },
        };
        Add<Leaderboards>(managers);

        // Buttons, and what their click calls.
        Btn("Play", mainMenu, () => game.StartGame(buttons["Play"]));
        Btn("Tutorial", mainMenu, game.StartTutorialButton);
        Btn("Info", mainMenu, () => game.OpenInfo(mainMenu));
        var unlockHolder = Child("UnlockHolder", mainMenu);
        // MainMenuScript shows or hides the button's parent rather than the button, which is why
        // the Unlock button sits inside its own holder.
        heroes.button = Btn("Unlock", unlockHolder, heroes.UnblockRandomHero).gameObject;
        var mute = Btn("Mute", mainMenu, sounds.Mute);
        var noAds = Btn("NoAds", mainMenu, ads.AdPay);
        var restore = Btn("Restore", mainMenu, store.Restore);
        var gameCenter = Btn("GameCenter", mainMenu, ads.GameCenter);
        ads._gameObject = new[] { mute.gameObject, noAds.gameObject, restore.gameObject, gameCenter.gameObject };
        // Spaces the four buttons 200 apart along y -400: x = -300, -100, 100, 300.
        for (int i = 0; i < 4; i++) ads._gameObject[i].transform.localPosition = new Vector3(-300 + 200 * i, -400);
        game.menuNoAds = noAds.gameObject;
        Btn("Rate", mainMenu, game.RateApp);
        Btn("Site", mainMenu, game.OpenSite);
        Btn("Facebook", mainMenu, game.OpenFacebook);
        Btn("Back", mainMenu, game.ExitPauseOpen);
        var title = Child("Title", mainMenu);
        Add<Image>(title);
        // Show prints the sprite name of this Image, so it reflects whichever localized title was
        // applied.
        Add<SpriteInternationalizerScript>(title).localizations = new List<LocalizedImage>
        {
            new LocalizedImage { language = SystemLanguage.English, sprite = new Sprite { name = "Title (English)" } },
            new LocalizedImage { language = SystemLanguage.Chinese, sprite = new Sprite { name = "Title (Chinese)" } },
        };

        // The hero carousel: four cells 30 apart, cell 0 holding the free hero and centred.
        var heroView = Child("Heroes", mainMenu);
        var scrollRect = Add<ScrollRect>(heroView);
        scrollRect.content = (RectTransform)Child("Content", heroView).transform;
        // Content starts at x -30 and cell i sits at 30*i + 30, so cell 0 ends up at 0, the
        // centre, and cells 1 to 3 lie at 30, 60 and 90 to its right.
        scrollRect.content.localPosition = new Vector3(-30, 0);
        for (int i = 0; i < 4; i++)
        {
            // A C# for loop shares one variable across all its lambdas, so without this copy every
            // cell's click would select hero 4.
            int id = i;
            var sprite = new Sprite { name = "Hero" + i };
            // Costs come out as 0, 20, 40 and 60. Only hero 0 starts unlocked.
            heroes.heroes.Add(new Hero { id = i, sprite = sprite, cost = (uint)(20 * i), isBlocked = i > 0 });
            var cell = Btn("Hero" + i, scrollRect.content.gameObject, () => heroes.SelectHero(id));
            cell.transform.localPosition = new Vector3(30 * i + 30, 0);
            var image = cell.GetComponent<Image>();
            // Only the first cell gets its hero's sprite; the other cells start with a blank
            // image.
            if (i == 0) image.sprite = sprite;
            heroes.cells.Add(new HeroCell { cell = image, id = i, heroId = 0, isFree = i > 0 });
        }
        carousel = Add<ScrollControl>(heroView);
        carousel.heroController = heroes;
        carousel.scrollRect = scrollRect;
        carousel.center = Child("Center", heroView);

        Btn("CloseInfo", info, game.CloseInfo);
        Btn("Tap", gameWindow, gravity.ChangeGravity);
        game.pauseButton = Btn("Pause", gameWindow, game.PauseShowWindows).gameObject;
        Btn("Resume", pauseView, game.Pause);
        Btn("PauseHome", pauseView, () => game.BackToMainMenu(pauseView));

        game.CoinResurrectionWind = Btn("ReviveCoins", revive, game.ResurrectionGoldCOINS).GetComponent<Image>();
        game.VdioAdResurrectionWind = Btn("ReviveVideo", revive, () => game.VideoResurrection(0)).GetComponent<Image>();
        game.SeeVidoImg = Btn("VideoCoins", revive, () => game.VideoResurrection(1)).GetComponent<Image>();
        // These lambdas look the button up when clicked, not when built, so the dictionary entry
        // already exists and StartGame receives the button that was pressed.
        Btn("Again", revive, () => game.StartGame(buttons["Again"]));
        Btn("ReviveHome", revive, () => game.BackToMainMenu(revive));

        var replay = Btn("Replay", gameOver, () => game.StartGame(buttons["Replay"]));
        game.pbGameOver = Add<Animator>(replay.gameObject);
        var round = Child("RoundButtons", gameOver);
        game.obGameOver = Add<Animator>(round);
        Btn("GameOverHome", round, () => game.BackToMainMenu(gameOver));
        var withAds = new[]
        {
            Btn("GameOverNoAds", round, ads.AdPay), Btn("Share", round, share.OnShare), Btn("ShareScore", round, game.Share),
            Btn("ThumbUp", round, game.ThumbUp), Btn("Collection", round, game.Collection),
        };
        Btn("GameOverMute", round, sounds.Mute);
        // The five ad-layout buttons sit 120 apart at x -240 to 240. The matching empty slots are
        // shifted 60 right, at -180 to 300. Both lists gain one entry per index, so they stay the
        // same length.
        for (int i = 0; i < withAds.Length; i++)
        {
            withAds[i].transform.localPosition = new Vector3(-240 + 120 * i, -200);
            game.gameOverWithAds.Add((RectTransform)withAds[i].transform);
            var slot = Child("Layout" + i, round);
            slot.transform.localPosition = new Vector3(-180 + 120 * i, -200);
            game.gameOverWithoutAds.Add((RectTransform)slot.transform);
        }
        // Hidden at first. The lines below give it the Animator and CanvasGroup that other code
        // may drive.
        ads.video = Btn("Video", gameOver, () => game.VideoResurrection(1));
        Add<Animator>(ads.video.gameObject);
        Add<CanvasGroup>(ads.video.gameObject);
        ads.video.gameObject.SetActive(false);
        ads.videoUnderlay = Child("VideoUnderlay", gameOver);
        Add<CanvasGroup>(ads.videoUnderlay);
        Add<Animator>(ads.videoUnderlay);

        Btn("GuideOK", guide, game.GuideOK);
        Btn("GuideClose", guide, game.GuidePauseClose);
        Btn("ExitOK", exit, game.ExitOK);
        Btn("ExitClose", exit, game.ExitPauseClose);
        tutorialController.tutorialOkButton = Btn("TutorialOK", canvas, tutorialController.EndTutorial).gameObject;
        // Hidden until StartTutorial shows it. Show lists it beside the panels.
        tutorialController.tutorialOkButton.SetActive(false);

        sounds.muteMenu = new Mute { image = mute.GetComponent<Image>(), on = new Sprite { name = "Sound On" }, off = new Sprite { name = "Sound Off" } };
        // Both mute buttons share the same on and off sprites.
        sounds.muteGameOver = new Mute { image = buttons["GameOverMute"].GetComponent<Image>(), on = sounds.muteMenu.on, off = sounds.muteMenu.off };

        // Managers first; the player shows when a run starts.
        camera.SetActive(true);
        // The player and every block stay inactive. The managers wake before the canvas because
        // MainMenuScript.OnEnable, on the shown main menu, reads ScoreCounter.instance, which
        // ScoreCounter.Awake sets.
        managers.SetActive(true);
        canvas.SetActive(true);
        // One frame runs before the first command.
        Engine.Frame();
    }

    static T Add<T>(GameObject g) where T : Component => g.AddComponent<T>();

    static GameObject Root(string name)
    {
        var g = new GameObject(name);
        g.SetActive(false);
        return g;
    }

    static GameObject Child(string name, GameObject parent)
    {
        // Under a UI parent the child gets a RectTransform, which the RectTransform casts on
        // content, buttons and layout slots depend on. Elsewhere it gets a plain Transform.
        var g = parent.transform is RectTransform ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        g.transform.SetParent(parent.transform);
        return g;
    }

    GameObject Panel(string name, bool shown)
    {
        var g = Child(name, canvas);
        Add<Animator>(g);
        Add<AnimationRevertScript>(g);
        // Controls only activeSelf. The panel is still hidden while the canvas is inactive.
        g.SetActive(shown);
        return g;
    }

    Button Btn(string name, GameObject parent, Action click)
    {
        var g = Child(name, parent);
        Add<Image>(g);
        // Stores the button by name, replacing any earlier one with the same name. The listener is
        // added once per button.
        var b = buttons[name] = Add<Button>(g);
        b.onClick.AddListener(click);
        return b;
    }

    /// <summary>A box of the level: x and width are fractions of the block's width.</summary>
    static GameObject Piece(string name, GameObject parent, float x, float y, float w, float h, bool trigger, string tag = "Untagged")
    {
        // Size is carried in the scale. Inside a block root scaled 20 on x, a piece at x 0.25 with
        // width 0.05 sits 5 units from the block's centre and is 1 unit wide.
        var g = parent == null ? Root(name) : Child(name, parent);
        g.tag = tag;
        g.transform.localPosition = new Vector3(x, y);
        g.transform.localScale = new Vector3(w, h, 1);
        Add<BoxCollider2D>(g).isTrigger = trigger;
        return g;
    }

    /// <summary>A level block 20 wide; the tutorial level has the same pieces and a start, but no scene trigger.</summary>
    static GameObject Block(string name, bool level)
    {
        var root = Root(name);
        // Blocks are 20 units wide at x scale 20, which turns every x and width given to Piece
        // into a fraction of that width.
        root.transform.localScale = new Vector3(20, 1, 1);
        Add<SpriteRenderer>(root).sprite = new Sprite { name = name };
        var platforms = Child("Platforms", root);
        // Show finds blocks through this component. Its parent's name contains a slash only for
        // the registered level blocks and their clones, not for the tutorial.
        Add<MovePlatformParent>(platforms);
        // Piece already added a solid collider. This second one is a trigger, so the platform
        // receives both collision and trigger messages from Contact.
        Add<BoxCollider2D>(Piece("Platform", platforms, 0, -4, 1, 0.5f, false, "Platform")).isTrigger = true;
        // Only level blocks get the SceneTrigger, pointed at their own root.
        if (level) Add<SceneTrigger>(Piece("SceneTrigger", root, 0.25f, 0, 0.05f, 10, true)).BearingScene = root;
        var coin = Piece("Coin", root, 0.1f, -3, 0.05f, 1, true);
        Add<SpriteRenderer>(coin);
        Add<CoinTrigger>(coin);
        var trampoline = Add<TrampolineScript>(Piece("Trampoline", root, -0.2f, -3.5f, 0.05f, 0.5f, true, "Trampoline"));
        trampoline.KickoffForce = 15;
        trampoline.KickoffForceSecondSide = 12;
        var box = Piece("GravityBox", root, -0.35f, -3, 0.05f, 1, false);
        Add<GravityBoxScript>(box).rdb2 = Add<Rigidbody2D>(box);
        Add<DeathTrigger>(Piece("Death Trigger", root, 0.4f, -3.5f, 0.05f, 0.5f, true));
        Add<DeathTrigger>(Piece("Death Trigger Platform", root, -0.45f, -3.5f, 0.05f, 0.5f, true));
        // Level blocks get an End marker at x 0.45, 9 units right of centre, hidden until
        // ScenePresets.EnableEnd shows it. The tutorial gets an active Start marker instead.
        var end = Child(level ? "End" : "Start", root);
        end.transform.localPosition = new Vector3(level ? 0.45f : -0.3f, -3.25f);
        end.SetActive(!level);
        return root;
    }

    /// <summary>Runs one typed command, then one frame.</summary>
    public void Run(string line)
    {
        // Splits on whitespace but keeps a quoted run as one word without its quotes: send "Main
        // Camera" Foo yields send, Main Camera and Foo. A blank line does nothing and runs no
        // frame.
        var words = Regex.Matches(line, "\"[^\"]*\"|\\S+").Select(m => m.Value.Trim('"')).ToArray();
        if (words.Length == 0) return;
        // Every command except show needs an argument. The ArgumentException is printed by the
        // command loop.
        if (words.Length < 2 && words[0] != "show") throw new ArgumentException(words[0] + " needs an argument");
        switch (words[0])
        {
            case "click": Click(words[1]); break;
            case "touch": Contact(words[1], words.Length > 2 ? words[2] : "Player", true); break;
            case "leave": Contact(words[1], words.Length > 2 ? words[2] : "Player", false); break;
            case "send": Send(words[1], words.Length > 2 ? words[2] : throw new ArgumentException("send needs a method")); break;
            // Parses with the invariant culture, so the decimal separator is always a dot. A bad
            // number raises FormatException, which the command loop prints.
            case "drag": Drag(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
            case "wait":
                // Counts frames of 0.02 seconds: wait 1 runs 50 frames here, plus the one frame
                // every command gets at the end. A negative time runs none.
                for (int i = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / 0.02f); i > 0; i--) Engine.Frame();
                break;
            case "show": Console.Write(Show()); break;
            default: throw new ArgumentException("unknown command " + words[0]);
        }
        Engine.Frame();
    }

    /// <summary>As in Unity, a button that is disabled, not interactable or not shown takes no click.</summary>
    void Click(string name)
    {
        // Unknown names throw. A known but disabled, hidden or non-interactable button only prints
        // a notice.
        if (!buttons.TryGetValue(name, out var button)) throw new ArgumentException("no button " + name);
        if (button.isActiveAndEnabled && button.interactable) button.onClick.Invoke();
        else Console.WriteLine(name + " takes no click now");
    }

    /// <summary>The active object of that name with a collider, furthest ahead along x.</summary>
    static GameObject Ahead(string name) =>
        Object.FindObjectsOfType<Collider2D>().Select(c => c.gameObject).Where(g => g.name == name)
            .OrderBy(g => g.transform.position.x).LastOrDefault() ?? throw new ArgumentException("no active " + name);

    /// <summary>Sends the trigger or collision messages both ways; the player is first put at the object's x.</summary>
    void Contact(string name, string otherName, bool enter)
    {
        // Ahead searches only active colliders. Among same-named pooled copies it takes the one
        // with the largest x.
        var a = Ahead(name);
        var b = Ahead(otherName);
        var p = b.transform.position;
        // The player alone is moved, to the other object's x, keeping its own y and z.
        if (b == player) b.transform.position = p = new Vector3(a.transform.position.x, p.y, p.z);
        // The contact point is half the object's height from its centre, toward gravity. With
        // gravity pointing down and a height of 1, a player at y -3.25 gets a point at y -3.75.
        var point = new Vector2(p.x, p.y + Mathf.Sign(Physics2D.gravity.y) * b.transform.lossyScale.y / 2);
        foreach (var ca in a.GetComponents<Collider2D>())
            foreach (var cb in b.GetComponents<Collider2D>())
            {
                // If either collider of a pair is a trigger, only trigger messages are sent, both
                // ways, each carrying the other side's collider.
                if (ca.isTrigger || cb.isTrigger)
                {
                    a.SendMessage(enter ? "OnTriggerEnter2D" : "OnTriggerExit2D", cb);
                    b.SendMessage(enter ? "OnTriggerEnter2D" : "OnTriggerExit2D", ca);
                    continue;
                }
                // Entering sends both Enter and Stay; leaving sends only Exit. Each side gets its
                // own Collision2D naming the other object.
                foreach (var message in enter ? new[] { "OnCollisionEnter2D", "OnCollisionStay2D" } : new[] { "OnCollisionExit2D" })
                {
                    a.SendMessage(message, new Collision2D { gameObject = b, contacts = new[] { new ContactPoint2D { point = point } } });
                    b.SendMessage(message, new Collision2D { gameObject = a, contacts = new[] { new ContactPoint2D { point = point } } });
                }
            }
    }

    /// <summary>Calls a public method by name on the active object of that name, as an animation or inspector event does.</summary>
    static void Send(string name, string method) =>
        (Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name == name)
            ?? throw new ArgumentException("no active object is named " + name)).SendMessage(method);

    void Drag(float dx)
    {
        // A frame runs between begin and end drag, so per-frame code sees the moved content
        // mid-drag. Run then adds one more frame after OnEndDrag.
        carousel.OnBeginDrag(new PointerEventData());
        carousel.scrollRect.content.localPosition += new Vector3(dx, 0);
        Engine.Frame();
        carousel.OnEndDrag(new PointerEventData());
    }

    /// <summary>What the screen shows.</summary>
    public string Show()
    {
        var s = new StringBuilder();
        // Counts only objects active in the hierarchy, so a panel marked shown inside an inactive
        // parent is left out.
        s.AppendLine("Panels: " + string.Join(", ", panels.Concat(new[] { tutorialController.tutorialOkButton }).Where(p => p.activeInHierarchy).Select(p => p.name)));
        s.AppendLine($"Score: {score.scoreLabel.text}  Coins: {score.coinsLabel.text}  Countdown: {game.Timing.text}");
        s.AppendLine("Revive buttons: " + string.Join(", ", new[] { game.CoinResurrectionWind, game.VdioAdResurrectionWind, game.SeeVidoImg }
            .Select(i => i.name + (i.gameObject.activeInHierarchy ? " shown" : " hidden") + (i.material == game.NoColor ? " greyed" : ""))));
        var ps = player.GetComponent<GravityPlayerScript>();
        var sprite = player.GetComponent<SpriteRenderer>().sprite;
        // The sprite check uses Unity's object truth test, so a missing sprite prints none.
        s.AppendLine($"Player: {(player.activeSelf ? "active" : "inactive")}  x: {player.transform.position.x:0.00}  state: {ps.State}  speed: {ps.Speed:0.00}  sprite: {(sprite ? sprite.name : "none")}");
        s.AppendLine($"Gravity: {Physics2D.gravity.y:0.00}  TimeScale: {Time.timeScale}  Muted: {sounds.bounce.mute}");
        s.AppendLine("Title: " + mainMenu.transform.Find("Title").GetComponent<Image>().sprite.name);
        // FindObjectsOfType skips inactive objects, so pooled blocks that are hidden are not
        // listed. "(Clone)" is stripped from names, and x is rounded to whole units.
        s.AppendLine("Blocks: " + string.Join(", ", Object.FindObjectsOfType<MovePlatformParent>().Select(m => m.transform.parent)
            .Where(t => t.name.Contains('/')).Select(t => $"{t.name.Replace("(Clone)", "")} at x {t.position.x:0}")));
        return s.ToString();
    }
}
