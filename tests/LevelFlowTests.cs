/*
 * Drives whole scenes through the engine host and checks level flow, rewards, cameras, results
 * screens and scenery. Each test builds or registers a scene from named objects and components,
 * loads it, and advances frames with Tick. It then asserts on UI text, active panels,
 * Time.timeScale, PlayerPrefs keys, the active scene name and the music clip. The helpers below
 * reach the LevelManager's canvas by path, so tests press buttons and read labels the same way.
 * The base class clears statics before and after each test, so values such as EffectSystem
 * multipliers start from 1 in every test.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

// Jobs 25-30: level flow, briefing rewards, animator level UI, camera, results screens, effects and scenery.
public class LevelFlowTests : GameTest
{
    /// <summary>
    /// Each access searches by name again, so after a reload it refers to the new scene's manager
    /// rather than a destroyed one.
    /// </summary>
    static GameObject Manager => GameObject.Find("LevelManager");
    /// <summary>
    /// Paths are relative to the manager's Canvas child and must match the names LevelScene builds.
    /// </summary>
    static Transform Ui(string path) => Manager.transform.Find("Canvas/" + path);
    static string Txt(string path) => Ui(path).GetComponent<Text>().text;
    /// <summary>
    /// activeSelf is the object's own flag and ignores whether its parents are active.
    /// </summary>
    static bool Shown(string path) => Ui(path).gameObject.activeSelf;
    static void Press(string path) => Click(Manager, "Canvas/" + path);
    static string Scene => SceneManager.GetActiveScene().name;
    /// <summary>
    /// Reads the clip name of the sound manager's second AudioSource; the null-conditional yields
    /// null when no clip is set.
    /// </summary>
    static string Music => Singleton<SoundManager>.Instance.GetComponents<AudioSource>()[1].clip?.name;

    /// <summary>
    /// Compares by distance rather than per axis, and the failure message shows both vectors.
    /// </summary>
    static void Near(Vector3 want, Vector3 got, float eps) => Assert.True(Vector3.Distance(want, got) < eps, $"{want} != {got}");

    static void Add<T>(GameObject root, string paths) where T : Component
    {
        // Paths are split on spaces, so none may contain one; At creates missing parents and
        // reuses a component already on the object.
        foreach (string path in paths.Split(' ')) At<T>(root, "Canvas/" + path);
    }

    // Loads level_N built as the scene holds it: the Level with its target, the player, the LevelManager's Canvas.
    static void LevelScene(int n)
    {
        // The player tank is prepared outside the builder, while the builder runs on every load of
        // level_N, so Replay yields a fresh LevelManager.
        Builders.PlayerTank();
        EngineHost.SetBuildScenes("menu", "level_" + n);
        EngineHost.RegisterScene("level_" + n, () =>
        {
            // The building at (0, 6, 0) is the level's target; Job25 completes the level by
            // deactivating it.
            Builders.Level(Builders.Building(new Vector3(0, 6, 0)).gameObject);
            Go("PlayerCreator").AddComponent<PlayerCreator>();
            GameObject m = Go("LevelManager");
            // "PanelText/TextBrifing" and "PanelText/Panel/TextBriefing" are separate objects: the
            // first later shows "MISSION COMPLETE", the second the briefing.
            Add<Image>(m, "ImageFade PanelPause/Fade PanelGameOver/Fade PanelText/Fade PanelAdvertising/Fade");
            Add<Text>(m, "PanelPause/Panel/TextLevel PanelGameOver/Panel/ButtonMoney/Text Money/Text PanelText/TextBrifing PanelText/Panel/TextHeader PanelText/Panel/TextBriefing PanelAdvertising/Text");
            Add<Button>(m, "PauseButton PanelPause/Panel/ButtonExit PanelPause/Panel/ButtonReplay PanelPause/Panel/ButtonPlay PanelGameOver/Panel/ButtonExit PanelGameOver/Panel/ButtonMove PanelGameOver/Panel/ButtonMoney PanelText/Panel/ButtonDoubleMoney PanelText/Panel/ButtonDAMAGE PanelText/Panel/ButtonStart");
            Add<FadeImage>(m, "ImageFade");
            Add<PanelPause>(m, "PanelPause");
            Add<PanelGameOver>(m, "PanelGameOver");
            Add<ManagerMoney>(m, "Money");
            Add<TextBrifingManager>(m, "PanelText");
            Add<PanelAd>(m, "PanelAdvertising");
            m.AddComponent<LevelManager>();
        });
        // The two ticks let the loaded scene start up before a test reads the UI.
        SceneManager.LoadScene("level_" + n);
        Tick(2);
    }

    static void StartMission()
    {
        Press("PanelText/Panel/ButtonStart");
        // 30 ticks of 0.02 s give 0.6 s for the panel to close and time to resume.
        Tick(30);
    }

    [Fact]
    public void Job25_LevelFlow()
    {
        // Making level 3 the saved progress lets completion at the end raise it to 4.
        PlayerPrefs.SetInt("PROGRESSLEVEL", 3);
        LevelScene(3);
        Assert.Equal(new[] { "MISSION 3", ">> Destroy the base <<", "Level: 3" }, new[] { Txt("PanelText/Panel/TextHeader"), Txt("PanelText/Panel/TextBriefing"), Txt("PanelPause/Panel/TextLevel") });
        // Time stays frozen while the briefing shows, and exactly one analytics event, LEVEL_3,
        // has been logged.
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(new[] { unity_analytics.EventName.LEVEL_3 }, unity_analytics.Instance.events);
        bool started = false;
        // The callback records whether time already runs when it fires, so the assert below checks
        // that Start restores timeScale before invoking it.
        Ui("PanelText").GetComponent<TextBrifingManager>().ShowPanel("Destroy the base", 3, () => started = Time.timeScale == 1);
        StartMission();
        Assert.True(started);
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("PanelText/Panel"));

        Press("PauseButton");
        Assert.True(Shown("PanelPause/Panel"));
        Assert.Equal(0, Time.timeScale);
        // Time is back to 1 only after 60 ticks, so resuming is checked after a delay rather than
        // at once.
        Press("PanelPause/Panel/ButtonPlay");
        Tick(60);
        Assert.Equal(1, Time.timeScale);
        Press("PauseButton");
        Press("PanelPause/Panel/ButtonReplay");
        GameObject before = Manager;
        Tick(120);
        // Unity's == treats a destroyed object as null, proving Replay replaced the manager rather
        // than reusing it.
        Assert.True(before == null);
        Assert.Equal("level_3", Scene);

        Press("PanelText/Panel/ButtonStart");
        // Hiding the target makes the next tick count the mission as won.
        GameObject.Find("Building").SetActive(false);
        Tick();
        Assert.Equal(4, PlayerPrefs.GetInt("PROGRESSLEVEL"));
        Assert.Equal("MISSION COMPLETE", Txt("PanelText/TextBrifing"));
        Tick(300);
        // 300 ticks are 6 s at 0.02 s per frame, enough for the fade before next_level loads.
        Assert.Equal("next_level", Scene);
    }

    [Fact]
    public void LevelManager_ContinueForMoneyDoublesThePriceAndRefusesShortMoney()
    {
        // Trace: the first continue costs 1000 and leaves 1500; the second costs 2000, which is
        // more than 1500, so the money button is disabled and ButtonMove revives instead.
        PlayerPrefs.SetInt("MONEY", 2500);
        LevelScene(2);
        StartMission();
        // The tank is the first child of the Player object under Level.
        GameObject tank = GameObject.Find("Level").transform.Find("Player").GetChild(0).gameObject;
        void Die()
        {
            tank.SetActive(false);
            Messenger.Broadcast("DestroyPlayer");
            // 200 ticks are 4 s, the wait before the game-over panel shows.
            Tick(200);
            Assert.True(Shown("PanelGameOver/Panel"));
        }

        Die();
        Assert.Contains(unity_analytics.EventName.Death, unity_analytics.Instance.events);
        Assert.Equal("1000", Txt("PanelGameOver/Panel/ButtonMoney/Text"));
        Press("PanelGameOver/Panel/ButtonMoney");
        Assert.True(tank.activeSelf);
        // Money is spent both in PlayerPrefs and on the Money label.
        Assert.Equal(1500, PlayerPrefs.GetInt("MONEY"));
        Assert.Equal("1500", Txt("Money/Text"));
        Assert.True(Shown("PanelText/Panel"));
        StartMission();

        Die();
        Assert.Equal("2000", Txt("PanelGameOver/Panel/ButtonMoney/Text"));
        Assert.False(Ui("PanelGameOver/Panel/ButtonMoney").GetComponent<Button>().interactable);
        // ButtonMove revives the tank without spending money.
        Press("PanelGameOver/Panel/ButtonMove");
        Tick(2);
        Assert.True(tank.activeSelf);
        StartMission();

        Die();
        // With 1500 left against a 2000 price the press changes nothing: the tank stays dead and
        // money stays 1500.
        Press("PanelGameOver/Panel/ButtonMoney");
        Assert.False(tank.activeSelf);
        Assert.Equal(1500, PlayerPrefs.GetInt("MONEY"));
        Press("PanelGameOver/Panel/ButtonExit");
        Tick(60);
        Assert.Equal("game_over", Scene);
    }

    [Fact]
    public void LevelManager_ProgressRisesOnlyWhenTheLevelIsTheSavedOne()
    {
        // (level done, progress after): no key counts as 1, an older level leaves it, the saved one raises it.
        foreach (var (level, want) in new[] { (2, 0), (1, 2), (1, 2), (2, 3) })
        {
            // PlayerPrefs carry across iterations while each LevelScene reloads the level. Trace:
            // with no key, finishing level 2 leaves GetInt at 0; level 1 raises it to 2; level 1
            // again keeps 2; level 2 raises it to 3.
            LevelScene(level);
            // NextLevel is broadcast straight away, without pressing Start.
            Messenger.Broadcast("NextLevel");
            Assert.Equal(want, PlayerPrefs.GetInt("PROGRESSLEVEL"));
        }
    }

    [Fact]
    public void Constants_SetLastScene_KeepsTheDigitsOfTheName()
    {
        Constants.set_last_scene("level_12");
        Assert.Equal(12, Constants.get_number_last_loaded_scene());
        Assert.Equal("level_12", Constants.get_last_loaded_scene());
    }

    [Fact]
    public void Job26_BriefingRewards()
    {
        LevelScene(1);
        // Each press is followed by two ticks before the next, and the base class resets both
        // multipliers to 1 beforehand.
        Press("PanelText/Panel/ButtonDoubleMoney");
        Tick(2);
        Press("PanelText/Panel/ButtonDAMAGE");
        Tick(2);
        Assert.Equal(2, EffectSystem.ADD_DOLLAR_2X);
        Assert.Equal(1.5f, EffectSystem.ADD_DAMAGE_2);
        // Both reward buttons are disabled after one use.
        Assert.False(Ui("PanelText/Panel/ButtonDoubleMoney").GetComponent<Button>().interactable);
        Assert.False(Ui("PanelText/Panel/ButtonDAMAGE").GetComponent<Button>().interactable);
    }

    [Fact]
    public void Job27_AnimatorLevelUi()
    {
        // Trace: 2700 pays 1000 (1700 left), then 1500 (200 left); the third price, 2000, is
        // refused.
        PlayerPrefs.SetInt("MONEY", 2700);
        PlayerPrefs.SetInt("PROGRESSLEVEL", 2);
        GlobalSettingsFunction ui = null;
        Pause pause = null;
        // This level uses the Animator-driven GlobalSettingsFunction and Pause instead of
        // LevelManager.
        EngineHost.SetBuildScenes("level_2");
        // The builder writes ui and pause on each load, so after reload_level both name the new
        // scene's components.
        EngineHost.RegisterScene("level_2", () =>
        {
            GameObject canvas = Go("Canvas");
            canvas.AddComponent<Animator>();
            ui = canvas.AddComponent<GlobalSettingsFunction>();
            ui.m_manager_money = At<ManagerMoney>(canvas, "Money");
            At<Text>(canvas, "Money/Text");
            ui.m_button_buy_life_for_money = At<Button>(canvas, "ButtonLife");
            At<Text>(canvas, "ButtonLife/Text");
            pause = canvas.AddComponent<Pause>();
            pause.m_fade_pause_image = At<Image>(canvas, "FadePause");
            pause.m_transform_panel_pause = At<Animator>(canvas, "PanelPause").transform;
        });
        SceneManager.LoadScene("level_2");
        Tick(2);
        int lives = 0;
        // Counts pl1_rest_life broadcasts, one per paid life.
        Messenger.AddListener("pl1_rest_life", () => lives++);
        Animator animator = ui.GetComponent<Animator>();

        Messenger.Broadcast("DestroyPlayer");
        // DestroyPlayer moves the canvas animator to ShowContinue.
        Assert.Equal("ShowContinue", animator.currentState);
        // 1000, then 1500; 2000 is more than is left.
        for (int i = 0; i < 3; i++) ui.buy_life_for_money();
        Assert.Equal(2, lives);
        // The manager's in-memory Money and the stored MONEY must agree after the purchases.
        Assert.Equal(200, ui.m_manager_money.Money);
        Assert.Equal(200, PlayerPrefs.GetInt("MONEY"));
        Messenger.Broadcast("NextLevel");
        Assert.Equal("NextLevel", animator.currentState);

        // Down and up before the same tick simulate one press of the virtual Pause button.
        CrossPlatformInputManager.SetButtonDown("Pause");
        CrossPlatformInputManager.SetButtonUp("Pause");
        Tick();
        Assert.Equal(0, Time.timeScale);
        // Pausing shows the panel and the fade image and plays the panel's deployment_pause_menu
        // state.
        Assert.True(pause.m_transform_panel_pause.gameObject.activeSelf && pause.m_fade_pause_image.enabled);
        Assert.Equal("deployment_pause_menu", pause.m_transform_panel_pause.GetComponent<Animator>().currentState);
        CrossPlatformInputManager.SetButtonDown("pause_play");
        CrossPlatformInputManager.SetButtonUp("pause_play");
        Tick();
        Assert.Equal(1, Time.timeScale);
        // pause_play undoes all three: time runs, and both panel and fade are hidden.
        Assert.False(pause.m_transform_panel_pause.gameObject.activeSelf || pause.m_fade_pause_image.enabled);

        GlobalSettingsFunction old = ui;
        ui.reload_level();
        Tick();
        // old compares equal to null once destroyed, while ui was reassigned by the rerun builder.
        Assert.True(old == null && ui != null);
        ui.go_to_next_level();
        Tick();
        // Progress rises from the saved 2 to 3 before next_level loads.
        Assert.Equal(3, PlayerPrefs.GetInt("PROGRESSLEVEL"));
        Assert.Equal("next_level", Scene);
        ui.go_to_main_menu();
        Tick();
        Assert.Equal("game_over", Scene);
    }

    // The example's camera rig on a 40 by 40 Tiled map reaching from (-20, 20) to (20, -20).
    static GameObject CameraRig()
    {
        GameObject map = Go("TiledMap");
        // 40 pixels wide and high placed at (-20, 20), the map spans x from -20 to 20 and y from
        // 20 down to -20.
        map.transform.position = new Vector3(-20, 20, 0);
        var tiled = map.AddComponent<Tiled2Unity.TiledMap>();
        tiled.MapWidthInPixels = tiled.MapHeightInPixels = 40;
        map.AddComponent<TiledMapStates>();
        GameObject rig = Go("CameraRig");
        GameObject cam = Child(rig, "Pivot/Main Camera");
        // The tag lets Camera.main find this camera.
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        // SetSerialized fills a serialized field that the test cannot assign directly.
        EngineHost.SetSerialized(rig.AddComponent<AutoFollowCamScript>(), "m_tiled_map_transform", map.transform);
        return rig;
    }

    [Fact]
    public void Job28_Camera()
    {
        Builders.PlayerTank();
        GameObject rig = null;
        PixelPerfectCam pixel = null;
        EngineHost.Build(() =>
        {
            rig = CameraRig();
            Builders.Level();
            Go("PlayerCreator").AddComponent<PlayerCreator>().transform.position = new Vector3(1.01f, 0, 0);
            GameObject cam = Go("PixelCam");
            cam.AddComponent<Camera>();
            pixel = cam.AddComponent<PixelPerfectCam>();
        });
        // The tank only exists after the build, so the follow target is set afterwards.
        pixel.followTarget = GameObject.Find("Level").transform.Find("Player").GetChild(0).gameObject;
        Tick(200);
        // 720 px at 5 units rounds to 70 px per unit; the rig looks 2 units ahead along the gun.
        Assert.Equal(360f / 70, Camera.main.orthographicSize, 4);
        // The eased step stops once it rounds to under a pixel.
        Near(new Vector3(1.01f, 2, 0), rig.transform.position, 0.1f);
        // 1280 by 720 over 480 by 320 gives a factor of 2: 64 px per unit, 1.01 snaps to 65 / 64.
        Camera pixel_cam = pixel.GetComponent<Camera>();
        // 720 px high at 64 px per unit gives a half-height of 720 / 2 / 64 = 5.625.
        Assert.Equal(5.625f, pixel_cam.orthographicSize);
        Assert.Equal(65f / 64, pixel_cam.transform.position.x);
        // 2560 by 1280: the smaller factor 4 gives (640 / 4) / 32.
        EngineHost.SetScreen(2560, 1280);
        // One tick is enough for the pixel camera to pick up the new screen size.
        Tick();
        Assert.Equal(5f, pixel_cam.orthographicSize);
    }

    [Fact]
    public void AutoFollowCam_ClampsTheViewToEachMapEdge()
    {
        // The target gets a turret/gun child because the rig looks ahead along the gun.
        GameObject rig = null, target = null;
        EngineHost.Build(() =>
        {
            rig = CameraRig();
            target = Go("Target");
            Child(target, "turret/gun");
        });
        Tick();
        // The rig only follows a transform handed to it through this message.
        Messenger<Transform>.Broadcast("SetTrsfToCam", target.transform);
        // hh ≈ 5.143 and hw ≈ 9.143 are the half height and half width of the 1280 by 720 view.
        float hh = 360f / 70, hw = hh * 1280 / 720;
        target.transform.position = new Vector3(-100, 100, 0);
        Tick(100);
        // At a far top-left target the view's edges meet the map's: the centre is (-20 + 9.143, 20
        // - 5.143) ≈ (-10.857, 14.857).
        Near(new Vector3(-20 + hw, 20 - hh, 0), rig.transform.position, 1e-3f);
        target.transform.position = new Vector3(100, -100, 0);
        Tick(100);
        Near(new Vector3(20 - hw, -20 + hh, 0), rig.transform.position, 1e-3f);
    }

    /// <summary>
    /// Registers next_level again on each call and returns the NextScene created by the builder.
    /// </summary>
    static NextScene NextLevelScreen()
    {
        NextScene screen = null;
        EngineHost.RegisterScene("next_level", () =>
        {
            GameObject c = Go("Canvas");
            At<Image>(c, "ImageFade");
            At<FadeImage>(c, "ImageFade");
            foreach (string b in new[] { "ButtonExit", "ButtonReplay", "ButtonNext" }) At<Button>(c, "PanelNextLevel/" + b);
            screen = c.AddComponent<NextScene>();
            screen.m_text_score = At<Text>(c, "Score");
            screen.m_text_total_score = At<Text>(c, "TotalScore");
            screen.m_text_gold = At<Text>(c, "Gold");
            screen.m_text_total_gold = At<Text>(c, "TotalGold");
        });
        SceneManager.LoadScene("next_level");
        Tick(2);
        return screen;
    }

    [Fact]
    public void Job29_ResultsScreens()
    {
        Constants.set_last_scene("level_4");
        Constants.ScoreLevel = 1200;
        Constants.GoldLevel = 300;
        // The total score is stored as a string, while money is an int.
        PlayerPrefs.SetString("SCORE", "56000");
        PlayerPrefs.SetInt("MONEY", 4300);
        NextScene next = NextLevelScreen();
        // 150 ticks (3 s) pass before the four texts are read.
        Tick(150);
        var want = new[] { "1200", "56000", "300", "4300" };
        Assert.Equal(want, new[] { next.m_text_score.text, next.m_text_total_score.text, next.m_text_gold.text, next.m_text_total_gold.text });
        Assert.Equal("Success_2", Music);
        Click(next.gameObject, "PanelNextLevel/ButtonNext");
        Tick(60);
        // Next stores level_5, the one after level_4, as the scene to load later and opens
        // tank_shop first.
        Assert.Equal("level_5", Singleton<NextLoadScene>.Instance.NextScene);
        Assert.Equal("tank_shop", Scene);

        GameOver over = null;
        EngineHost.Build(() =>
        {
            over = Go("GameOver").AddComponent<GameOver>();
            over.m_text_score = At<Text>(over.gameObject, "Score");
            over.m_text_total_score = At<Text>(over.gameObject, "TotalScore");
            over.m_text_gold = At<Text>(over.gameObject, "Gold");
            over.m_text_total_gold = At<Text>(over.gameObject, "TotalGold");
        });
        Tick();
        // The game-over screen shows the same four figures and plays Fail_1 instead of Success_2.
        over.update_score_and_gold();
        Tick(100);
        Assert.Equal(want, new[] { over.m_text_score.text, over.m_text_total_score.text, over.m_text_gold.text, over.m_text_total_gold.text });
        Assert.Equal("Fail_1", Music);
    }

    [Fact]
    public void NextScene_ReplayEscape_AndNextAfterLastLevelOpensCongratulation()
    {
        // After level_14, Next opens congratulation rather than a further level, as checked below.
        Constants.set_last_scene("level_14");
        NextScene next = NextLevelScreen();
        Click(next.gameObject, "PanelNextLevel/ButtonReplay");
        Tick(60);
        Assert.Equal("level_14", Scene);
        NextLevelScreen();
        // Escape on the results screen goes back to menu.
        EngineHost.PressKey(KeyCode.Escape);
        Tick(60);
        Assert.Equal("menu", Scene);

        GameObject congratulation = null;
        EngineHost.RegisterScene("congratulation", () =>
        {
            congratulation = Go("Congratulation");
            At<Image>(congratulation, "ImageFade");
            At<FadeImage>(congratulation, "ImageFade");
            At<Button>(congratulation, "ButtonBack");
            congratulation.AddComponent<Congratulation>();
        });
        Click(NextLevelScreen().gameObject, "PanelNextLevel/ButtonNext");
        // 200 ticks give the fade time to finish before congratulation loads.
        Tick(200);
        Assert.Equal("congratulation", Scene);
        Assert.Equal("Monolith", Music);
        Click(congratulation, "ButtonBack");
        Tick(60);
        Assert.Equal("menu", Scene);
    }

    [Fact]
    public void Job30_EffectsAndScenery()
    {
        // A fixed seed keeps the random parts of the sparkles and lightning the same on every run.
        Random.InitState(3);
        // With the language set to Russian, TextTransfer shows m_ru_string.
        EngineHost.Language = SystemLanguage.Russian;
        EngineHost.RegisterPrefab("Prefabs/Tank/Bullet", Builders.BulletPrefab());
        GameObject trail = EngineHost.NewPrefab("Trails");
        trail.tag = "Trail";
        // A 1 s lifetime makes the trails vanish within the later ticks.
        Builders.Sprited<Trails>(trail).TimeLeft = 1;
        EngineHost.RegisterPrefab("Prefabs/Tank/Trails", trail);
        GameObject tank = null, spark = null;
        HideObject crater = null;
        PoolSetup pools = null;
        Text label = null;
        Animator[] bolts = null;
        GameObject[] frames = null;
        EngineHost.Build(() =>
        {
            pools = Go("Pools").AddComponent<PoolSetup>();
            tank = Go("Tank");
            tank.tag = "Player";
            // At a speed of 2.1 the engine pitch is 1.04; at rest it settles to 0.5.
            tank.AddComponent<Rigidbody2D>().velocity = new Vector2(2.1f, 0);
            tank.AddComponent<TankEngineSound>();
            Child(tank, "trails").AddComponent<CreationTrails>().TrailsTank = trail;
            crater = Builders.Sprited<HideObject>(Go("Crater"));
            // Trace: life 1 s plus hide 1 s; at 76 ticks (1.52 s) it is mid-fade, and at 116 ticks
            // (2.32 s) it is gone.
            crater.m_time_life = crater.m_time_hide = 1;
            spark = Child(Go("Lamp"), "Spark");
            spark.AddComponent<Animator>();
            Sparkles sparkles = Builders.Sprited<Sparkles>(spark);
            sparkles.m_min = sparkles.m_max = 1;
            GameObject teleport = Go("Teleport");
            bolts = new[] { At<Animator>(teleport, "a"), At<Animator>(teleport, "b") };
            teleport.AddComponent<LightningTeleportBuilding>();
            // LayerAnimation finds these frames by tag: only anim_1 is active at first, and after
            // 30 more ticks only anim_2.
            frames = new[] { "anim_1", "anim_2", "anim_3" }.Select(t => new GameObject(t) { tag = t }).ToArray();
            Go("Layers").AddComponent<LayerAnimation>();
            label = Go("Label").AddComponent<Text>();
            label.gameObject.AddComponent<TextTransfer>().m_ru_string = "Огонь";
        });
        Tick();
        // PoolSetup lists exactly two pools: 20 bullets and 300 trails.
        Assert.Equal(new[] { ("Bullet", 20), ("Trails", 300) }, pools.pools.Select(p => (p.m_name, p.m_count)));
        Assert.Equal("Огонь", label.text);
        AudioSource engine = tank.GetComponent<AudioSource>();
        Assert.True(engine.isPlaying);
        Assert.Equal(1.04f, engine.pitch, 3);
        Assert.Equal(new[] { true, false, false }, frames.Select(f => f.activeSelf));

        Tick(30);
        Assert.Equal(new[] { false, true, false }, frames.Select(f => f.activeSelf));
        // Trails appear only while the tank moves; once it stops and 1 s passes, none remain.
        Assert.NotEmpty(GameObject.FindGameObjectsWithTag("Trail"));
        tank.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        Tick(45);
        Assert.Equal(0.5f, engine.pitch, 3);
        Assert.Equal("sparkles", spark.GetComponent<Animator>().currentState);
        Assert.InRange(crater.GetComponent<SpriteRenderer>().color.a, 0.3f, 0.7f);
        Tick(40);
        Assert.True(crater == null);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Trail"));
        // 600 ticks of 0.1 s are 60 s, long enough for at least one bolt to reach lightning_3.
        Tick(600, 0.1f);
        Assert.Contains(bolts, b => b.currentState == "lightning_3");
    }
}
