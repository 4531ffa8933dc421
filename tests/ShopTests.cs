/*
 * Drives two tank shop screens through their buttons: the Shop scene with its shop, buy-dialog and
 * add-money panels, and the older TankShop screen with its DialogBuy. ShopScene and LegacyScene
 * build each screen's object tree inside EngineHost.Build, placing components at the child paths
 * the shop scripts look up, then run one Tick. Ask, Buy and Video click through those paths. Txt,
 * On and Pref read back the visible text, whether a button is interactable, and PlayerPrefs. Each
 * test writes PlayerPrefs before building its scene, so the screen starts from those values.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Jobs 10 and 11: the tank shop scene (Shop with its panels) and the legacy TankShop with DialogBuy.
public class ShopTests : GameTest
{
    /// <summary>
    /// Each prefix ends in a slash, so a child name is appended directly; for example P +
    /// "ButtonPlay" gives "Canvas/PanelShop/Panel/ButtonPlay".
    /// </summary>
    const string P = "Canvas/PanelShop/Panel/", Dlg = "Canvas/PanelBuyDialog/Panel/", Add = "Canvas/PanelAddMoney/Panel/";

    /// <summary>
    /// Adds one Image child per step, named by index, so 4 steps gives children "0" to "3", and
    /// then puts T on the bar object itself.
    /// </summary>
    static void Bar<T>(GameObject root, string path, int steps) where T : Component
    {
        for (int i = 0; i < steps; i++) At<Image>(root, path + "/" + i);
        At<T>(root, path);
    }

    // The tank_shop scene as Shop and its panels look it up.
    static GameObject ShopScene()
    {
        // Assigned inside the Build callback and returned once Build and the Tick have run.
        GameObject root = null;
        EngineHost.Build(() =>
        {
            root = Go("Shop");
            At<Image>(root, "Canvas/ImageFade");
            At<FadeImage>(root, "Canvas/ImageFade");
            // Each name gets the "Button" prefix, so "AddHP" becomes the child "ButtonAddHP" under
            // the shop panel.
            foreach (string b in "ToMenu Prev Next Play AddHP AddArm AddSpeed AddPower AddReload AddMoney BuyOrSelected".Split(' ')) At<Button>(root, P + "Button" + b);
            foreach (string t in "ButtonBuyOrSelected/Text TextTankName TextMoney PanelText/TextHP PanelText/TextArm PanelText/TextSpeed PanelText/TextPower PanelText/TextReload".Split(' ')) At<Text>(root, P + t);
            At<Image>(root, P + "ImageAvatar");
            // Names shorter than four characters, "HP" and "Arm", get 6 step images; "Speed",
            // "Power" and "Reload" get 4. Shop_UpgradeCaps expects the same limits, 6 and 4.
            foreach (string s in "HP Arm Speed Power Reload".Split(' ')) Bar<ProgressBarStateTank>(root, P + "PanelProgressBar" + s, s.Length < 4 ? 6 : 4);
            At<PanelText>(root, P + "PanelText");
            At<PanelShop>(root, "Canvas/PanelShop");
            // Both dialog panels get the same Fade image and ButtonBack child.
            foreach (string d in new[] { "PanelBuyDialog", "PanelAddMoney" })
            {
                At<Image>(root, "Canvas/" + d + "/Fade");
                At<Button>(root, "Canvas/" + d + "/Panel/ButtonBack");
            }
            At<Text>(root, Dlg + "ButtonBuy/Text");
            At<Button>(root, Dlg + "ButtonBuy");
            At<PanelBuyDialog>(root, "Canvas/PanelBuyDialog");
            At<Button>(root, Add + "ButtonRewardedVideo");
            At<Text>(root, Add + "TextMoney");
            At<PanelAddMoney>(root, "Canvas/PanelAddMoney");
            // Shop is added last, after every child path above already exists.
            root.AddComponent<Shop>();
        });
        Tick();
        return root;
    }

    static string Txt(GameObject root, string path) => root.transform.Find(path).GetComponent<Text>().text;
    static bool On(GameObject root, string path) => root.transform.Find(path).GetComponent<Button>().interactable;
    /// <summary>
    /// The -1 default tells a key that was never written apart from one stored as 0.
    /// </summary>
    static int Pref(string key) => PlayerPrefs.GetInt(key, -1);

    // Opens the buy dialog with a shop button and returns the price it shows; confirm clicks its buy button.
    static string Ask(GameObject root, string button, bool confirm = true)
    {
        // The price is read while the dialog is open; with confirm false the dialog is left open
        // and nothing is bought.
        Click(root, P + button);
        string price = Txt(root, Dlg + "ButtonBuy/Text");
        if (confirm) Click(root, Dlg + "ButtonBuy");
        return price;
    }

    static void Video(GameObject root)
    {
        Click(root, P + "ButtonAddMoney");
        Click(root, Add + "ButtonRewardedVideo");
        // Two ticks pass before callers read the reward text and MONEY.
        Tick(2);
    }

    [Fact]
    public void Job10_TankShop()
    {
        PlayerPrefs.SetInt("MONEY", 2500);
        // ButtonPlay is expected to load whatever scene name is stored here, checked at the end of
        // the test.
        Singleton<NextLoadScene>.Instance.NextScene = "level_2";
        GameObject root = ShopScene();
        Assert.Equal("Scout", Txt(root, P + "TextTankName"));
        Assert.Equal("2500", Txt(root, P + "TextMoney"));
        Assert.Equal("Ok!", Txt(root, P + "ButtonBuyOrSelected/Text"));

        Click(root, P + "ButtonNext");
        Assert.Equal("Hunter", Txt(root, P + "TextTankName"));
        Assert.Equal("Unlock", Txt(root, P + "ButtonBuyOrSelected/Text"));
        // The stat upgrade button stays off while the tank is locked and turns on after the unlock
        // (checked again below).
        Assert.False(On(root, P + "ButtonAddHP"));
        // Money trace: 2500 minus the 2000 unlock leaves 500, the 200 HP upgrade leaves 300, and
        // the 300 power upgrade leaves 0.
        Assert.Equal("2000", Ask(root, "ButtonBuyOrSelected"));
        Assert.Equal(500, Pref("MONEY"));
        Assert.Equal(1, Pref("Tank_2_isbuy"));
        Assert.Equal("Select", Txt(root, P + "ButtonBuyOrSelected/Text"));
        Assert.True(On(root, P + "ButtonAddHP"));

        Click(root, P + "ButtonBuyOrSelected");
        Assert.Equal(2, Pref("TANK_SELECTED"));
        Assert.Equal("Ok!", Txt(root, P + "ButtonBuyOrSelected/Text"));

        Assert.Equal("200", Ask(root, "ButtonAddHP"));
        Assert.Equal(1, Pref("Tank_2_buyhealth"));
        Assert.Equal("15", Txt(root, P + "PanelText/TextHP"));
        Assert.Equal("300", Ask(root, "ButtonAddPower"));
        Assert.Equal(1, Pref("Tank_2_buydamage"));
        Assert.Equal("0", Txt(root, P + "TextMoney"));

        // The reward shown is +250 and MONEY goes from 0 to 250, while ADDMONEY now holds 300, the
        // next reward.
        Video(root);
        Assert.Equal("+250", Txt(root, Add + "TextMoney"));
        Assert.Equal(250, Pref("MONEY"));
        Assert.Equal(300, Pref("ADDMONEY"));
        Assert.Equal("250", Txt(root, P + "TextMoney"));

        Click(root, P + "ButtonPlay");
        // Sixty ticks pass before the active scene is checked.
        Tick(60);
        Assert.Equal("level_2", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void Shop_BackAndEscapeLoadMenu()
    {
        ShopScene();
        // No "menu" builder is registered at this point, yet the active scene name is still
        // expected to become "menu".
        EngineHost.PressKey(KeyCode.Escape);
        Tick(60);
        Assert.Equal("menu", SceneManager.GetActiveScene().name);

        GameObject root = ShopScene();
        // Registered after the second build but before the click, so loading "menu" creates a Menu
        // object, and the Shop root is expected to be gone.
        EngineHost.RegisterScene("menu", () => Go("Menu"));
        Click(root, P + "ButtonToMenu");
        Tick(60);
        Assert.NotNull(GameObject.Find("Menu"));
        Assert.Null(GameObject.Find("Shop"));
    }

    [Fact]
    public void TankPropertyShop_StatsAndPrices()
    {
        // Tank 1 upgrade levels: health 2, armor 3, damage 1, speed 2, reload 2.
        foreach (var (k, v) in new[] { ("health", 2), ("armor", 3), ("damage", 1), ("speed", 2), ("reload", 2) }) PlayerPrefs.SetInt("Tank_1_buy" + k, v);
        GameObject root = ShopScene();
        // Text is joined in HP, Arm, Power, Speed, Reload order, so 12 is HP and 6 is reload.
        Assert.Equal("12 7 7 20 6", string.Join(" ", Txt(root, P + "PanelText/TextHP"), Txt(root, P + "PanelText/TextArm"),
            Txt(root, P + "PanelText/TextPower"), Txt(root, P + "PanelText/TextSpeed"), Txt(root, P + "PanelText/TextReload")));
        // Each dialog is opened without confirming, so these are quoted prices only and no level
        // changes.
        Assert.Equal("300 400 300 360 450", string.Join(" ", Ask(root, "ButtonAddHP", false), Ask(root, "ButtonAddArm", false),
            Ask(root, "ButtonAddPower", false), Ask(root, "ButtonAddSpeed", false), Ask(root, "ButtonAddReload", false)));
        // The armor bar's progress equals the stored armor level of 3.
        Assert.Equal(3, root.transform.Find(P + "PanelProgressBarArm").GetComponent<ProgressBarStateTank>().m_progress);

        // Built straight from tank 2's property data, without a scene, to check the stat getters
        // at speed level 1 and reload level 2.
        var hunter = new TankPropertyShop(Singleton<TankPropertyJson>.Instance.getTankProperty(2)) { m_buy_speed = 1, m_buy_reload = 2 };
        Assert.Equal(560, hunter.getRealSpeed());
        Assert.Equal(5, hunter.getReload());
    }

    [Fact]
    public void Shop_ShortMoneyChargesNothing()
    {
        PlayerPrefs.SetInt("MONEY", 150);
        PlayerPrefs.SetInt("Tank_1_buyhealth", 1);
        GameObject root = ShopScene();
        // The 200 price is above the 150 balance, so the dialog's buy button is expected to be
        // off.
        Assert.Equal("200", Ask(root, "ButtonAddHP", false));
        Assert.False(On(root, Dlg + "ButtonBuy"));
        // Clicking the disabled button leaves MONEY at 150, the level at 1 and HP text at 10.
        Click(root, Dlg + "ButtonBuy");
        Assert.Equal(150, Pref("MONEY"));
        Assert.Equal(1, Pref("Tank_1_buyhealth"));
        Assert.Equal("10", Txt(root, P + "PanelText/TextHP"));

        Click(root, P + "ButtonNext");
        // The 2000 unlock with 150 money never writes the isbuy key, so Pref returns -1.
        Ask(root, "ButtonBuyOrSelected");
        Assert.Equal(150, Pref("MONEY"));
        Assert.Equal(-1, Pref("Tank_2_isbuy"));
        Assert.Equal("Unlock", Txt(root, P + "ButtonBuyOrSelected/Text"));
    }

    [Fact]
    public void Shop_UpgradeCaps()
    {
        // The balance is far above any price, so only the level caps can block a purchase.
        PlayerPrefs.SetInt("MONEY", 100000);
        string[] keys = { "health", "armor", "damage", "speed", "reload" }, buttons = { "HP", "Arm", "Power", "Speed", "Reload" };
        // HP and armor start at 5 and the other three at 3; one purchase each reaches 6 or 4,
        // after which the button must turn off.
        for (int i = 0; i < 5; i++) PlayerPrefs.SetInt("Tank_1_buy" + keys[i], i < 2 ? 5 : 3);
        GameObject root = ShopScene();
        for (int i = 0; i < 5; i++)
        {
            Assert.True(On(root, P + "ButtonAdd" + buttons[i]));
            Ask(root, "ButtonAdd" + buttons[i]);
            Assert.Equal(i < 2 ? 6 : 4, Pref("Tank_1_buy" + keys[i]));
            Assert.False(On(root, P + "ButtonAdd" + buttons[i]));
        }
    }

    [Fact]
    public void Shop_HiddenTanksLeftOutAndWrap()
    {
        GameObject root = ShopScene();
        // Prev from Scout wraps to Hunter, and two Next clicks from Scout come back to Scout, so
        // only these two tanks are listed by default.
        Click(root, P + "ButtonPrev");
        Assert.Equal("Hunter", Txt(root, P + "TextTankName"));
        Click(root, P + "ButtonNext");
        Assert.Equal("Scout", Txt(root, P + "TextTankName"));
        Click(root, P + "ButtonNext");
        Click(root, P + "ButtonNext");
        Assert.Equal("Scout", Txt(root, P + "TextTankName"));

        // Unhiding tank 8 and selecting it makes Phantom the first tank shown, and Next from
        // Phantom wraps to Scout.
        PlayerPrefs.SetInt("Tank_8_hide", 0);
        PlayerPrefs.SetInt("TANK_SELECTED", 8);
        root = ShopScene();
        Assert.Equal("Phantom", Txt(root, P + "TextTankName"));
        Click(root, P + "ButtonNext");
        Assert.Equal("Scout", Txt(root, P + "TextTankName"));
    }

    [Fact]
    public void Shop_AddMoneyGrowsTo1000()
    {
        // MONEY is unset, so it starts from the absent value. The first reward of 950 raises
        // ADDMONEY to 1000. The second reward of 1000 leaves it at 1000, and the total is 950 +
        // 1000 = 1950.
        PlayerPrefs.SetInt("ADDMONEY", 950);
        GameObject root = ShopScene();
        Video(root);
        Assert.Equal("+950", Txt(root, Add + "TextMoney"));
        Assert.Equal(1000, Pref("ADDMONEY"));
        Video(root);
        Assert.Equal("+1000", Txt(root, Add + "TextMoney"));
        Assert.Equal(1950, Pref("MONEY"));
        Assert.Equal(1000, Pref("ADDMONEY"));
        // This broadcast is sent straight to the messenger, not through the add-money button, and
        // MONEY is expected to stay 1950.
        Messenger<int, string, string>.Broadcast("RVF", 1, "reward", "Continue");
        Assert.Equal(1950, Pref("MONEY"));
    }

    // The legacy shop screen: TankShop with Animator, its PanelMenu and the PanelBuy dialog, buttons wired as the scene wires them.
    static TankShop LegacyScene()
    {
        TankShop shop = null;
        EngineHost.Build(() =>
        {
            GameObject root = Go("TankShop");
            // The Animator is added before TankShop; the test later reads its currentState to see
            // the buy panel's state.
            root.AddComponent<Animator>();
            shop = root.AddComponent<TankShop>();
            const string M = "PanelMenu/";
            foreach (string t in "TextGold TextTankName ButtonBuyOrSelected/Text".Split(' ')) At<Text>(root, M + t);
            Bar<ProgressBarStateTank>(root, M + "Panel5StepsHP", 5);
            Bar<ProgressBarStateTank>(root, M + "Panel5StepsArm", 5);
            Bar<ProgressBarStateTank>(root, M + "Panel2StepsSpeed", 2);
            Bar<ProgressBarStateTank>(root, M + "Panel2StepsReload", 2);
            At<Image>(root, M + "ImageTank");
            for (int i = 1; i <= 3; i++)
            {
                At<Image>(root, M + "ImWeapon" + i + "/imageBorder");
                // Each weapon image gets a sprite and a WeaponBorder, and its imageBorder child is
                // created first.
                At<Image>(root, M + "ImWeapon" + i).sprite = Builders.Sprite;
                At<WeaponBorder>(root, M + "ImWeapon" + i);
            }
            var calls = new (string, UnityEngine.Events.UnityAction)[] {
                ("ButtonPrev", shop.button_prev_click), ("ButtonNext", shop.button_next_click), ("ButtonAddHP", shop.button_add_hp_click),
                ("ButtonAddArm", shop.button_add_arm_click), ("ButtonAddSpeed", shop.button_add_speed_click), ("ButtonAddReload", shop.button_add_reload_click),
                ("ImWeapon1", shop.button_weapon_1_click), ("ImWeapon2", shop.button_weapon_2_click), ("ImWeapon3", shop.button_weapon_3_click),
                ("ButtonBuyOrSelected", shop.button_buy_or_selected_click), ("ButtonExit", shop.button_exit_click) };
            // Each listener is wired here to the TankShop method named beside its button; the
            // weapon images are clickable through the Button placed on them.
            foreach (var (name, call) in calls) At<Button>(root, M + name).onClick.AddListener(call);
            At<Text>(root, "PanelBuy/ButtonOk/TextPrice");
            DialogBuy dialog = At<DialogBuy>(root, "PanelBuy");
            // The dialog's Ok button runs DoAction, which carries out the purchase the dialog was
            // opened for.
            At<Button>(root, "PanelBuy/ButtonOk").onClick.AddListener(dialog.DoAction);
        });
        Tick();
        return shop;
    }

    /// <summary>
    /// Same click sequence as Ask, but for the legacy menu and dialog paths.
    /// </summary>
    static string Buy(TankShop shop, string button, bool confirm = true)
    {
        GameObject root = shop.gameObject;
        Click(root, "PanelMenu/" + button);
        string price = Txt(root, "PanelBuy/ButtonOk/TextPrice");
        if (confirm) Click(root, "PanelBuy/ButtonOk");
        return price;
    }

    [Fact]
    public void Job11_LegacyTankShop()
    {
        PlayerPrefs.SetInt("MONEY", 200);
        TankShop shop = LegacyScene();
        GameObject root = shop.gameObject;
        Assert.Equal("200", Txt(root, "PanelMenu/TextGold"));
        Assert.Equal("Tank1990", Txt(root, "PanelMenu/TextTankName"));
        Assert.Equal("Selected!", Txt(root, "PanelMenu/ButtonBuyOrSelected/Text"));
        // Prev is off on the first tank, so the legacy list does not wrap backwards.
        Assert.False(On(root, "PanelMenu/ButtonPrev"));

        // Money trace: 200 minus 10 for HP leaves 190, minus 40 for weapon 2 leaves 150, minus 120
        // for weapon 3 leaves 30, and minus 10 for the MBT unlock leaves 20.
        Assert.Equal("10", Buy(shop, "ButtonAddHP"));
        Assert.Equal(1, Pref("TANK_1_MAX_HP"));
        Assert.Equal("190", Txt(root, "PanelMenu/TextGold"));
        Assert.Equal("PanelBuyHide", root.GetComponent<Animator>().currentState);

        Assert.Equal("40", Buy(shop, "ImWeapon2"));
        Assert.Equal("120", Buy(shop, "ImWeapon3"));
        Assert.Equal(3, Pref("TANK_1_BULLET_BUY"));
        Assert.True(root.transform.Find("PanelMenu/ImWeapon3").GetComponent<WeaponBorder>().get_visible());
        // Weapon 2 is already bought, so clicking it only selects it, storing 1 under
        // TANK_1_BULLET, and MONEY stays 30.
        Click(root, "PanelMenu/ImWeapon2");
        Assert.Equal(1, Pref("TANK_1_BULLET"));
        Assert.Equal(30, Pref("MONEY"));

        Click(root, "PanelMenu/ButtonNext");
        Assert.Equal("MBT", Txt(root, "PanelMenu/TextTankName"));
        Assert.Equal("Unlock", Txt(root, "PanelMenu/ButtonBuyOrSelected/Text"));
        Assert.Equal("10", Buy(shop, "ButtonBuyOrSelected"));
        Assert.Equal(1, Pref("TANK_2_IS_BUY"));
        Click(root, "PanelMenu/ButtonBuyOrSelected");
        Assert.Equal(2, Pref("TANK_SELECTED"));
        Assert.Equal("Selected!", Txt(root, "PanelMenu/ButtonBuyOrSelected/Text"));
        Assert.Equal("20", Txt(root, "PanelMenu/TextGold"));

        Click(root, "PanelMenu/ButtonExit");
        Tick();
        Assert.Equal("menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void LegacyShop_ShortMoneyChargesNothing()
    {
        PlayerPrefs.SetInt("MONEY", 5);
        TankShop shop = LegacyScene();
        GameObject root = shop.gameObject;
        // The 10 price is above the balance of 5, so the Ok button is off and clicking it does
        // nothing.
        Assert.Equal("10", Buy(shop, "ButtonAddHP", false));
        Assert.False(On(root, "PanelBuy/ButtonOk"));
        Click(root, "PanelBuy/ButtonOk");
        Assert.Equal("40", Buy(shop, "ImWeapon2"));
        // After confirming weapon 2 the animator is in PanelBuyHide, yet MONEY stays 5 and all
        // three keys remain unwritten at -1.
        Assert.Equal("PanelBuyHide", root.GetComponent<Animator>().currentState);
        Click(root, "PanelMenu/ButtonNext");
        Buy(shop, "ButtonBuyOrSelected");
        Assert.Equal(5, Pref("MONEY"));
        Assert.Equal((-1, -1, -1), (Pref("TANK_1_MAX_HP"), Pref("TANK_1_BULLET_BUY"), Pref("TANK_2_IS_BUY")));
        Assert.Equal("Unlock", Txt(root, "PanelMenu/ButtonBuyOrSelected/Text"));
    }

    [Fact]
    public void LegacyShop_UpgradeCaps()
    {
        PlayerPrefs.SetInt("MONEY", 1000);
        string[] keys = { "MAX_HP", "MAX_ARM", "SPEED", "RECHARGE" }, buttons = { "HP", "Arm", "Speed", "Reload" };
        // HP and armor start at 4 and speed and recharge at 1; the caps are 5 and 2, so each stat
        // allows exactly one purchase.
        for (int i = 0; i < 4; i++) PlayerPrefs.SetInt("TANK_1_" + keys[i], i < 2 ? 4 : 1);
        TankShop shop = LegacyScene();
        GameObject root = shop.gameObject;
        for (int i = 0; i < 4; i++)
        {
            Assert.True(On(root, "PanelMenu/ButtonAdd" + buttons[i]));
            Buy(shop, "ButtonAdd" + buttons[i]);
            Assert.Equal(i < 2 ? 5 : 2, Pref("TANK_1_" + keys[i]));
            Assert.False(On(root, "PanelMenu/ButtonAdd" + buttons[i]));
            // A second attempt at the cap must leave the level unchanged.
            Buy(shop, "ButtonAdd" + buttons[i]);
            Assert.Equal(i < 2 ? 5 : 2, Pref("TANK_1_" + keys[i]));
        }
        // Each stat is charged once, 50, 75, 40 and 60, leaving 775.
        Assert.Equal(1000 - 50 - 75 - 40 - 60, Pref("MONEY"));
    }
}
