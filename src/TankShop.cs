/*
 * Runs the tank shop screen. It keeps one param_tank per tank in m_param_tanks, filled in Awake
 * with fixed prices, saved levels from SaveLoadManager and sprites from Resources.
 * m_curr_param_tank is the tank being browsed, while m_tank_selected is the saved active tank;
 * Start points the browse view at the active tank and draws the screen. For purchases, the public
 * button_*_click handlers only set DialogBuy's state and price and play the PanelBuyShow
 * animation. The matching buy_*_curr_tank handlers run only on the Messenger messages registered
 * in Awake: they charge the saved MONEY, save the new level or ownership, then redraw through
 * update_all_ui, reload the gold label and hide the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TankShop : MonoBehaviour
{
    /// <summary>
    /// Values start at 1 and are consecutive, so prev and next can step through tanks by adding or
    /// subtracting 1 from the int value. The saved TANK_SELECTED int also maps straight onto these
    /// values.
    /// </summary>
    public enum TankType
    {
        TANK_1 = 1,
        TANK_2 = 2,
    }

    /// <summary>
    /// One tank's shop data: the save keys it reads and writes, its current levels and its base
    /// prices. Instances live in m_param_tanks and the buy handlers change them in place, so the
    /// screen and the save stay in step without reloading.
    /// </summary>
    public class param_tank
    {
        public TankType  m_tank_type;
        public string    m_name;

        public Sprite    m_image_tank;
        public Sprite    m_image_bullet_1;
        public Sprite    m_image_bullet_2;
        public Sprite    m_image_bullet_3;

        /// <summary>
        /// Save keys for this tank, set by load_param_tank. The buy handlers write through these
        /// keys, so they never need to know which tank is current.
        /// </summary>
        public SaveLoadManager.Type      m_type_is_buy;
        public SaveLoadManager.Type      m_type_hp;
        public SaveLoadManager.Type      m_type_arm;
        public SaveLoadManager.Type      m_type_speed;
        public SaveLoadManager.Type      m_type_reload;
        public SaveLoadManager.Type      m_type_bullet;
        public SaveLoadManager.Type      m_type_bullet_buy;

        /// <summary>
        /// Levels loaded from the save. m_bullet is the active weapon slot (0, 1 or 2).
        /// m_bullet_buy records owned extra weapons as bits, 1 for weapon 2 and 2 for weapon 3, so
        /// 3 means both are owned.
        /// </summary>
        public bool      m_is_buy;
        public int       m_hp;
        public int       m_arm;
        public int       m_speed;
        public int       m_reload;
        public int       m_bullet;
        public int       m_bullet_buy;

        /// <summary>
        /// Base prices. Upgrade prices are multiplied by the next level in the buy code, and weapon
        /// 3 costs m_price_bullet times 3.
        /// </summary>
        public int       m_price_tank;
        public int       m_price_hp;
        public int       m_price_arm;
        public int       m_price_speed;
        public int       m_price_reload;
        public int       m_price_bullet;

        /// <summary>
        /// Starts with no sprites, not owned and every level at 0. load_param_tank and
        /// sprite_tank_load fill these in later, and any save key that is missing keeps the zero
        /// default.
        /// </summary>
        public param_tank(TankType tank_type,
                          string   name,        
                          int      price_tank,  
                          int      price_hp,    
                          int      price_arm,   
                          int      price_speed, 
                          int      price_reload,
                          int      price_bullet)
        {
            m_tank_type = tank_type;
            m_name = name;

            m_image_tank = null;
            m_image_bullet_1 = null;
            m_image_bullet_2 = null;
            m_image_bullet_3 = null;

            m_is_buy = false;
            m_hp = 0;
            m_arm = 0;
            m_speed = 0;
            m_reload = 0;
            m_bullet = 0;
            m_bullet_buy = 0;

            m_price_tank = price_tank;
            m_price_hp = price_hp;
            m_price_arm = price_arm;
            m_price_speed = price_speed;
            m_price_reload = price_reload;
            m_price_bullet = price_bullet;
        }
    }

    /// <summary>
    /// Upper bound for button_next_click; int_to_type_tank keeps its own bound of 2, which matches
    /// this value.
    /// </summary>
    const TankType LAST_TANK = TankType.TANK_2;

    private Animator              m_animator;
    private Text                  m_text_gold;

    private ProgressBarStateTank  m_pb_hp;
    private ProgressBarStateTank  m_pb_arm;
    private ProgressBarStateTank  m_pb_speed;
    private ProgressBarStateTank  m_pb_reload;
    private Text                  m_text_tank;
    private Image                 m_image_tank;
    private Image                 m_image_bullet_1;
    private Image                 m_image_bullet_2;
    private Image                 m_image_bullet_3;
    private Button                m_button_bullet_2;
    private Button                m_button_bullet_3;
    private Button                m_button_prev;
    private Button                m_button_next;
    private Button                m_button_add_hp;
    private Button                m_button_add_arm;
    private Button                m_button_add_speed;
    private Button                m_button_add_reload;

    private WeaponBorder          m_weapon_border_1;
    private WeaponBorder          m_weapon_border_2;
    private WeaponBorder          m_weapon_border_3;

    private Text                  m_text_tank_buy_or_selected;

    private DialogBuy             m_dialog_buy;

    /// <summary>
    /// The saved active tank as its enum int, separate from m_curr_param_tank, which is only the
    /// tank being browsed. It stays 1 when no TANK_SELECTED key exists.
    /// </summary>
    private int                                        m_tank_selected = 1;

    private Dictionary<TankType, param_tank>           m_param_tanks = new Dictionary<TankType, param_tank>();

    /// <summary>
    /// Plus-icon sprites taken from the scene's slot images in Awake and reused later to show
    /// buyable or unavailable weapon slots.
    /// </summary>
    private Sprite                m_plus_button_weapon;
    private Sprite                m_plus_button_weapon_disable;

    private Sprite[]              m_sprites;

    /// <summary>
    /// The tank currently shown. It is null until Start, and every update_* method dereferences it.
    /// </summary>
    private param_tank            m_curr_param_tank;

    /// <summary>
    /// Handlers are added here and removed in OnDestroy with the same delegates, so a destroyed
    /// shop stops receiving buy messages.
    /// </summary>
    void Awake()
    {
        Messenger.AddListener("unlock_curr_tank"     , unlock_curr_tank);
        Messenger.AddListener("hide_panel_buy"        , hide_panel_buy);
        Messenger.AddListener("buy_hp_curr_tank"      , buy_hp_curr_tank);
        Messenger.AddListener("buy_arm_curr_tank"     , buy_arm_curr_tank);
        Messenger.AddListener("buy_speed_curr_tank"   , buy_speed_curr_tank);
        Messenger.AddListener("buy_reload_curr_tank"  , buy_reload_curr_tank);
        Messenger.AddListener("buy_weapon_2_curr_tank", buy_weapon_2_curr_tank);
        Messenger.AddListener("buy_weapon_3_curr_tank", buy_weapon_3_curr_tank);

        m_animator = GetComponent<Animator>();

        m_text_gold = transform.Find("PanelMenu/TextGold").GetComponent<Text>();
        // Must follow the m_text_gold lookup, since load_gold writes into that Text.
        load_gold();

        m_pb_hp = transform.Find("PanelMenu/Panel5StepsHP").GetComponent<ProgressBarStateTank>();
        m_pb_arm = transform.Find("PanelMenu/Panel5StepsArm").GetComponent<ProgressBarStateTank>();
        m_pb_speed = transform.Find("PanelMenu/Panel2StepsSpeed").GetComponent<ProgressBarStateTank>();
        m_pb_reload = transform.Find("PanelMenu/Panel2StepsReload").GetComponent<ProgressBarStateTank>();
        m_text_tank = transform.Find("PanelMenu/TextTankName").GetComponent<Text>();
        m_image_tank = transform.Find("PanelMenu/ImageTank").GetComponent<Image>();

        m_button_prev = transform.Find("PanelMenu/ButtonPrev").GetComponent<Button>();
        m_button_next = transform.Find("PanelMenu/ButtonNext").GetComponent<Button>();

        m_button_add_hp = transform.Find("PanelMenu/ButtonAddHP").GetComponent<Button>();
        m_button_add_arm = transform.Find("PanelMenu/ButtonAddArm").GetComponent<Button>();
        m_button_add_speed = transform.Find("PanelMenu/ButtonAddSpeed").GetComponent<Button>();
        m_button_add_reload = transform.Find("PanelMenu/ButtonAddReload").GetComponent<Button>();

        m_weapon_border_1 = transform.Find("PanelMenu/ImWeapon1").GetComponent<WeaponBorder>();
        m_weapon_border_2 = transform.Find("PanelMenu/ImWeapon2").GetComponent<WeaponBorder>();
        m_weapon_border_3 = transform.Find("PanelMenu/ImWeapon3").GetComponent<WeaponBorder>();

        m_image_bullet_1 = transform.Find("PanelMenu/ImWeapon1").GetComponent<Image>();
        m_image_bullet_2 = transform.Find("PanelMenu/ImWeapon2").GetComponent<Image>();
        m_image_bullet_3 = transform.Find("PanelMenu/ImWeapon3").GetComponent<Image>();
        m_button_bullet_2 = transform.Find("PanelMenu/ImWeapon2").GetComponent<Button>();
        m_button_bullet_3 = transform.Find("PanelMenu/ImWeapon3").GetComponent<Button>();
        // These must be read before any update_bullet call overwrites the slot images. Awake runs
        // before Start's first update_all_ui, so the scene's original plus icons are the ones
        // captured.
        m_plus_button_weapon = m_image_bullet_2.sprite;
        m_plus_button_weapon_disable = m_image_bullet_3.sprite;

        m_text_tank_buy_or_selected = transform.Find("PanelMenu/ButtonBuyOrSelected/Text").GetComponent<Text>();

        m_dialog_buy = transform.Find("PanelBuy").GetComponent<DialogBuy>();
        
        // A missing key keeps the default of 1; an out-of-range saved value is later mapped to
        // TANK_1 by int_to_type_tank.
        if (SaveLoadManager.HasKey(SaveLoadManager.Type.TANK_SELECTED))
        {
            m_tank_selected = SaveLoadManager.GetInt(SaveLoadManager.Type.TANK_SELECTED);
        }

        // Order matters: init_param_tank creates the dictionary entries that load_param_tank and
        // sprite_tank_load index. Without those entries, the lookups would throw
        // KeyNotFoundException.
        init_param_tank();
        load_param_tank();

        // Every sprite under the Resources path Sprites/TankShop goes through sprite_tank_load,
        // which ignores names it does not know.
        m_sprites = Resources.LoadAll<Sprite>("Sprites/TankShop");
        foreach(Sprite a_sprite in m_sprites)
        {
            sprite_tank_load(a_sprite);
        }
    }

    void OnDestroy()
    {
        Messenger.RemoveListener("unlock_curr_tank"     , unlock_curr_tank);
        Messenger.RemoveListener("hide_panel_buy"        , hide_panel_buy);
        Messenger.RemoveListener("buy_hp_curr_tank"      , buy_hp_curr_tank);
        Messenger.RemoveListener("buy_arm_curr_tank"     , buy_arm_curr_tank);
        Messenger.RemoveListener("buy_speed_curr_tank"   , buy_speed_curr_tank);
        Messenger.RemoveListener("buy_reload_curr_tank"  , buy_reload_curr_tank);
        Messenger.RemoveListener("buy_weapon_2_curr_tank", buy_weapon_2_curr_tank);
        Messenger.RemoveListener("buy_weapon_3_curr_tank", buy_weapon_3_curr_tank);
    }

    /// <summary>
    /// int_to_type_tank guards the saved int, so this lookup always finds an entry; for example, a
    /// saved 7 becomes TANK_1.
    /// </summary>
    void Start()
    {
        m_curr_param_tank = m_param_tanks[int_to_type_tank(m_tank_selected)];

        update_all_ui();
    }
 
    void Update()
    {
    }

    void init_param_tank()
    {
        // The numbers after the name are prices for the tank, HP, armour, speed, reload and extra
        // weapon. Tank1990 costs 0 but is marked owned in load_param_tank anyway.
        m_param_tanks.Add(TankType.TANK_1, new param_tank(TankType.TANK_1, "Tank1990", 0   , 10  , 15  , 20  , 30  , 40));
        m_param_tanks.Add(TankType.TANK_2, new param_tank(TankType.TANK_2, "MBT"     , 10  , 2000, 2000, 2000, 2000, 3000));
    }

    void load_param_tank()
    {
        param_tank a_param_tank = null;
        
        a_param_tank = m_param_tanks[TankType.TANK_1];
        load_param_tank(a_param_tank, 
                        SaveLoadManager.Type.TANK_1_IS_BUY,
                        SaveLoadManager.Type.TANK_1_MAX_HP,
                        SaveLoadManager.Type.TANK_1_MAX_ARM,
                        SaveLoadManager.Type.TANK_1_SPEED,
                        SaveLoadManager.Type.TANK_1_RECHARGE,
                        SaveLoadManager.Type.TANK_1_BULLET,
                        SaveLoadManager.Type.TANK_1_BULLET_BUY);

        // TANK_1 is forced to owned after loading, whatever TANK_1_IS_BUY holds, so at least one
        // tank is always usable.
        a_param_tank.m_is_buy = true;

        a_param_tank = m_param_tanks[TankType.TANK_2];
        load_param_tank(a_param_tank, 
                        SaveLoadManager.Type.TANK_2_IS_BUY,
                        SaveLoadManager.Type.TANK_2_MAX_HP,
                        SaveLoadManager.Type.TANK_2_MAX_ARM,
                        SaveLoadManager.Type.TANK_2_SPEED,
                        SaveLoadManager.Type.TANK_2_RECHARGE,
                        SaveLoadManager.Type.TANK_2_BULLET,
                        SaveLoadManager.Type.TANK_2_BULLET_BUY);
    }

    /// <summary>
    /// Binds the tank's save keys, then overwrites each default only when its key exists.
    /// Convert.ToBoolean turns any non-zero stored int into true.
    /// </summary>
    void load_param_tank(param_tank tank, 
                         SaveLoadManager.Type t_is_buy, 
                         SaveLoadManager.Type t_hp, 
                         SaveLoadManager.Type t_arm, 
                         SaveLoadManager.Type t_speed, 
                         SaveLoadManager.Type t_recharge, 
                         SaveLoadManager.Type t_bullet, 
                         SaveLoadManager.Type t_bullet_buy)
    {
        tank.m_type_is_buy = t_is_buy;
        tank.m_type_hp = t_hp;
        tank.m_type_arm = t_arm;
        tank.m_type_speed = t_speed;
        tank.m_type_reload = t_recharge;
        tank.m_type_bullet = t_bullet;
        tank.m_type_bullet_buy = t_bullet_buy;

        if (SaveLoadManager.HasKey(t_is_buy))
        {
            tank.m_is_buy = System.Convert.ToBoolean(SaveLoadManager.GetInt(t_is_buy));
        }

        if (SaveLoadManager.HasKey(t_hp))
        {
            tank.m_hp = SaveLoadManager.GetInt(t_hp);
        }

        if (SaveLoadManager.HasKey(t_arm))
        {
            tank.m_arm = SaveLoadManager.GetInt(t_arm);
        }

        if (SaveLoadManager.HasKey(t_speed))
        {
            tank.m_speed = SaveLoadManager.GetInt(t_speed);
        }

        if (SaveLoadManager.HasKey(t_recharge))
        {
            tank.m_reload = SaveLoadManager.GetInt(t_recharge);
        }

        if (SaveLoadManager.HasKey(t_bullet))
        {
            tank.m_bullet = SaveLoadManager.GetInt(t_bullet);
        }

        if (SaveLoadManager.HasKey(t_bullet_buy))
        {
            tank.m_bullet_buy = SaveLoadManager.GetInt(t_bullet_buy);
        }
    }

    /// <summary>
    /// Matches sprites by exact name: bullets 1 to 3 belong to TANK_1 and bullets 4 to 6 to TANK_2.
    /// A sprite missing from Resources leaves that field null.
    /// </summary>
    void sprite_tank_load(Sprite sprite)
    {
        switch(sprite.name)
        {
            case "Tank_1_avatar":
            {
                m_param_tanks[TankType.TANK_1].m_image_tank = sprite;
                break;
            }

            case "Bullet_1_avatar":
            {
                m_param_tanks[TankType.TANK_1].m_image_bullet_1 = sprite;
                break;
            }
                
            case "Bullet_2_avatar":
            {
                m_param_tanks[TankType.TANK_1].m_image_bullet_2 = sprite;
                break;
            }

            case "Bullet_3_avatar":
            {
                m_param_tanks[TankType.TANK_1].m_image_bullet_3 = sprite;
                break;
            }

            case "Tank_2_avatar":
            {
                m_param_tanks[TankType.TANK_2].m_image_tank = sprite;
                break;
            }

            case "Bullet_4_avatar":
            {
                m_param_tanks[TankType.TANK_2].m_image_bullet_1 = sprite;
                break;
            }

            case "Bullet_5_avatar":
            {
                m_param_tanks[TankType.TANK_2].m_image_bullet_2 = sprite;
                break;
            }

            case "Bullet_6_avatar":
            {
                m_param_tanks[TankType.TANK_2].m_image_bullet_3 = sprite;
                break;
            }
        }
    }

    /// <summary>
    /// Draws the name, picture, weapon slots and the four progress bars for the browsed tank.
    /// </summary>
    void update_ui_tankselected()
    {
        param_tank s_tank = m_curr_param_tank;

        m_text_tank.text = s_tank.m_name;
        m_image_tank.sprite = s_tank.m_image_tank;

        update_bullet(s_tank);

        m_pb_hp.set_progress(s_tank.m_hp);
        m_pb_arm.set_progress(s_tank.m_arm);
        m_pb_speed.set_progress(s_tank.m_speed);
        m_pb_reload.set_progress(s_tank.m_reload);
    }

    /// <summary>
    /// Both extra-weapon buttons are re-enabled first, because a previously shown tank may have
    /// left them disabled. The owned-weapon bits then choose each slot's image: an owned weapon
    /// shows its sprite, an unowned one shows the plus icon. With nothing owned, slot 3 shows the
    /// disabled plus and cannot be clicked. Values outside 0..3 leave slots 2 and 3 as they were.
    /// </summary>
    void update_bullet(param_tank pr_tank)
    {
        m_image_bullet_1.sprite = pr_tank.m_image_bullet_1;

        m_button_bullet_2.interactable = true;
        m_button_bullet_3.interactable = true;

        if (pr_tank.m_bullet_buy == 0)
        {
            m_image_bullet_2.sprite = m_plus_button_weapon;
            m_image_bullet_3.sprite = m_plus_button_weapon_disable;
            m_button_bullet_3.interactable = false;
        }

        if (pr_tank.m_bullet_buy == 1)
        {
            m_image_bullet_2.sprite = pr_tank.m_image_bullet_2;
            m_image_bullet_3.sprite = m_plus_button_weapon;
        }

        if (pr_tank.m_bullet_buy == 2)
        {
            m_image_bullet_2.sprite = m_plus_button_weapon;
            m_image_bullet_3.sprite = pr_tank.m_image_bullet_3;
        }

        if (pr_tank.m_bullet_buy == 3)
        {
            m_image_bullet_2.sprite = pr_tank.m_image_bullet_2;
            m_image_bullet_3.sprite = pr_tank.m_image_bullet_3;
        }
    }

    /// <summary>
    /// The first tank has no previous and the last has no next; any other type would enable both
    /// buttons.
    /// </summary>
    void check_button_prev_and_next()
    {
        if (m_curr_param_tank.m_tank_type == TankType.TANK_1)
        {
            m_button_prev.interactable = false;
            m_button_next.interactable = true;
            return;
        }

        if (m_curr_param_tank.m_tank_type == TankType.TANK_2)
        {
            m_button_prev.interactable = true;
            m_button_next.interactable = false;
            return;
        }

        m_button_prev.interactable = true;
        m_button_next.interactable = true;
    }

    /// <summary>
    /// Maps a stored int to a TankType. Anything outside 1..2, or not defined in the enum, falls
    /// back to TANK_1, so dictionary lookups with the result never miss.
    /// </summary>
    TankType int_to_type_tank(int int_tank_type)
    {
        if (int_tank_type <= 0 || int_tank_type > 2)
        {
            return TankType.TANK_1;
        }

        if (System.Enum.IsDefined(typeof(TankType), int_tank_type))
        {
            return (TankType)int_tank_type;
        }
        else
        {
            return TankType.TANK_1;
        }
    }

    /// <summary>
    /// If the save has no MONEY key, the label keeps the text it already has.
    /// </summary>
    void load_gold()
    {
        if (SaveLoadManager.HasKey(SaveLoadManager.Type.MONEY))
        {
            m_text_gold.text = SaveLoadManager.GetInt(SaveLoadManager.Type.MONEY).ToString();
        }
    }

    /// <summary>
    /// Hides all three borders, then shows the one for m_bullet. A value outside 0..2 leaves none
    /// visible.
    /// </summary>
    void update_weapon_border()
    {
        int a_weapon = m_curr_param_tank.m_bullet;

        m_weapon_border_1.set_visible(false);
        m_weapon_border_2.set_visible(false);
        m_weapon_border_3.set_visible(false);

        if (a_weapon == 0)
        {
            m_weapon_border_1.set_visible(true);
        }

        if (a_weapon == 1)
        {
            m_weapon_border_2.set_visible(true);
        }

        if (a_weapon == 2)
        {
            m_weapon_border_3.set_visible(true);
        }
    }

    /// <summary>
    /// Labels the main button: Unlock when the tank is not owned, Selected! when the browsed tank
    /// is the saved active one, otherwise Select.
    /// </summary>
    void update_curr_tank_buy_or_selected()
    {
        bool is_buy = m_curr_param_tank.m_is_buy;
        if (is_buy)
        {
            param_tank a_param_tank = null;

            a_param_tank = m_param_tanks[int_to_type_tank(m_tank_selected)];
            if (m_curr_param_tank.m_tank_type == a_param_tank.m_tank_type)
            {
                m_text_tank_buy_or_selected.text = "Selected!";
            }
            else
            {
                m_text_tank_buy_or_selected.text = "Select";
            }
        }
        else
        {
            m_text_tank_buy_or_selected.text = "Unlock";
        }
    }

    /// <summary>
    /// Runs last in update_all_ui, so its locked-tank state overrides what update_bullet drew. The
    /// caps here (5 for HP and armour, 2 for speed and reload) match the guards in the click and
    /// buy handlers, and they disable the button even on owned tanks.
    /// </summary>
    void update_button_buy_or_not()
    {
        bool is_buy = m_curr_param_tank.m_is_buy;
        if (is_buy)
        {
            m_button_add_hp.interactable = true;
            m_button_add_arm.interactable = true;
            m_button_add_speed.interactable = true;
            m_button_add_reload.interactable = true;

            update_bullet(m_curr_param_tank);
        }
        else
        {
            m_button_add_hp.interactable = false;
            m_button_add_arm.interactable = false;
            m_button_add_speed.interactable = false;
            m_button_add_reload.interactable = false;

            m_image_bullet_2.sprite = m_plus_button_weapon_disable;
            m_image_bullet_3.sprite = m_plus_button_weapon_disable;

            m_button_bullet_2.interactable = false;
            m_button_bullet_3.interactable = false;
        }

        if (m_curr_param_tank.m_hp >= 5)
        {
            m_button_add_hp.interactable = false;
        }
        
        if (m_curr_param_tank.m_arm >= 5)
        {
            m_button_add_arm.interactable = false;
        }
        
        if (m_curr_param_tank.m_speed >= 2)
        {
            m_button_add_speed.interactable = false;
        }
        
        if (m_curr_param_tank.m_reload >= 2)
        {
            m_button_add_reload.interactable = false;
        }
    }

    public void button_exit_click()
    {
        SceneManager.LoadScene ("menu");
    }

    /// <summary>
    /// Steps the browsed tank down by one enum value; at TANK_1 it returns without redrawing.
    /// Browsing never changes the saved selection.
    /// </summary>
    public void button_prev_click()
    {
        int int_curr_tank_type = (int)m_curr_param_tank.m_tank_type;
        int_curr_tank_type = int_curr_tank_type - 1;
        if (int_curr_tank_type < (int)TankType.TANK_1)
        {
            return;
        }

        m_curr_param_tank = m_param_tanks[int_to_type_tank(int_curr_tank_type)];

        update_all_ui();
    }

    /// <summary>
    /// Steps up by one; past LAST_TANK it returns without redrawing.
    /// </summary>
    public void button_next_click()
    {
        int int_curr_tank_type = (int)m_curr_param_tank.m_tank_type;
        int_curr_tank_type = int_curr_tank_type + 1;
        if (int_curr_tank_type > (int)LAST_TANK)
        {
            return;
        }

        m_curr_param_tank = m_param_tanks[int_to_type_tank(int_curr_tank_type)];
        Debug.Log(m_curr_param_tank.m_name);
        update_all_ui();
    }

    /// <summary>
    /// Opens the purchase dialog without charging anything. The price is the base times the next
    /// level: Tank1990 at HP 2 pays 10 × 3 = 30, and its five steps cost 10, 20, 30, 40 and 50.
    /// </summary>
    public void button_add_hp_click()
    {
        int a_hp = m_curr_param_tank.m_hp;
        if (a_hp >= 5)
        {
            return;
        }

        m_dialog_buy.StateBuy = DialogBuy.State.BUY_HP;
        m_dialog_buy.Price = m_curr_param_tank.m_price_hp * (1 + a_hp);
        m_animator.Play("PanelBuyShow");
    }

    /// <summary>
    /// Runs on the buy_hp_curr_tank message. It re-checks the cap and recomputes the price from the
    /// current level rather than reading it from the dialog. A missing MONEY key counts as 0 gold;
    /// if gold is short, the panel is hidden and nothing is saved.
    /// </summary>
    void buy_hp_curr_tank()
    {
        int a_hp = m_curr_param_tank.m_hp;
        if (a_hp >= 5)
        {
            return;
        }

        int a_gold = 99999999;
        int a_money_gold = 0;
        if (SaveLoadManager.HasKey(SaveLoadManager.Type.MONEY))
        {
            a_money_gold = SaveLoadManager.GetInt(SaveLoadManager.Type.MONEY);
        }

        a_gold = m_curr_param_tank.m_price_hp * (1 + a_hp);
        if (a_money_gold < a_gold)
        {
            hide_panel_buy();
            return;
        }
        // Gold is saved before the new level, and the in-memory level changes after both writes.
        // Then the screen and the gold label are refreshed.
        a_money_gold = a_money_gold - a_gold;
        SaveLoadManager.SetInt(SaveLoadManager.Type.MONEY, a_money_gold);

        a_hp = a_hp + 1;
        SaveLoadManager.SetInt(m_curr_param_tank.m_type_hp, a_hp);
        m_curr_param_tank.m_hp = a_hp;

        update_all_ui();
        load_gold();
        hide_panel_buy();
    }

    /// <summary>
    /// Same flow as HP; for example, MBT armour from level 0 costs 2000, then 4000.
    /// </summary>
    public void button_add_arm_click()
    {
        int a_arm = m_curr_param_tank.m_arm;
        if (a_arm >= 5)
        {
            return;
        }

        m_dialog_buy.StateBuy = DialogBuy.State.BUY_ARM;
        m_dialog_buy.Price = m_curr_param_tank.m_price_arm * (1 + a_arm);
        m_animator.Play("PanelBuyShow");
    }

    /// <summary>
    /// Same checks and write order as buy_hp_curr_tank, using the armour level and key.
    /// </summary>
    void buy_arm_curr_tank()
    {
        int a_arm = m_curr_param_tank.m_arm;
        if (a_arm >= 5)
        {
            return;
        }

        int a_gold = 99999999;
        int a_money_gold = 0;
        if (SaveLoadManager.HasKey(SaveLoadManager.Type.MONEY))
        {
            a_money_gold = SaveLoadManager.GetInt(SaveLoadManager.Type.MONEY);
        }

        a_gold = m_curr_param_tank.m_price_arm * (1 + a_arm);
        if (a_money_gold < a_gold)
        {
            hide_panel_buy();
            return;
        }
        a_money_gold = a_money_gold - a_gold;
        SaveLoadManager.SetInt(SaveLoadManager.Type.MONEY, a_money_gold);

        a_arm = a_arm + 1;
        SaveLoadManager.SetInt(m_curr_param_tank.m_type_arm, a_arm);
        m_curr_param_tank.m_arm = a_arm;

        update_all_ui();
        load_gold();
        hide_panel_buy();
    }

    /// <summary>
    /// Speed caps at 2, so MBT pays 2000 then 4000, and Tank1990 pays 20 then 40.
    /// </summary>
    public void button_add_speed_click()
    {
        int a_speed = m_curr_param_tank.m_speed;
        if (a_speed >= 2)
        {
            return;
        }

        m_dialog_buy.StateBuy = DialogBuy.State.BUY_SPEED;
        m_dialog_buy.Price = m_curr_param_tank.m_price_speed * (1 + a_speed);
        m_animator.Play("PanelBuyShow");
    }

    /// <summary>
    /// Same checks and write order as buy_hp_curr_tank, using the speed level and key.
    /// </summary>
    void buy_speed_curr_tank()
    {
        int a_speed = m_curr_param_tank.m_speed;
        if (a_speed >= 2)
        {
            return;
        }

        int a_gold = 99999999;
        int a_money_gold = 0;
        if (SaveLoadManager.HasKey(SaveLoadManager.Type.MONEY))
        {
            a_money_gold = SaveLoadManager.GetInt(SaveLoadManager.Type.MONEY);
        }

        a_gold = m_curr_param_tank.m_price_speed * (1 + a_speed);
        if (a_money_gold < a_gold)
        {
            hide_panel_buy();
            return;
        }
        a_money_gold = a_money_gold - a_gold;
        SaveLoadManager.SetInt(SaveLoadManager.Type.MONEY, a_money_gold);

        a_speed = a_speed + 1;
        SaveLoadManager.SetInt(m_curr_param_tank.m_type_speed, a_speed);
        m_curr_param_tank.m_speed = a_speed;

        update_all_ui();
        load_gold();
        hide_panel_buy();
    }

    /// <summary>
    /// Reload caps at 2; Tank1990 pays 30, then 60.
    /// </summary>
    public void button_add_reload_click()
    {
        int a_reload = m_curr_param_tank.m_reload;
        if (a_reload >= 2)
        {
            return;
        }

        m_dialog_buy.StateBuy = DialogBuy.State.BUY_RELOAD;
        m_dialog_buy.Price = m_curr_param_tank.m_price_reload * (1 + a_reload);
        m_animator.Play("PanelBuyShow");
    }

    /// <summary>
    /// Same checks and write order as buy_hp_curr_tank, using the reload level and key.
    /// </summary>
    void buy_reload_curr_tank()
    {
        int a_reload = m_curr_param_tank.m_reload;
        if (a_reload >= 2)
        {
            return;
        }

        int a_gold = 99999999;
        int a_money_gold = 0;
        if (SaveLoadManager.HasKey(SaveLoadManager.Type.MONEY))
        {
            a_money_gold = SaveLoadManager.GetInt(SaveLoadManager.Type.MONEY);
        }

        a_gold = m_curr_param_tank.m_price_reload * (1 + a_reload);
        if (a_money_gold < a_gold)
        {
            hide_panel_buy();
            return;
        }
        a_money_gold = a_money_gold - a_gold;
        SaveLoadManager.SetInt(SaveLoadManager.Type.MONEY, a_money_gold);

        a_reload = a_reload + 1;
        SaveLoadManager.SetInt(m_curr_param_tank.m_type_reload, a_reload);
        m_curr_param_tank.m_reload = a_reload;

        update_all_ui();
        load_gold();
        hide_panel_buy();
    }

    /// <summary>
    /// Weapon 1 needs no purchase, so this only saves slot 0 as the active weapon.
    /// </summary>
    public void button_weapon_1_click() 
    {
        SaveLoadManager.SetInt(m_curr_param_tank.m_type_bullet, 0);
        m_curr_param_tank.m_bullet = 0;

        update_all_ui();
    }

    /// <summary>
    /// A bullet_buy of 0 or 2 means the weapon 2 bit is clear, so this opens the dialog at
    /// m_price_bullet; otherwise it saves slot 1 as active. The dialog path returns early without a
    /// redraw.
    /// </summary>
    public void button_weapon_2_click() 
    {
        int a_bullet_buy = m_curr_param_tank.m_bullet_buy;
        if (a_bullet_buy == 0 || a_bullet_buy == 2)
        {
            m_dialog_buy.StateBuy = DialogBuy.State.BUY_WEAPON_2;
            m_dialog_buy.Price = m_curr_param_tank.m_price_bullet;
            m_animator.Play("PanelBuyShow");
            return;
        }
        else
        {
            SaveLoadManager.SetInt(m_curr_param_tank.m_type_bullet, 1);
            m_curr_param_tank.m_bullet = 1;
        }

        update_all_ui();
    }

    /// <summary>
    /// Sets the weapon 2 bit and keeps weapon 3's: 0 becomes 1 and 2 becomes 3. The newly bought
    /// weapon also becomes the active one.
    /// </summary>
    void buy_weapon_2_curr_tank()
    {
        int a_gold = 99999999;
        int a_money_gold = 0;
        if (SaveLoadManager.HasKey(SaveLoadManager.Type.MONEY))
        {
            a_money_gold = SaveLoadManager.GetInt(SaveLoadManager.Type.MONEY);
        }

        a_gold = m_curr_param_tank.m_price_bullet;
        if (a_money_gold < a_gold)
        {
            hide_panel_buy();
            return;
        }
        a_money_gold = a_money_gold - a_gold;
        SaveLoadManager.SetInt(SaveLoadManager.Type.MONEY, a_money_gold);

        SaveLoadManager.SetInt(m_curr_param_tank.m_type_bullet, 1);
        m_curr_param_tank.m_bullet = 1;

        int a_bullet_buy = m_curr_param_tank.m_bullet_buy;
        if (a_bullet_buy == 2 || a_bullet_buy == 3)
        {
            a_bullet_buy = 3;
        }
        else
        {
            a_bullet_buy = 1;
        }
        SaveLoadManager.SetInt(m_curr_param_tank.m_type_bullet_buy, a_bullet_buy);
        m_curr_param_tank.m_bullet_buy = a_bullet_buy;

        update_all_ui();
        load_gold();
        hide_panel_buy();
    }

    /// <summary>
    /// Weapon 3 costs three times the base price: Tank1990 pays 40 × 3 = 120 and MBT 9000. The
    /// dialog opens when bit 2 is clear.
    /// </summary>
    public void button_weapon_3_click() 
    {
        int a_bullet_buy = m_curr_param_tank.m_bullet_buy;
        if (a_bullet_buy == 0 || a_bullet_buy == 1)
        {
            m_dialog_buy.StateBuy = DialogBuy.State.BUY_WEAPON_3;
            m_dialog_buy.Price = m_curr_param_tank.m_price_bullet * 3;
            m_animator.Play("PanelBuyShow");
            return;
        }
        else
        {
            SaveLoadManager.SetInt(m_curr_param_tank.m_type_bullet, 2);
            m_curr_param_tank.m_bullet = 2;
        }

        update_all_ui();
    }

    /// <summary>
    /// Sets the weapon 3 bit (0 becomes 2, 1 becomes 3) and makes slot 2 active.
    /// </summary>
    void buy_weapon_3_curr_tank()
    {
        int a_gold = 99999999;
        int a_money_gold = 0;
        if (SaveLoadManager.HasKey(SaveLoadManager.Type.MONEY))
        {
            a_money_gold = SaveLoadManager.GetInt(SaveLoadManager.Type.MONEY);
        }

        a_gold = m_curr_param_tank.m_price_bullet * 3;
        if (a_money_gold < a_gold)
        {
            hide_panel_buy();
            return;
        }
        a_money_gold = a_money_gold - a_gold;
        SaveLoadManager.SetInt(SaveLoadManager.Type.MONEY, a_money_gold);

        SaveLoadManager.SetInt(m_curr_param_tank.m_type_bullet, 2);
        m_curr_param_tank.m_bullet = 2;

        int a_bullet_buy = m_curr_param_tank.m_bullet_buy;
        if (a_bullet_buy == 1 || a_bullet_buy == 3)
        {
            a_bullet_buy = 3;
        }
        else
        {
            a_bullet_buy = 2;
        }
        SaveLoadManager.SetInt(m_curr_param_tank.m_type_bullet_buy, a_bullet_buy);
        m_curr_param_tank.m_bullet_buy = a_bullet_buy;

        update_all_ui();
        load_gold();
        hide_panel_buy();
    }

    /// <summary>
    /// For an owned tank, saves it as active unless it already is; only the button label depends on
    /// that, so a full redraw isn't needed. For a locked tank, opens the dialog at the tank price.
    /// </summary>
    public void button_buy_or_selected_click()
    {
        bool is_buy = m_curr_param_tank.m_is_buy;
        if (is_buy)
        {
            if (m_tank_selected == (int)m_curr_param_tank.m_tank_type)
            {
                return;
            }

            m_tank_selected = (int)m_curr_param_tank.m_tank_type;
            SaveLoadManager.SetInt(SaveLoadManager.Type.TANK_SELECTED, m_tank_selected);
            update_curr_tank_buy_or_selected();
        }
        else
        {
            m_dialog_buy.StateBuy = DialogBuy.State.BUY_TANK;
            m_dialog_buy.Price = m_curr_param_tank.m_price_tank;
            m_animator.Play("PanelBuyShow");
        }
    }

    /// <summary>
    /// Charges m_price_tank (10 for MBT) and saves ownership as 1. It does not make the tank
    /// active; that still takes a Select press.
    /// </summary>
    void unlock_curr_tank()
    {
        int a_gold = 99999999;
        int a_money_gold = 0;
        if (SaveLoadManager.HasKey(SaveLoadManager.Type.MONEY))
        {
            a_money_gold = SaveLoadManager.GetInt(SaveLoadManager.Type.MONEY);
        }

        a_gold = m_curr_param_tank.m_price_tank;
        if (a_money_gold < a_gold)
        {
            hide_panel_buy();
            return;
        }
        a_money_gold = a_money_gold - a_gold;
        SaveLoadManager.SetInt(SaveLoadManager.Type.MONEY, a_money_gold);

        SaveLoadManager.SetInt(m_curr_param_tank.m_type_is_buy, 1);
        m_curr_param_tank.m_is_buy = true;

        update_all_ui();
        load_gold();
        hide_panel_buy();
    }

    /// <summary>
    /// Also registered as the hide_panel_buy message handler. The buy handlers call it both after a
    /// purchase and when gold is short.
    /// </summary>
    void hide_panel_buy()
    {
        m_animator.Play("PanelBuyHide");
    }

    /// <summary>
    /// Order matters: update_ui_tankselected and update_button_buy_or_not both set the weapon-slot
    /// sprites and buttons, and the last write wins.
    /// </summary>
    void update_all_ui()
    {
        update_ui_tankselected();
        check_button_prev_and_next();
        update_weapon_border();
        update_curr_tank_buy_or_selected();
        update_button_buy_or_not();
    }
}
