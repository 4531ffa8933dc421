/*
 * Drives the menu scene and its meta features through the test engine host, asserting on what the
 * game leaves behind rather than on its internals. Each test builds a game object tree under the
 * paths the menu components look up, steps frames with Tick, clicks buttons or sets toggles, and
 * then checks several results: PlayerPrefs keys, which panels are active, the loaded scene name,
 * the links opened, and the state of the sound manager's audio sources. Menu assembles the whole
 * canvas on each call. Worlds, OpenCode, Rate, Manager and Chest add the setup and clicks needed
 * to reach one feature. Static state that outlives a build, such as the RateUs shown-once flag, is
 * reset before use.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Menu and meta jobs (1-9): the menu scene as menu.cs looks it up, the launch, rating, chest and level buttons.
public class MenuTests : GameTest
{
    /// <summary>
    /// Prefixes for the inner Panel object of each menu panel, so a control's path is a prefix plus
    /// the child name, for example Main + "ButtonSettings".
    /// </summary>
    const string Main = "Canvas/PanelMainMenu/Panel/", Set = "Canvas/PanelSettings/Panel/", Code = "Canvas/PanelCode/Panel/", Iap = "Canvas/PanelIAP/Panel/";

    // A panel with its Fade image and Panel children: Button*, Text*, Toggle* (on), InputField*.
    static void Panel<T>(GameObject canvas, string name, params string[] parts) where T : Component
    {
        // The panel object sits directly under the canvas, and every panel gets a Fade image
        // beside its inner Panel.
        GameObject p = Child(canvas, name);
        At<Image>(p, "Fade");
        // Each part is typed by its name prefix: Text, Toggle and Input get their components, and
        // every other name becomes a Button. Toggles start on, so a test that turns one off fires
        // a real value change.
        foreach (string s in parts)
            if (s.StartsWith("Text")) At<Text>(p, "Panel/" + s);
            else if (s.StartsWith("Toggle")) At<Toggle>(p, "Panel/" + s).isOn = true;
            else if (s.StartsWith("Input")) At<InputField>(p, "Panel/" + s);
            else At<Button>(p, "Panel/" + s);
        // The panel component is added last, after all the children it looks up already exist.
        p.AddComponent<T>();
    }

    /// <summary>
    /// Builds the full menu tree once and returns its root; the menu component goes on the root
    /// after every panel is in place.
    /// </summary>
    static GameObject Menu()
    {
        GameObject root = null;
        EngineHost.Build(() =>
        {
            root = Go("Menu");
            GameObject c = Child(root, "Canvas");
            At<Image>(c, "ImageFade");
            At<FadeImage>(c, "ImageFade");
            At<Button>(c, "ButtonExit");
            At<Button>(c, "ButtonIAP");
            Panel<PanelMainMenu>(c, "PanelMainMenu", "ButtonSelectLevel", "ButtonVelmetor", "ButtonSettings");
            Panel<PanelSettings>(c, "PanelSettings", "ButtonBack", "ToggleSound", "ToggleMusic", "ButtonCode", "ButtonGDPR");
            GameObject sel = Child(c, "PanelSelectLevel");
            sel.AddComponent<PanelSelectLevel>();
            // Two worlds of seven level buttons each, numbered continuously: w = 1, l = 1 gives
            // Button8, so World2 holds Button8 to Button14.
            for (int w = 0; w < 2; w++)
            {
                GameObject world = Child(sel, "World" + (w + 1));
                for (int l = 1; l <= 7; l++) At<Button>(world, "PanelLevelButtons/Button" + (w * 7 + l));
                foreach (string b in new[] { "ButtonExit", "ButtonPrev", "ButtonNext" }) At<Button>(world, b);
                // m_curr_world is one-based, matching the World1 and World2 object names.
                world.AddComponent<PanelWorld>().m_curr_world = w + 1;
            }
            Panel<PanelCode>(c, "PanelCode", "ButtonBack", "ButtonOK", "InputFieldCode");
            Panel<PanelExit>(c, "PanelExit", "ButtonBack", "ButtonOK");
            Panel<PanelGDPR>(c, "PanelGDPR", "ButtonOK");
            // The object name differs from the component name, and the tests reach this panel only
            // by the object name.
            Panel<PanelGoVelmetorGames>(c, "PanelGoKATbIKSTUDIOS", "ButtonGoToVELMETOR", "ButtonBack");
            Panel<PanelIAP>(c, "PanelIAP", "ButtonNoADS", "ButtonMoney3x", "ButtonAddMoney", "TextCostNoADS", "TextCost3xMoney",
                "TextCostAddMoney", "ButtonRestoreADS", "ButtonExit");
            root.AddComponent<menu>();
        });
        return root;
    }

    /// <summary>
    /// activeSelf reads only the object's own flag, so a child can count as shown while a parent is
    /// hidden.
    /// </summary>
    static bool Shown(GameObject root, string path) => root.transform.Find(path).gameObject.activeSelf;
    /// <summary>
    /// A panel counts as open when its inner Panel child is active; the outer panel object and its
    /// Fade stay in place.
    /// </summary>
    static bool Open(GameObject root, string panel) => Shown(root, "Canvas/" + panel + "/Panel");
    /// <summary>
    /// Index 1 is the source the tests find playing the "menu" clip and that the music toggle
    /// silences; index 0 follows the sound toggle and collects the effect clips counted in the code
    /// tests.
    /// </summary>
    static AudioSource Sound(int i) => Singleton<SoundManager>.Instance.GetComponents<AudioSource>()[i];
    static string Scene => SceneManager.GetActiveScene().name;

    // Escape once the menu takes it again; the panels finish moving meanwhile.
    static void Esc()
    {
        EngineHost.PressKey(KeyCode.Escape);
        // 65 ticks is the same wait the tests use after any click that switches panels.
        Tick(65);
    }

    [Fact]
    public void Job1_Launch()
    {
        // GameStart counts launches: the logo scene raises it by one, so 2 becomes 3.
        PlayerPrefs.SetInt("GameStart", 2);
        LogoScript logo = null;
        EngineHost.Build(() => logo = Go("Logo").AddComponent<LogoScript>());
        Tick();
        Assert.Equal(3, PlayerPrefs.GetInt("GameStart"));
        Assert.Equal(3f, Singleton<SoundManager>.Instance.fadeSpeed);
        Assert.Equal(60, Application.targetFrameRate);
        logo.go_to_main_menu();
        // The scene switch requested by go_to_main_menu only shows after a further frame.
        Tick();
        Assert.Equal("menu", Scene);
    }

    [Fact]
    public void Job2_MainMenuNavigation()
    {
        PlayerPrefs.SetInt("GameStart", 2);
        GameObject m = Menu();
        Tick();
        // The fade image is on after the first frame and off 65 ticks later, once the main menu
        // panel is open.
        Image fade = At<Image>(m, "Canvas/ImageFade");
        Assert.True(fade.enabled);
        Tick(65);
        Assert.False(fade.enabled);
        Assert.True(Open(m, "PanelMainMenu"));
        Assert.Equal("menu", Sound(1).clip.name);
        Assert.True(Sound(1).isPlaying);

        Click(m, Main + "ButtonSettings");
        Tick(65);
        Assert.True(Open(m, "PanelSettings"));
        Assert.False(Open(m, "PanelMainMenu"));
        Click(m, Set + "ButtonBack");
        Tick(65);
        Assert.False(Open(m, "PanelSettings"));
        Assert.True(Open(m, "PanelMainMenu"));

        Click(m, Main + "ButtonSettings");
        // The second click lands without a Tick between, so the settings panel's buttons already
        // respond while it is still opening.
        Click(m, Set + "ButtonCode");
        Tick(65);
        Assert.True(Open(m, "PanelCode"));
        // Escape closes only the top panel, stepping back one level each time: code to settings to
        // main menu.
        Esc();
        Assert.False(Open(m, "PanelCode"));
        Assert.True(Open(m, "PanelSettings"));
        Esc();
        Assert.False(Open(m, "PanelSettings"));
        Assert.True(Open(m, "PanelMainMenu"));
        Click(m, Main + "ButtonSelectLevel");
        Tick(65);
        Assert.True(Shown(m, "Canvas/PanelSelectLevel/World1"));
        Esc();
        Assert.False(Shown(m, "Canvas/PanelSelectLevel/World1"));
        Assert.True(Open(m, "PanelMainMenu"));
        // Escape on the main menu opens the exit panel instead of quitting; only a second Escape
        // requests the quit.
        Esc();
        Assert.True(Open(m, "PanelExit"));
        Assert.False(EngineHost.QuitRequested);
        Esc();
        Assert.True(EngineHost.QuitRequested);

        // Reset clears the host so a new menu can be built for the exit-button path.
        EngineHost.Reset();
        m = Menu();
        Tick(65);
        Click(m, "Canvas/ButtonExit");
        Tick(30);
        Assert.True(Open(m, "PanelExit"));
        Assert.False(EngineHost.QuitRequested);
        // Confirming in the exit panel requests the quit immediately, with no Tick.
        Click(m, "Canvas/PanelExit/Panel/ButtonOK");
        Assert.True(EngineHost.QuitRequested);
    }

    /// <summary>
    /// Builds a tank with a Rigidbody2D and TankEngineSound, runs one frame, and returns the
    /// AudioSource found on the tank. This lets a test see whether the engine sound starts under
    /// the current settings.
    /// </summary>
    static AudioSource Engine()
    {
        GameObject tank = null;
        EngineHost.Build(() =>
        {
            tank = Go("Tank");
            tank.AddComponent<Rigidbody2D>();
            tank.AddComponent<TankEngineSound>();
        });
        Tick();
        return tank.GetComponent<AudioSource>();
    }

    [Fact]
    public void Job3_SoundAndMusicSettings()
    {
        GameObject m = Menu();
        Tick(65);
        // With no saved value, sound is reported as on.
        Assert.Equal(1, PlayerPrefs.GetInt("SOUND_ON"));
        Assert.True(Engine().isPlaying);
        // Setting isOn raises onValueChanged at once, so the prefs and volumes checked next change
        // without a Tick.
        At<Toggle>(m, Set + "ToggleSound").isOn = false;
        At<Toggle>(m, Set + "ToggleMusic").isOn = false;
        Assert.Equal(0, PlayerPrefs.GetInt("SOUND_ON"));
        Assert.Equal(0, PlayerPrefs.GetInt("MUSIC_ON"));
        Assert.Equal(0f, Sound(0).volume);
        Assert.Equal(0f, Sound(1).volume);
        // A tank built after sound is turned off starts silent and at volume 0, so the setting is
        // applied when the engine sound starts.
        AudioSource silent = Engine();
        Assert.False(silent.isPlaying);
        Assert.Equal(0f, silent.volume);
        // Turning music back on restores the music source to full volume and writes MUSIC_ON as 1.
        At<Toggle>(m, Set + "ToggleMusic").isOn = true;
        Assert.Equal(1, PlayerPrefs.GetInt("MUSIC_ON"));
        Assert.Equal(1f, Sound(1).volume);
    }

    /// <summary>
    /// Builds a MainMenu object with an Animator, a MainMenuManager and level buttons 3 and 4 under
    /// Levels. Both buttons start non-interactable, so after one frame any enabled button was
    /// enabled by the game from PROGRESSLEVEL.
    /// </summary>
    static MainMenuManager Manager(out Button level3, out Button level4)
    {
        MainMenuManager manager = null;
        Button b3 = null, b4 = null;
        // Each level button gets a ButtonLevel on the same object that holds its own number in
        // m_my_level.
        Button Level(GameObject root, int n)
        {
            Button b = At<Button>(root, "Levels/Level" + n);
            b.interactable = false;
            At<ButtonLevel>(root, "Levels/Level" + n).m_my_level = n;
            return b;
        }
        EngineHost.Build(() =>
        {
            GameObject root = Go("MainMenu");
            root.AddComponent<Animator>();
            manager = root.AddComponent<MainMenuManager>();
            b3 = Level(root, 3);
            b4 = Level(root, 4);
        });
        Tick();
        level3 = b3;
        level4 = b4;
        return manager;
    }

    [Fact]
    public void Job4_LevelSelect()
    {
        // Progress 3 opens levels up to 3: button 3 becomes interactable and button 4 stays off.
        PlayerPrefs.SetInt("PROGRESSLEVEL", 3);
        MainMenuManager manager = Manager(out Button b3, out Button b4);
        Assert.True(b3.interactable);
        Assert.False(b4.interactable);
        manager.load_scene_tank_shop();
        Tick();
        Assert.Equal("tank_shop", Scene);
        // A new manager is built for the level path, with the same progress.
        manager = Manager(out b3, out b4);
        manager.level_9_select();
        // Selecting level 9 moves the manager's Animator to the state named here.
        Assert.Equal("hide_level_2", manager.GetComponent<Animator>().currentState);
        manager.load_level();
        Tick();
        Assert.Equal("level_9", Scene);

        // A third path goes through the menu's own world panel instead of the MainMenuManager.
        GameObject m = Menu();
        Tick();
        Click(m, Main + "ButtonSelectLevel");
        Tick(30);
        GameObject w1 = Child(m, "Canvas/PanelSelectLevel/World1");
        Assert.True(w1.activeSelf);
        Assert.True(At<Button>(w1, "PanelLevelButtons/Button3").interactable);
        Assert.False(At<Button>(w1, "PanelLevelButtons/Button4").interactable);
        // ButtonNext stays hidden while progress does not pass world 1's seven levels; see the
        // world test below.
        Assert.False(Shown(w1, "ButtonNext"));
        Click(w1, "PanelLevelButtons/Button3");
        // After the click the active scene is "level_9" at 40 ticks and "tank_shop" 20 ticks
        // later. The chosen level and the menu are recorded as the next and previous scenes.
        Tick(40);
        Assert.Equal("level_9", Scene);
        Tick(20);
        Assert.Equal("tank_shop", Scene);
        Assert.Equal("level_3", Singleton<NextLoadScene>.Instance.NextScene);
        Assert.Equal("menu", Singleton<NextLoadScene>.Instance.PrevScene);
    }

    /// <summary>
    /// Resets the host first, so one test can call it several times with different progress. It
    /// returns the PanelSelectLevel object with World1 opened.
    /// </summary>
    static GameObject Worlds(int progress)
    {
        EngineHost.Reset();
        PlayerPrefs.SetInt("PROGRESSLEVEL", progress);
        GameObject m = Menu();
        Tick();
        Click(m, Main + "ButtonSelectLevel");
        Tick(30);
        return Child(m, "Canvas/PanelSelectLevel");
    }

    [Fact]
    public void LevelSelect_NextWorldShowsPastTheWorld()
    {
        // Progress 7 is world 1's last level, so there is no next world; progress 8 shows
        // ButtonNext and opens Button8 in world 2, but not Button9.
        Assert.False(Shown(Worlds(7), "World1/ButtonNext"));
        GameObject sel = Worlds(8), w1 = Child(sel, "World1"), w2 = Child(sel, "World2");
        Assert.True(At<Button>(w1, "PanelLevelButtons/Button7").interactable);
        Assert.True(Shown(w1, "ButtonNext"));
        // Next hides World1 and shows World2; Prev reverses it, 30 ticks each.
        Click(w1, "ButtonNext");
        Tick(30);
        Assert.False(w1.activeSelf);
        Assert.True(w2.activeSelf);
        Assert.False(Shown(w2, "ButtonNext"));
        Assert.True(At<Button>(w2, "PanelLevelButtons/Button8").interactable);
        Assert.False(At<Button>(w2, "PanelLevelButtons/Button9").interactable);
        Click(w2, "ButtonPrev");
        Tick(30);
        Assert.True(w1.activeSelf);
        Assert.False(w2.activeSelf);
    }

    /// <summary>
    /// Opens the code panel through settings with two clicks in a row, then waits 30 ticks for it
    /// to show.
    /// </summary>
    static GameObject OpenCode()
    {
        GameObject m = Menu();
        Tick();
        Click(m, Main + "ButtonSettings");
        Click(m, Set + "ButtonCode");
        Tick(30);
        return m;
    }

    /// <summary>
    /// The text is assigned directly, with no typing events, and then OK is clicked.
    /// </summary>
    static void Enter(GameObject m, string code)
    {
        At<InputField>(m, Code + "InputFieldCode").text = code;
        Click(m, Code + "ButtonOK");
    }

    [Fact]
    public void Job5_PromoCode()
    {
        PlayerPrefs.SetInt("GameStart", 2);
        PlayerPrefs.SetInt("MONEY", 100);
        GameObject m = OpenCode();
        // With GameStart 2 the settings code button is interactable.
        Assert.True(At<Button>(m, Set + "ButtonCode").interactable);
        Assert.True(Open(m, "PanelCode"));
        Enter(m, "IDDQD");
        // The default 1 in GetInt proves the code wrote the hide key as 0 rather than leaving it
        // unset.
        Assert.Equal(0, PlayerPrefs.GetInt("Tank_8_hide", 1));
        Assert.Equal(1, PlayerPrefs.GetInt("Tank_8_isbuy"));
        Enter(m, "katbikbest");
        // The money code adds 3000 to the stored amount: 100 becomes 3100.
        Assert.Equal(3100, PlayerPrefs.GetInt("MONEY"));
    }

    [Fact]
    public void PanelCode_BonusOnceOtherTextNothingOffOnFirstLaunch()
    {
        // On a first launch (GameStart 1) the code button is disabled, but this test clicks OK
        // directly and the panel still handles it.
        PlayerPrefs.SetInt("GameStart", 1);
        GameObject m = OpenCode();
        Assert.False(At<Button>(m, Set + "ButtonCode").interactable);
        Enter(m, "katbikbest");
        Enter(m, "katbikbest");
        // MONEY starts unset and reads 0, and the repeated code pays only once: 0 + 3000 = 3000.
        Assert.Equal(3000, PlayerPrefs.GetInt("MONEY"));
        // Two clips were played on the effects source for the two entries of the accepted code.
        Assert.Equal(2, Sound(0).playedClips.Count);
        // A suffixed variant and an empty string change neither money nor tank keys and play no
        // further clip.
        Enter(m, "iddqd1");
        Enter(m, "");
        Assert.Equal(3000, PlayerPrefs.GetInt("MONEY"));
        Assert.False(PlayerPrefs.HasKey("Tank_8_isbuy"));
        Assert.Equal(2, Sound(0).playedClips.Count);
    }

    [Fact]
    public void Job6_PrivacyConsent()
    {
        GameObject m = Menu();
        Tick(30);
        // With no consent saved, the consent panel opens by itself on the first menu.
        Assert.True(Open(m, "PanelGDPR"));
        Click(m, "Canvas/PanelGDPR/Panel/ButtonOK");
        Tick(30);
        Assert.False(Open(m, "PanelGDPR"));
        // Accepting writes both consent keys as 1.
        Assert.Equal(1, PlayerPrefs.GetInt("result_gdpr"));
        Assert.Equal(1, PlayerPrefs.GetInt("result_gdpr_sdk"));
        Click(m, Main + "ButtonSettings");
        // The settings button reopens the consent panel after consent was already given.
        Click(m, Set + "ButtonGDPR");
        Tick(30);
        Assert.True(Open(m, "PanelGDPR"));

        EngineHost.Reset();
        // With a Korean system language the panel stays closed, yet both consent keys are still
        // written as 1.
        EngineHost.Language = SystemLanguage.Korean;
        m = Menu();
        Tick(30);
        Assert.False(Open(m, "PanelGDPR"));
        Assert.Equal(1, PlayerPrefs.GetInt("result_gdpr"));
        Assert.Equal(1, PlayerPrefs.GetInt("result_gdpr_sdk"));
    }

    // A RateUs panel started in a fresh session (its shown-once flag cleared).
    static GameObject Rate()
    {
        // The shown-once flag is static, so it survives between builds in one test process and is
        // cleared by reflection on each call.
        typeof(RateUs).GetField("m_is_shoow", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        GameObject r = null;
        EngineHost.Build(() =>
        {
            r = Go("RateUs");
            At<Image>(r, "Fade");
            foreach (string p in new[] { "Panel/TextTitle", "Panel/Text", "Panel/ButtonRateUs/Text", "Panel/ButtonAnotherTime/Text" }) At<Text>(r, p);
            At<Button>(r, "Panel/ButtonRateUs");
            At<Button>(r, "Panel/ButtonAnotherTime");
            r.AddComponent<RateUs>();
        });
        // Thirty ticks let the panel decide whether to show before the caller checks.
        Tick(30);
        return r;
    }

    [Fact]
    public void Job7_LinksAndRating()
    {
        GameObject m = Menu();
        Tick();
        Click(m, Main + "ButtonVelmetor");
        // The panel named PanelGoKATbIKSTUDIOS opens after 30 ticks, and its go button opens a
        // link, checked only by its prefix.
        Tick(30);
        Assert.True(Open(m, "PanelGoKATbIKSTUDIOS"));
        Click(m, "Canvas/PanelGoKATbIKSTUDIOS/Panel/ButtonGoToVELMETOR");
        Assert.StartsWith("https://play.google.com/store/apps/dev?id=", EngineHost.OpenedUrls.Last());

        GameObject vk = null;
        EngineHost.Build(() =>
        {
            vk = Go("VK");
            vk.AddComponent<Button>();
            vk.AddComponent<SocialButton>().m_type = SocialButton.TYPE.VK;
        });
        Tick();
        // The SocialButton of type VK opens its fixed link when the button's onClick is invoked
        // directly.
        vk.GetComponent<Button>().onClick.Invoke();
        Assert.Equal("https://vk.com/examplestudio", EngineHost.OpenedUrls.Last());

        // On launch 3 with no rating saved, the rate panel shows.
        PlayerPrefs.SetInt("GameStart", 3);
        GameObject r = Rate();
        Assert.True(Shown(r, "Panel"));
        Click(r, "Panel/ButtonRateUs");
        // Rating writes RateUs as 1 and opens the app's store page at once; the panel hides 30
        // ticks later.
        Assert.Equal(1, PlayerPrefs.GetInt("RateUs"));
        Assert.Equal("https://play.google.com/store/apps/details?id=com.examplestudio.rusttank", EngineHost.OpenedUrls.Last());
        Tick(30);
        Assert.False(Shown(r, "Panel"));
    }

    [Fact]
    public void RateUs_ThirdAndEveryFifthLaunchUnlessRated()
    {
        // Each case is a launch count, the saved RateUs value and whether the panel is expected:
        // launches 2 and 4 are hidden and 5 and 10 shown. Launch 5 is hidden once rated.
        foreach ((int launch, int rated, bool shown) in new[] { (2, 0, false), (4, 0, false), (5, 0, true), (10, 0, true), (5, 1, false) })
        {
            PlayerPrefs.SetInt("GameStart", launch);
            PlayerPrefs.SetInt("RateUs", rated);
            // Rate clears the static flag each time, so every case acts as a fresh session.
            Assert.Equal(shown, Shown(Rate(), "Panel"));
        }
    }

    [Fact]
    public void Job8_InAppPurchasesPanel()
    {
        GameObject m = Menu();
        Tick();
        Click(m, "Canvas/ButtonIAP");
        Tick(30);
        Assert.True(Open(m, "PanelIAP"));
        // The price labels show fixed dollar amounts once the panel is open.
        Assert.Equal("$1.99", At<Text>(m, Iap + "TextCostNoADS").text);
        Assert.Equal("$2.99", At<Text>(m, Iap + "TextCost3xMoney").text);
        Assert.Equal("$0.99", At<Text>(m, Iap + "TextCostAddMoney").text);
        Assert.True(At<Button>(m, Iap + "ButtonRestoreADS").interactable);
        // Buying no-ads or triple money disables that button at once, without a Tick.
        foreach (string b in new[] { "ButtonNoADS", "ButtonMoney3x" })
        {
            Assert.True(At<Button>(m, Iap + b).interactable);
            Click(m, Iap + b);
            Assert.False(At<Button>(m, Iap + b).interactable);
        }
        // Restore writes neither purchase key and leaves the no-ads price as it was.
        Click(m, Iap + "ButtonRestoreADS");
        Assert.False(PlayerPrefs.HasKey("NOADS"));
        Assert.False(PlayerPrefs.HasKey("MONEY3X"));
        Assert.Equal("$1.99", At<Text>(m, Iap + "TextCostNoADS").text);
        Click(m, Iap + "ButtonExit");
        Tick(30);
        Assert.False(Open(m, "PanelIAP"));
    }

    /// <summary>
    /// Builds a chest button with a TextTime label and a ChestManager whose wait, in milliseconds,
    /// is set before the first frame. A separate ChestBonus object holds the TextRoll text and
    /// Animator that display a win.
    /// </summary>
    static ChestManager Chest(float msToWait)
    {
        ChestManager chest = null;
        EngineHost.Build(() =>
        {
            GameObject c = Go("Chest");
            c.AddComponent<Image>();
            c.AddComponent<Button>();
            At<Text>(c, "TextTime");
            chest = c.AddComponent<ChestManager>();
            chest.msToWait = msToWait;
            GameObject bonus = Go("ChestBonus");
            At<Text>(bonus, "TextRoll");
            At<Animator>(bonus, "TextRoll");
            bonus.AddComponent<ChestBonusText>();
        });
        Tick();
        return chest;
    }

    [Fact]
    public void Job9_RewardChest()
    {
        // No LastChestOpen is saved, so the chest starts open with the timer at 0:00:00.
        PlayerPrefs.SetInt("MONEY", 100);
        ChestManager chest = Chest(30000);
        Button button = chest.GetComponent<Button>();
        Text time = At<Text>(chest.gameObject, "TextTime");
        Assert.True(button.interactable);
        Assert.Equal("0:00:00", time.text);
        button.onClick.Invoke();
        // A win is between 50 and 999 and is shown as "+" and the amount, with the roll animator
        // in its Show state.
        int won = PlayerPrefs.GetInt("MONEY") - 100;
        Assert.InRange(won, 50, 999);
        GameObject roll = GameObject.Find("TextRoll");
        Assert.Equal("+" + won, roll.GetComponent<Text>().text);
        Assert.Equal("Show", roll.GetComponent<Animator>().currentState);
        // LastChestOpen is saved as DateTime.Now.Ticks in text form, so it must lie within one
        // second of the test's own clock.
        Assert.InRange(DateTime.Now.Ticks - long.Parse(PlayerPrefs.GetString("LastChestOpen")), 0, TimeSpan.TicksPerSecond);
        Assert.False(button.interactable);
        Tick();
        // The 30000 ms wait shows 29 or 30 seconds one frame later, depending on how much of a
        // second has passed.
        Assert.Matches("^0:00:(29|30)$", time.text);
    }

    [Fact]
    public void Chest_CountdownUntilTheWaitIsOver()
    {
        // Opened 600.7 s ago with a 7200 s wait: 6599.3 s remain, which is 1 h 49 min 59.3 s and
        // is shown as "1:49:59".
        PlayerPrefs.SetString("LastChestOpen", (DateTime.Now.Ticks - TimeSpan.FromSeconds(600.7).Ticks).ToString());
        ChestManager chest = Chest(7200000);
        Button button = chest.GetComponent<Button>();
        Assert.False(button.interactable);
        Assert.Equal("1:49:59", At<Text>(chest.gameObject, "TextTime").text);
        // Cutting the wait to 600 s, below the 600.7 s already passed, opens the chest and zeroes
        // the timer within two ticks.
        chest.msToWait = 600000;
        Tick(2);
        Assert.True(button.interactable);
        Assert.Equal("0:00:00", At<Text>(chest.gameObject, "TextTime").text);
    }
}
