/*
 * Builds the whole game scene and its prefab templates in code, leaving every sprite, sound and
 * picture blank. Build creates a scene root and a separate prefab holder, both inactive, and fills
 * every component's fields. It then activates only the root, so the scripts wake with their fields
 * already wired, while the templates under the holder stay asleep. Button files each clickable
 * object under a name in Buttons and keeps one press action per name in OnClick. Host uses these
 * to check whether a name can be tapped and what to call.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Telbetor;
using TelveVio;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's part: the game's scene and prefabs built in code, as the editor would hold them,
/// with blank art. Everything is built under an inactive root, then the root is activated, so the
/// scripts wake with their fields wired.
/// </summary>
public class GameScene
{
    /// <summary>
    /// Button name to the button objects that carry it and what a press does.
    /// </summary>
    public readonly Dictionary<string, List<GameObject>> Buttons = new Dictionary<string, List<GameObject>>();
    /// <summary>
    /// One action per name: a later Button call with the same name replaces the stored action, so
    /// every object filed under that name runs the last one registered. Both "help" objects toggle
    /// the help screen, and both "chance" objects start the same rewarded video.
    /// </summary>
    public readonly Dictionary<string, Action> OnClick = new Dictionary<string, Action>();
    /// <summary>
    /// Stays inactive from the constructor until Build has finished BuildAll.
    /// </summary>
    readonly GameObject root;
    /// <summary>
    /// Assigned in BuildAll only after the main menu's help lambda is created; the lambda reads
    /// this field when pressed, not when built, so it finds the object.
    /// </summary>
    public GameObject HelpScreen;
    /// <summary>
    /// Kept apart from Buttons: it has a trigger collider and FastForwardTouchAction instead of an
    /// entry in OnClick, so Host taps it through the engine.
    /// </summary>
    public GameObject FastForwardButton;

    /// <summary>
    /// Transform of an inactive object that is not under root, so activating root in Build leaves
    /// every template here asleep.
    /// </summary>
    readonly Transform prefabs;

    /// <summary>
    /// Private, so a scene can only come from Build; both objects are inactive from their first
    /// line so nothing added under them wakes early.
    /// </summary>
    GameScene()
    {
        root = new GameObject("Scene");
        root.SetActive(false);
        GameObject prefabRoot = new GameObject("Prefabs");
        prefabRoot.SetActive(false);
        prefabs = prefabRoot.transform;
    }

    /// <summary>
    /// The order matters: every field is set while root is inactive, and only then is root
    /// activated.
    /// </summary>
    public static GameScene Build()
    {
        GameScene scene = new GameScene();
        scene.BuildAll();
        // Activating root wakes all scripts under it in one step; objects made with active false
        // stay hidden until a script shows them.
        scene.root.SetActive(true);
        return scene;
    }

    /// <summary>
    /// Sets the parent before the active flag; an active child of an inactive parent still does not
    /// run until the parent is active in the hierarchy.
    /// </summary>
    static GameObject Make(string name, Transform parent, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// The component goes on a fresh object made by Make, so it wakes only once that object is
    /// active in the hierarchy.
    /// </summary>
    static T Add<T>(string name, Transform parent, bool active = true) where T : Component
    {
        return Make(name, parent, active).AddComponent<T>();
    }

    /// <summary>
    /// A private [SerializeField], as the inspector sets it.
    /// </summary>
    static void SetSerialized(object target, string field, object value)
    {
        // Only instance fields that are not public and are declared on the target's runtime type
        // are searched; a name that is not found makes GetField return null and the call throw.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>
    /// Makes a new object with the given name and files it under that same name.
    /// </summary>
    GameObject Button(string name, Transform parent, Action onClick, bool active = true)
    {
        return Button(Make(name, parent, active), name, onClick);
    }

    /// <summary>
    /// Works on an existing object too, adding an Image only if it has none. Callers take that
    /// Image for the sound buttons, and Host reads its fillAmount as the continue timer.
    /// </summary>
    GameObject Button(GameObject go, string name, Action onClick)
    {
        if (go.GetComponent<Image>() == null)
        {
            go.AddComponent<Image>();
        }
        // The list is created on the first use of a name, so several objects can share one name,
        // such as the two "sound" buttons.
        if (!Buttons.ContainsKey(name))
        {
            Buttons[name] = new List<GameObject>();
        }
        Buttons[name].Add(go);
        OnClick[name] = onClick;
        return go;
    }

    /// <summary>
    /// One wall shape, 1 thick (size.x) and 30 long, turned a quarter for the top and bottom.
    /// </summary>
    static BoxCollider2D Wall(string name, Transform parent, float x, float y, float turn)
    {
        // The wall is placed in world space and is 1 thick and 30 long. For example, Top at y 8.5
        // turned 90 degrees spans x from -15 to 15. Left at x -7 spans y from -15 to 15, so its
        // inner face is at x -6.5.
        BoxCollider2D wall = Add<BoxCollider2D>(name, parent);
        wall.transform.position = new Vector3(x, y, 0);
        wall.transform.eulerAngles = new Vector3(0, 0, turn);
        wall.size = new Vector2(1, 30);
        return wall;
    }

    /// <summary>
    /// Each channel is stepped by a different amount per index and wrapped into [0, 1), so the list
    /// is the same on every call. For example, with shift 0.1, index 1 gives (0.47, 0.71, 0.93) and
    /// index 2 gives (0.84, 0.32, 0.76).
    /// </summary>
    static Color[] Colors(int count, float shift)
    {
        Color[] colors = new Color[count];
        for (int i = 0; i < count; i++)
        {
            colors[i] = new Color((i * 0.37f + shift) % 1f, (i * 0.61f + shift) % 1f, (i * 0.83f + shift) % 1f);
        }
        return colors;
    }

    /// <summary>
    /// Fills an array of count new objects of a type with a parameterless constructor; it is used
    /// here for 13 empty ball sprites.
    /// </summary>
    static T[] Blank<T>(int count) where T : UnityEngine.Object, new()
    {
        T[] blank = new T[count];
        for (int i = 0; i < count; i++)
        {
            blank[i] = new T();
        }
        return blank;
    }

    void BuildAll()
    {
        Transform root = this.root.transform;
        // The camera is added first under root, before any other script.
        Add<Camera>("Main Camera", root);
        // The balls first: BallsLogicHandler.Start turns the log off before the others start.
        BuildBallsAndRows(root);

        // The field: walls just outside the screen's sides, the top, and a floor just below the
        // launch line y = -7.2, so a resting ball (radius 0.2) does not touch it. GameManager's
        // bounds read each wall's thickness from size.x.
        GameObject environment = Make("GamePlayEnvironment", root, false);
        // GameManager is added active under root while the play field it holds stays inactive.
        GameManager game = Add<GameManager>("GameManager", root);
        game.GamePlayEnvironment = environment;
        game.GamePlayEnvironment_Top = Wall("Top", environment.transform, 0, 8.5f, 90);
        game.GamePlayEnvironment_Left = Wall("Left", environment.transform, -7f, 0, 0);
        game.GamePlayEnvironment_Right = Wall("Right", environment.transform, 7f, 0, 0);
        game.GamePlayEnvironment_Bottom = Wall("Bottom", environment.transform, 0, -8f, 90);
        // _startingScore is private, so it is set by reflection; the other GameManager fields are
        // public and set directly.
        SetSerialized(game, "_startingScore", 1);
        game.BlockBreakCount = 1;
        game.scoreSets = new[] { 13, 31, 50, 71 };
        game.GamePlayBG = Make("GamePlayBG", root, false);
        game.SlideToLaunchObject = Make("SlideToLaunch", root, false);
        game.AlertYouLoseObject = Make("AlertYouLose", root, false);
        game.FirstGamePlayHelp = Make("FirstGamePlayHelp", root, false);
        game.GameOverSound = new AudioClip();
        // The fast-forward object starts hidden and needs a trigger collider so a touch on it can
        // be detected.
        FastForwardButton = Make("FastForwardButton", root, false);
        FastForwardButton.AddComponent<BoxCollider2D>().isTrigger = true;
        FastForwardButton.AddComponent<FastForwardTouchAction>();
        game.FastForwardButton = FastForwardButton;
        game.FastForwardLabel = Add<SpriteRenderer>("FastForwardLabel", root, false).gameObject;

        // The canvas itself is active; every screen under it starts inactive until the switcher or
        // a script shows it.
        Transform canvas = Make("Canvas", root).transform;
        SimpleUISwitcher switcher = Add<SimpleUISwitcher>("UISwitcher", root);
        // Host.Show looks up the current screen by name here, so any screen the switcher can
        // activate needs an entry. Help and Shop have none and are reported as overlays.
        switcher.MenuScreens = new Dictionary<string, GameObject>();
        AudioManager audio = Add<AudioManager>("AudioManager", root);
        AdsManager ads = Add<AdsManager>("AdsManager", root);
        ShopManager shop = Add<ShopManager>("ShopManager", root);
        SocialManager social = Add<SocialManager>("SocialManager", root);
        NativeShare share = Add<NativeShare>("NativeShare", root);
        Add<TelbetorDemo>("TelbetorDemo", root);
        // GetField with no flags finds only public instance fields; each named field gets its own
        // AudioSource on the AudioManager object.
        foreach (string field in new[] { "AudioEffectSource", "BallHitAudioEffectSource", "LaserAudioEffectSource", "NumberOfCoinsBallPlusAudioSource", "SpreadBallAudioEffectSource", "TimerOneMoreChance", "CoinIncreaseCounter", "CoinCollection", "ExplodeSource" })
        {
            typeof(AudioManager).GetField(field).SetValue(audio, audio.gameObject.AddComponent<AudioSource>());
        }
        audio.ButtonClickSound = new AudioClip();
        audio.BallObjectHitSound = new AudioClip();
        audio.SoundOn = new Sprite();
        audio.SoundOff = new Sprite();
        // One sprite object is shared by AdsManager and the main menu, pause and game-over
        // screens.
        Sprite noAdsDisabled = new Sprite();
        ads.noAdsDisabledSprite = noAdsDisabled;

        switcher.MenuScreens["FakeSplash"] = Make("FakeSplash", canvas, false);

        GameObject menu = Make("MainMenu", canvas, false);
        switcher.MenuScreens["MainMenu"] = menu;
        MainMenuScreen mainMenu = menu.AddComponent<MainMenuScreen>();
        mainMenu.CoinText = Add<Text>("CoinText", menu.transform);
        // Each Button call wires a press to a method on a script created above, so tapping "gdpr"
        // in Host calls ShowGDPR directly.
        mainMenu.GDPRbutton = Button("gdpr", menu.transform, mainMenu.ShowGDPR);
        mainMenu.ShopIcon = Button("shop", menu.transform, shop.OpenShopScreen);
        mainMenu.ShopIcon.AddComponent<Animator>();
        mainMenu.BuyNoAdsButton = Button("noads", menu.transform, shop.BuyNoAds);
        mainMenu.NoAdsSpriteDisabled = noAdsDisabled;
        // The sound button's Image is handed to AudioManager, with an overlay Image as its child.
        audio.SoundButton = Button("sound", menu.transform, audio.ToggleSound).GetComponent<Image>();
        audio.MusicOffLineObj = Add<Image>("MusicOffLine", audio.SoundButton.transform);
        Button("play", menu.transform, game.StartGamePlay);
        Button("rate", menu.transform, mainMenu.Rate);
        Button("leaderboard", menu.transform, social.LeaderBoard);
        Button("share", menu.transform, share.Share);
        social.TelbetorFacebookObject = Button("facebook", menu.transform, social.TelbetorFacebook);
        social.TelbetorTwitterObject = Button("twitter", menu.transform, social.TelbetorTwitter);
        social.RensaRixFacebookObject = Button("rensarix", menu.transform, social.DoThisForRensaRixFacebook);
        // Toggles rather than opens, so pressing help twice hides the help screen again.
        Button("help", menu.transform, () => HelpScreen.SetActive(!HelpScreen.activeSelf));

        HelpScreen = Make("Help", canvas, false);
        HelpScreen help = HelpScreen.AddComponent<HelpScreen>();
        help.HowToPlayScroll = Add<ScrollRect>("HowToPlay", HelpScreen.transform);
        help.HelpPage1 = Add<Image>("HelpPage1", help.HowToPlayScroll.transform);
        help.HelpPage2 = Add<Image>("HelpPage2", help.HowToPlayScroll.transform);
        // A second "help" object inside the help screen lets it close itself; Host's tap works if
        // either one is active.
        Button("help", HelpScreen.transform, () => HelpScreen.SetActive(!HelpScreen.activeSelf));

        GameObject play = Make("Gameplay", canvas, false);
        switcher.MenuScreens["Gameplay"] = play;
        GamePlayScreen gamePlay = play.AddComponent<GamePlayScreen>();
        // Made with a RectTransform from the start so its anchored position can be set; the
        // constructor does not set a parent, so it is parented on the next line.
        GameObject topBar = new GameObject("TopBar", typeof(RectTransform));
        topBar.transform.parent = play.transform;
        ((RectTransform)topBar.transform).anchoredPosition = new Vector2(0, -100);
        topBar.AddComponent<NotchHandler>();
        gamePlay.CoinText = Add<Text>("CoinText", topBar.transform);
        gamePlay.CurrentScoreText = Add<Text>("CurrentScoreText", topBar.transform);
        gamePlay.HighScoreText = Add<Text>("HighScoreText", topBar.transform);
        Button("pause", topBar.transform, game.TogglePauseAndPlay);

        GameObject pause = Make("Pause", canvas, false);
        switcher.MenuScreens["Pause"] = pause;
        PauseScreen pauseScreen = pause.AddComponent<PauseScreen>();
        pauseScreen.BuyNoAdsButton = Button("noads", pause.transform, shop.BuyNoAds);
        pauseScreen.NoAdsSpriteDisabled = noAdsDisabled;
        // The pause screen gets its own sound button, which is handed to AudioManager as the
        // second button and overlay.
        audio.SoundButton1 = Button("sound", pause.transform, audio.ToggleSound).GetComponent<Image>();
        audio.MusicOffLineObj1 = Add<Image>("MusicOffLine", audio.SoundButton1.transform);
        Button("pause", pause.transform, game.TogglePauseAndPlay);
        Button("home", pause.transform, () => switcher.ActivateScreen("MainMenu"));
        Button("restart", pause.transform, game.ReloadGamePlay);

        GameObject over = Make("GameOver", canvas, false);
        switcher.MenuScreens["GameOver"] = over;
        GameOverScreen gameOver = over.AddComponent<GameOverScreen>();
        gameOver.CurrentScoreText = Add<Text>("CurrentScoreText", over.transform);
        gameOver.HighScoreText = Add<Text>("HighScoreText", over.transform);
        GameObject square = new GameObject("SquarePosition", typeof(RectTransform));
        square.transform.parent = over.transform;
        gameOver.TelbeTorSquarePosition = (RectTransform)square.transform;
        // Two objects start hidden under one name and run the same action; Host.Show reports
        // whichever of them is active, checking GetOneMoreChance first.
        gameOver.GetOneMoreChance = Button("chance", over.transform, ads.OneMoreChanceRewardedVideo, false);
        gameOver.ContinuePlaying = Button("chance", over.transform, ads.OneMoreChanceRewardedVideo, false);
        gameOver.Icons = Make("Icons", over.transform, false);
        gameOver.BuyNoAdsButton = Button("noads", over.transform, shop.BuyNoAds);
        gameOver.NoAdsSpriteDisabled = noAdsDisabled;
        Button("replay", gameOver.Icons.transform, game.ReloadGamePlay);
        Button("home", gameOver.Icons.transform, () => switcher.ActivateScreen("MainMenu"));
        Button("share", gameOver.Icons.transform, share.Share);
        Button("leaderboard", gameOver.Icons.transform, social.LeaderBoard);
        Button("shop", gameOver.Icons.transform, shop.OpenShopScreen);
        // The coin video offer starts hidden, and AdsManager keeps the object to show it later.
        ads.VideoCoinObject = Button("gameovervideo", over.transform, ads.GetCoinsByWatchingAVideoInGameOver, false);
        shop.YouWon20CoinsObject = Add<Text>("YouWon20Coins", over.transform, false).gameObject;

        shop.ShopScreen = Make("Shop", canvas, false);
        shop.ShopScreen.AddComponent<ShopScreen>().CoinText = Add<Text>("CoinText", shop.ShopScreen.transform);
        Button("closeshop", shop.ShopScreen.transform, shop.CloseShopScreen);
        Button("video", shop.ShopScreen.transform, ads.GetCoinsByWatchingAVideo);
        Button("unlockall", shop.ShopScreen.transform, shop.BuyUnlockAll);
        // Three share balls, each with a hidden selection marker as its child, sit under the shop
        // screen; the colours are indexed the same way.
        social.ColorObtainedAfterSharing = Colors(3, 0.5f);
        social.BallInShare = new GameObject[3];
        social.SelectedInShare = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            social.BallInShare[i] = Make("BallInShare" + i, shop.ShopScreen.transform, false);
            social.SelectedInShare[i] = Make("SelectedInShare" + i, social.BallInShare[i].transform, false);
        }
    }

    void BuildBallsAndRows(Transform root)
    {
        // Built before GameManager in BuildAll, so its scripts wake before those added later.
        BallsLogicHandler balls = Add<BallsLogicHandler>("BallsLogicHandler", root);
        balls.BallsParent = Make("BallsParent", root);
        balls.waitTime = 0.08f;
        balls.BallColors = Colors(10, 0.1f);
        // Thirteen empty sprites, beside ten ball colours.
        balls._ballSprites = Blank<Sprite>(13);
        balls.BallPlusSound = new AudioClip();
        balls.ArrowObject = Make("Arrow", root);
        // The arrow's five path dots are created as SpriteRenderer children and stored in order in
        // PathInArrow.
        balls.ArrowObject.AddComponent<Arrow>().PathInArrow = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            balls.ArrowObject.GetComponent<Arrow>().PathInArrow[i] = Add<SpriteRenderer>("Dot" + i, balls.ArrowObject.transform).gameObject;
        }
        // Text templates sit under the inactive prefab holder, like the ball, row and item
        // templates below.
        balls.NumberOfTextPrefab = Add<TextMesh>("NumberOfBallsText", prefabs);
        balls.NumberOfNewBallsTextPrefab = Add<TextMesh>("NumberOfNewBallsText", prefabs);

        // The ball: no gravity, and a force of maxSpeed over one physics step gives 20 units a
        // second.
        Ball ball = Add<Ball>("Ball", prefabs);
        ball.gameObject.AddComponent<Rigidbody2D>().gravityScale = 0;
        ball.gameObject.AddComponent<CircleCollider2D>().radius = 0.2f;
        ball.gameObject.AddComponent<SpriteRenderer>();
        ball.maxSpeed = 1000f;
        // The pool copies the Ball template; its spawn and shortage counts are set as given.
        SimpleObjectPool pool = Add<SimpleObjectPool>("SimpleObjectPool", root);
        pool.PrefabToInstantiate = ball;
        pool.NumberOfItemsToSpawn = 20;
        pool.NumberOfItemsShortage = 10;

        RowLogicHandler rows = Add<RowLogicHandler>("RowLogicHandler", root);
        rows.RowPrefab = Add<Row>("Row", prefabs);
        rows.LinePositions = new[] { 7f, 5.2f, 3.4f, 1.6f, -0.2f, -2f, -3.8f, -5.6f };
        Obstacle block = Add<Obstacle>("Obstacle", prefabs);
        block.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(1.7f, 1.7f);
        block.ObstacleSprite = Add<SpriteRenderer>("Sprite", block.transform);
        block.NumberText = Add<TextMesh>("Number", block.transform);
        // The particle object starts hidden under the block.
        block.particle = Add<ParticleSystem>("Particle", block.transform, false);
        block.StartColors = Colors(6, 0.2f);
        block.NumberTextColors = Colors(6, 0.7f);

        // The ball-plus pickup is a trigger, so balls pass through it rather than bounce.
        BallPlusPowerup ballPlus = Add<BallPlusPowerup>("BallPlus", prefabs);
        CircleCollider2D ballPlusTrigger = ballPlus.gameObject.AddComponent<CircleCollider2D>();
        ballPlusTrigger.radius = 0.35f;
        ballPlusTrigger.isTrigger = true;
        Add<SpriteRenderer>("Ring", ballPlus.transform);
        Misc pickUpBall = Add<Misc>("PickUpBall", prefabs);
        pickUpBall.isPickupBall = true;
        // Unlike the ball, the pickup ball has gravity, so it falls.
        pickUpBall.gameObject.AddComponent<Rigidbody2D>().gravityScale = 2;
        pickUpBall.gameObject.AddComponent<SpriteRenderer>();
        ballPlus.PickUpBall = pickUpBall.gameObject;

        CoinPowerup coin = Add<CoinPowerup>("Coin", prefabs);
        CircleCollider2D coinTrigger = coin.gameObject.AddComponent<CircleCollider2D>();
        coinTrigger.radius = 0.35f;
        coinTrigger.isTrigger = true;
        coin.gameObject.AddComponent<SpriteRenderer>();
        // The order matters: RowLogicHandler indexes this array by the saved slot type, with 0 a
        // block, 1 ball-plus and 2 a coin.
        rows.RowItemPrefabs = new BaseRowItem[] { block, ballPlus, coin };
    }
}
