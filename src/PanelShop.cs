/*
 * Drives the tank shop screen from saved progress. Start builds the list of visible tanks from the
 * TankPropertyJson singleton and per-tank PlayerPrefs keys, then UpdateAllShop fills the avatar,
 * name, money, stat texts, upgrade bars and buttons for the tank at m_curr_index_tank. Upgrade and
 * unlock buttons never spend money directly: they raise OnBuyPanel with the price, the saved
 * balance and a Buy* method, and that method, when invoked, charges through BuyParam, bumps a
 * counter, writes it to PlayerPrefs, redraws the affected widgets and saves. PanelText and
 * ProgressBarStateTank are child widgets the shop writes to.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds five stat labels found under fixed child names; each setter only replaces one label's
/// text, so callers pass already formatted strings.
/// </summary>
public class PanelText : MonoBehaviour{
    private Text m_text_hp;
    private Text m_text_arm;
    private Text m_text_speed;
    private Text m_text_power;
    private Text m_text_reload;

    private void Awake()
    {
        m_text_hp = transform.Find("TextHP").GetComponent<Text> ();
        m_text_arm = transform.Find("TextArm").GetComponent<Text> ();
        m_text_speed = transform.Find("TextSpeed").GetComponent<Text> ();
        m_text_power = transform.Find("TextPower").GetComponent<Text> ();
        m_text_reload = transform.Find("TextReload").GetComponent<Text> ();
    }
    public void SetHp(string value) {
        m_text_hp.text = value;
    }
    public void SetArm(string value) {
        m_text_arm.text = value;
    }
    public void SetSpeed(string value) {
        m_text_speed.text = value;
    }
    public void SetPower(string value) {
        m_text_power.text = value;
    }
    public void SetReload(string value) {
        m_text_reload.text = value;
    }
}

/// <summary>
/// Shows a level as a row of child images: the first m_progress images get the enabled sprite, the
/// rest the disabled one.
/// </summary>
public class ProgressBarStateTank : MonoBehaviour {
    /// <summary>
    /// Level applied in Start; afterwards it holds whatever set_progress last stored.
    /// </summary>
    public int m_progress = 0;
    public Sprite m_sprite_enabled;
    public Sprite m_sprite_disable;
    private Image[] m_images;

    private void Awake() {
        // GetComponentsInChildren also returns an Image on this object itself, if present, and
        // follows hierarchy order, which decides which images light up first.
        m_images = GetComponentsInChildren<Image>();
    }

    private void Start () {
        if (m_sprite_enabled == null) {
            Debug.Log("Error: "+transform.name+" sprite enable == null ");
        }
        if (m_sprite_disable == null) {
            Debug.Log("Error: "+transform.name+" sprite disable == null ");
        }
        set_progress(m_progress);
    }

    public void set_progress(int progress) {
        // Out-of-range levels are only logged, not clamped: with 5 images, progress 7 still
        // enables all 5 and m_progress stores 7; progress 5 is logged as well.
        if (progress >= m_images.Length) {
            Debug.Log("Error: "+transform.name+" progress = " + progress);
        }
        // Zero and negative levels clear every image and are stored as 0, e.g. -2 becomes 0.
        if (progress <= 0) {
            foreach(Image image in m_images) {
                image.sprite = m_sprite_disable;
            }
            m_progress = 0;
        } else {
            // With 5 images and progress 3, indices 0 to 2 get the enabled sprite and 3 to 4 the
            // disabled one.
            for(int i=0;i<m_images.Length;i++) {
                if (i < progress) {
                    m_images[i].sprite = m_sprite_enabled;
                } else {
                    m_images[i].sprite = m_sprite_disable;
                }
            }
            m_progress = progress;
        }
    }
}

/// <summary>
/// Each button handler checks its event for subscribers before raising it, so without subscribers a
/// button does only its local work.
/// </summary>
public class PanelShop : AbstractPanel{
	/// <summary>
	/// Same parameter list as PanelBuyDialog.ShowPanel(int, int, Callback): price, current balance
	/// and the action to run on confirmation.
	/// </summary>
	public delegate void CallbackBuy(int price, int money, Callback callback);
    /// <summary>
    /// Carries the amount the next top-up would add and the action that applies it.
    /// </summary>
    public delegate void CallbackAddMoney(int add_money, Callback callback);
    public event Callback OnClickToMenu;
    public event Callback OnClickToLoadLevel;
    public event CallbackBuy OnBuyPanel;
	public event CallbackAddMoney OnAddMoneyPanel;

    private Image m_image_avatar;
    //Для всех панелей
    private Button m_button_to_menu;									// Кнопка возврата в меню
    private Button m_button_prev;										// Кнопка навигации влево 
    private Button m_button_next;										// Кнопка навигации вправо
    private Button m_button_play;										// Кнопка начала игры
    // Для инфо панели о танке
    private Button m_button_add_hp;
    private Button m_button_add_arm;
    private Button m_button_add_speed;
    private Button m_button_add_power;
    private Button m_button_add_reload;
    private Button m_button_add_money;
    private Button m_button_buy_or_selected;
    private Text m_text_selected;
    private Text m_text_tank_name;
    private Text m_text_money;
    private ProgressBarStateTank m_progressbar_hp;
    private ProgressBarStateTank m_progressbar_arm;
    private ProgressBarStateTank m_progressbar_speed;
    private ProgressBarStateTank m_progressbar_power;
    private ProgressBarStateTank m_progressbar_reload;
    private PanelText m_panel_text;
    //Табло
    private Transform m_panel;
    // Индекс текущего танка
    private int m_curr_index_tank = 0;
    // Положение окна при скрытии
    private Vector3 m_hide_position = new Vector3(-2000.0f,0.0f, 0.0f);
    // Положение окна при показе
    private Vector3 m_start_position = new Vector3(2000.0f, 0.0f, 0.0f);
    // Свойства экземпляров танков
    private List<TankPropertyShop> m_list_tank = new List<TankPropertyShop>();
    // Выбранный тип танка
    private int m_tank_selected = 1;

    /// <summary>
    /// Only looks up children and wires handlers; handlers that index m_list_tank rely on Start
    /// having filled it before any click arrives.
    /// </summary>
    private void Awake() {
        // Получим все объекты меню
        m_image_avatar = transform.Find("Panel/ImageAvatar").GetComponent<Image>();
        m_button_to_menu = transform.Find("Panel/ButtonToMenu").GetComponent<Button>();
        m_button_prev = transform.Find("Panel/ButtonPrev").GetComponent<Button>();
        m_button_next = transform.Find("Panel/ButtonNext").GetComponent<Button>();
        m_button_play = transform.Find("Panel/ButtonPlay").GetComponent<Button>();
        m_button_add_hp = transform.Find("Panel/ButtonAddHP").GetComponent<Button>();
        m_button_add_arm = transform.Find("Panel/ButtonAddArm").GetComponent<Button>();
        m_button_add_speed = transform.Find("Panel/ButtonAddSpeed").GetComponent<Button>();
        m_button_add_power = transform.Find("Panel/ButtonAddPower").GetComponent<Button>();
        m_button_add_reload = transform.Find("Panel/ButtonAddReload").GetComponent<Button>();
        m_button_add_money = transform.Find("Panel/ButtonAddMoney").GetComponent<Button>();
        m_button_buy_or_selected = transform.Find("Panel/ButtonBuyOrSelected").GetComponent<Button>();
        m_text_selected = transform.Find("Panel/ButtonBuyOrSelected/Text").GetComponent<Text>();
        m_text_tank_name = transform.Find("Panel/TextTankName").GetComponent<Text>();
        m_text_money = transform.Find("Panel/TextMoney").GetComponent<Text>();
        m_progressbar_hp = transform.Find("Panel/PanelProgressBarHP").GetComponent<ProgressBarStateTank>();
        m_progressbar_arm = transform.Find("Panel/PanelProgressBarArm").GetComponent<ProgressBarStateTank>();
        m_progressbar_speed = transform.Find("Panel/PanelProgressBarSpeed").GetComponent<ProgressBarStateTank>();
        m_progressbar_power = transform.Find("Panel/PanelProgressBarPower").GetComponent<ProgressBarStateTank>();
        m_progressbar_reload = transform.Find("Panel/PanelProgressBarReload").GetComponent<ProgressBarStateTank>();
        m_panel_text = transform.Find("Panel/PanelText").GetComponent<PanelText> ();

        // Поле панели
        m_panel = transform.Find("Panel");

        // Подписки на кнопки
        m_button_to_menu.onClick.AddListener(() =>{
            // Raised before HidePanel starts the slide-out.
            if (OnClickToMenu != null) {
                OnClickToMenu.Invoke();
            }
            HidePanel();
        });
        m_button_play.onClick.AddListener(() => {
            if (OnClickToLoadLevel != null) {
                OnClickToLoadLevel.Invoke();
            }
            HidePanel();
        });
        m_button_prev.onClick.AddListener(() => {
            // m_curr_index_tank is a position in m_list_tank, not a tank type; Prev wraps from the
            // first entry to the last, e.g. with 3 visible tanks index 0 becomes 2, and each step
            // redraws the whole shop.
            int size = m_list_tank.Count;
            m_curr_index_tank--;
            if (m_curr_index_tank < 0) {
                m_curr_index_tank = size - 1;
            }
            UpdateAllShop();
        });
        m_button_next.onClick.AddListener(() => {
            int size = m_list_tank.Count;
            m_curr_index_tank++;
            // Next wraps the other way: with 3 visible tanks index 2 becomes 0.
            if (m_curr_index_tank >= size) {
                m_curr_index_tank = 0;
            }
            UpdateAllShop();
        });
        // The balance read here only lets the dialog enable or disable its buy button; BuyHealth
        // reads it again and charges through BuyParam when confirmed. The next four handlers
        // follow the same pattern with their own price getter and Buy* method.
        m_button_add_hp.onClick.AddListener(() => {
            TankPropertyShop tank = m_list_tank[m_curr_index_tank];
            int price = tank.getPriceHP();
            int money = 0;
            if (PlayerPrefs.HasKey("MONEY")) {
                money = PlayerPrefs.GetInt("MONEY");
            }
            if (OnBuyPanel != null) {
                OnBuyPanel.Invoke(price, money, BuyHealth);
            }
        });
        m_button_add_arm.onClick.AddListener(() => {
            TankPropertyShop tank = m_list_tank[m_curr_index_tank];
            int price = tank.getPriceArmor();
            int money = 0;
            if (PlayerPrefs.HasKey("MONEY")) {
                money = PlayerPrefs.GetInt("MONEY");
            }
            if (OnBuyPanel != null) {
                OnBuyPanel.Invoke(price, money, BuyArmor);
            }
        });
        m_button_add_speed.onClick.AddListener(() => {
            TankPropertyShop tank = m_list_tank[m_curr_index_tank];
            int price = tank.getPriceSpeed();
            int money = 0;
            if (PlayerPrefs.HasKey("MONEY")) {
                money = PlayerPrefs.GetInt("MONEY");
            }
            if (OnBuyPanel != null) {
                OnBuyPanel.Invoke(price, money, BuySpeed);
            }
        });
        m_button_add_power.onClick.AddListener(() => {
            TankPropertyShop tank = m_list_tank[m_curr_index_tank];
            int price = tank.getPriceDamage();
            int money = 0;
            if (PlayerPrefs.HasKey("MONEY")) {
                money = PlayerPrefs.GetInt("MONEY");
            }
            if (OnBuyPanel != null) {
                OnBuyPanel.Invoke(price, money, BuyPower);
            }
        });
        m_button_add_reload.onClick.AddListener(() => {
            TankPropertyShop tank = m_list_tank[m_curr_index_tank];
            int price = tank.getPriceReload();
            int money = 0;
            if (PlayerPrefs.HasKey("MONEY")) {
                money = PlayerPrefs.GetInt("MONEY");
            }
            if (OnBuyPanel != null) {
                OnBuyPanel.Invoke(price, money, BuyReload);
            }
        });
        m_button_buy_or_selected.onClick.AddListener(() => {
            TankPropertyShop tank = m_list_tank[m_curr_index_tank];
            // An owned tank can be selected: choosing a different owned tank stores its type under
            // TANK_SELECTED, saves and refreshes the buttons, while pressing on the already
            // selected tank does nothing.
            if (tank.m_is_buy != 0) {
                // Выбрать  этот танк
                if (m_tank_selected != tank.m_type) {
                    m_tank_selected = tank.m_type;
                    PlayerPrefs.SetInt("TANK_SELECTED", m_tank_selected);
                    PlayerPrefs.Save();
                    UpdateInteractableButtonAdd();
                    UpdateButtonSelected();
                }
            } else {
                // Купить танк
                int price = tank.m_cost;
                // An unowned tank goes through the same confirmation route as upgrades, with its
                // m_cost and BuyTank.
                int money = 0;
                if (PlayerPrefs.HasKey("MONEY")) {
                    money = PlayerPrefs.GetInt("MONEY");
                }
                if (OnBuyPanel != null) {
                    OnBuyPanel.Invoke(price, money, BuyTank);
                }
            }
        });
        // Добавление денег
        m_button_add_money.onClick.AddListener(() => {
            // The offered amount is the saved ADDMONEY value, 250 when none is saved; AddMoney
            // reads it again on confirmation and raises it for next time.
            int add_money = 250;
            if (PlayerPrefs.HasKey("ADDMONEY")) {
                add_money = PlayerPrefs.GetInt("ADDMONEY");
            }
            if (OnAddMoneyPanel != null) {
                OnAddMoneyPanel.Invoke(add_money, AddMoney);
            }
        });
    }

	private void Start() {
		// InitTankProperty must run first, because every Update* method indexes m_list_tank with
		// m_curr_index_tank.
		InitTankProperty ();
		UpdateAllShop();
	}

	private void InitTankProperty() {
		// Clearing makes a repeated call rebuild the list instead of appending to it.
		m_list_tank.Clear();
		TankPropertyJson shop = Singleton<TankPropertyJson>.Instance;
		int[] types = shop.getTypes();
        // The saved selection is read before the loop so the loop can point m_curr_index_tank at
        // it.
        if (PlayerPrefs.HasKey("TANK_SELECTED")) {
            m_tank_selected = PlayerPrefs.GetInt("TANK_SELECTED");
        }
		foreach (int type in types) {
			TankPropertyShop property = new TankPropertyShop(shop.getTankProperty(type));
			// Per-tank keys share the prefix Tank_<type>_, e.g. type 3 uses Tank_3_hide,
			// Tank_3_isbuy and Tank_3_buyhealth.
			string str_key = "Tank_" + property.m_type+"_";
            if (PlayerPrefs.HasKey(str_key+"hide")) {
                property.m_hide = PlayerPrefs.GetInt(str_key+"hide");
            }
			// Hidden tanks are left out of m_list_tank and none of their other keys are read, so
			// navigation never reaches them.
			if (property.m_hide == 0) {
				m_list_tank.Add(property);
			} else {
				continue;
			}
            // Runs after Add, so Count-1 is this tank's position; the saved selection becomes the
            // tank shown first, and if it is hidden or absent the index stays as it was.
            if (m_tank_selected == property.m_type) {
                m_curr_index_tank = m_list_tank.Count-1;
            }
            // Type 1 counts as owned whatever its isbuy key holds; other types keep the
            // constructor's value unless an isbuy key is saved.
            if (property.m_type != 1) {
                if (PlayerPrefs.HasKey (str_key + "isbuy")) {
                    property.m_is_buy = PlayerPrefs.GetInt (str_key + "isbuy");
                }
            } else {
                // базовый танк, который куплен
                property.m_is_buy = 1;
            }
            // Each upgrade counter is overwritten only when its key exists.
            if (PlayerPrefs.HasKey(str_key+"buyhealth")) {
                property.m_buy_health = PlayerPrefs.GetInt(str_key+"buyhealth");
            }
            if (PlayerPrefs.HasKey(str_key+"buyarmor")) {
                property.m_buy_armor = PlayerPrefs.GetInt(str_key+"buyarmor");
            }
            if (PlayerPrefs.HasKey(str_key+"buydamage")) {
                property.m_buy_damage = PlayerPrefs.GetInt(str_key+"buydamage");
            }
            if (PlayerPrefs.HasKey(str_key+"buyspeed")) {
                property.m_buy_speed = PlayerPrefs.GetInt(str_key+"buyspeed");
            }
            if (PlayerPrefs.HasKey(str_key+"buyreload")) {
                property.m_buy_reload = PlayerPrefs.GetInt(str_key+"buyreload");
            }
        }
    }

    /// <summary>
    /// Full redraw for the current tank, used at start and on navigation; purchases refresh only
    /// the widgets they change.
    /// </summary>
    private void UpdateAllShop() {
        UpdateAvatar();
        UpdateTextTankName();
        UpdateTextMoney();
        UpdateTextPanel();
        UpdateProgressBarHealth();
        UpdateProgressBarArmor();
        UpdateProgressBarDamage();
        UpdateProgressBarSpeed();
        UpdateProgressBarReload();
        UpdateInteractableButtonAdd();
        UpdateButtonSelected();
    }

    private void UpdateAvatar() {
        TankPropertyShop tank = m_list_tank[m_curr_index_tank];
        m_image_avatar.sprite = tank.m_avatar;
    }

    private void UpdateTextTankName() {
        TankPropertyShop tank = m_list_tank[m_curr_index_tank];
        m_text_tank_name.text = tank.m_name;
    }

    private void UpdateTextMoney() {
        int money = 0;
        // An unsaved balance reads as 0, the default every money read in this class uses.
        if (PlayerPrefs.HasKey("MONEY")) {
            money = PlayerPrefs.GetInt("MONEY");
        }
        m_text_money.text = money.ToString();
    }

    /// <summary>
    /// Buy* methods call this after bumping a counter, so the labels are re-read from the tank's
    /// getters.
    /// </summary>
    private void UpdateTextPanel() {
        TankPropertyShop tank = m_list_tank[m_curr_index_tank];
        m_panel_text.SetHp(tank.getHP().ToString());
        m_panel_text.SetArm(tank.getArmor().ToString());
        m_panel_text.SetPower(tank.getDamage().ToString());
        m_panel_text.SetSpeed(tank.getSpeed().ToString());
        m_panel_text.SetReload(tank.getReload().ToString());
    }

    private void UpdateProgressBarHealth() {
        TankPropertyShop tank = m_list_tank[m_curr_index_tank];
        // The bar level is the number of upgrades bought, not the stat value itself.
        m_progressbar_hp.set_progress(tank.m_buy_health);
    }

    private void UpdateProgressBarArmor() {
        TankPropertyShop tank = m_list_tank[m_curr_index_tank];
        m_progressbar_arm.set_progress(tank.m_buy_armor);
    }

    private void UpdateProgressBarDamage() {
        TankPropertyShop tank = m_list_tank[m_curr_index_tank];
        m_progressbar_power.set_progress(tank.m_buy_damage);
    }

    private void UpdateProgressBarSpeed() {
        TankPropertyShop tank = m_list_tank[m_curr_index_tank];
        m_progressbar_speed.set_progress(tank.m_buy_speed);
    }

    private void UpdateProgressBarReload() {
        TankPropertyShop tank = m_list_tank[m_curr_index_tank];
        m_progressbar_reload.set_progress(tank.m_buy_reload);
    }

    private void UpdateInteractableButtonAdd() {
        TankPropertyShop tank = m_list_tank[m_curr_index_tank];
        // All upgrade buttons close on an unowned tank; then each closes again at its cap: health
        // and armour at 6 purchases, damage, speed and reload at 4, e.g. m_buy_speed 4 disables
        // the speed button even on an owned tank.
        if (tank.m_is_buy == 0) {
            m_button_add_hp.interactable = false;
            m_button_add_arm.interactable = false;
            m_button_add_speed.interactable = false;
            m_button_add_power.interactable = false;
            m_button_add_reload.interactable = false;
        } else {
            m_button_add_hp.interactable = true;
            m_button_add_arm.interactable = true;
            m_button_add_speed.interactable = true;
            m_button_add_power.interactable = true;
            m_button_add_reload.interactable = true;
        }
        if (tank.m_buy_health >= 6) {
            m_button_add_hp.interactable = false;
        }
        if (tank.m_buy_armor >= 6) {
            m_button_add_arm.interactable = false;
        }
        if (tank.m_buy_damage >= 4) {
            m_button_add_power.interactable = false;
        }
        if (tank.m_buy_speed >= 4) {
            m_button_add_speed.interactable = false;
        }
        if (tank.m_buy_reload >= 4) {
            m_button_add_reload.interactable = false;
        }
    }

    private void UpdateButtonSelected() {
        TankPropertyShop tank = m_list_tank[m_curr_index_tank];
        // TANK_SELECTED is re-read here, so the saved value replaces m_tank_selected whenever a
        // key exists.
        if (PlayerPrefs.HasKey("TANK_SELECTED")) {
            m_tank_selected = PlayerPrefs.GetInt("TANK_SELECTED");
        }
        // Unowned shows Unlock, the selected owned tank Ok!, any other owned tank Select; colour
        // components are divided by 256, so 255 gives just under 1.
        if (tank.m_is_buy == 0) {
            m_text_selected.text = "Unlock";
            m_text_selected.color = new Color(246.0f/256.0f,128.0f/256.0f,128.0f/256.0f);
        } else if (m_tank_selected == tank.m_type) {
            m_text_selected.text = "Ok!";
            m_text_selected.color = new Color(108.0f/256.0f,204.0f/256.0f,95.0f/256.0f);
        } else {
            m_text_selected.text = "Select";
            m_text_selected.color = new Color(255.0f/256.0f,226.0f/256.0f,169.0f/256.0f);
        }
    }

    /// <summary>
    /// Shared charging step for every purchase: reads the balance (0 if unsaved) and writes the
    /// reduced balance without calling Save, leaving that to the caller. E.g. balance 500 and price
    /// 150 store 350 and return true.
    /// </summary>
    private bool BuyParam(int price) {
        int curr_money = 0;
        if (PlayerPrefs.HasKey("MONEY")) {
            curr_money = PlayerPrefs.GetInt("MONEY");
        }
        // Negative prices are charged as 1, e.g. -20 costs 1; a price of 0 passes through and
        // costs nothing.
        if (price < 0) {
            price = 1;
        }
        // A refused purchase returns false with PlayerPrefs untouched, e.g. balance 100 and price
        // 150.
        if (price > curr_money) {
            // Недостаточно денег
            return false;
        }
        curr_money -= price;
        PlayerPrefs.SetInt("MONEY", curr_money);
        return true;
    }

    /// <summary>
    /// Runs as the confirmation action for an unlock; the tank is looked up by m_curr_index_tank
    /// when this runs, not when the button was pressed.
    /// </summary>
    private void BuyTank() {
        TankPropertyShop tank = m_list_tank[m_curr_index_tank];
        int cost = tank.m_cost;
        if (!BuyParam(cost)) {
            return;
        }
        string str_key = "Tank_" + tank.m_type+"_";
        // Ownership is stored as 1 under Tank_<type>_isbuy and flushed by the Save at the end,
        // after the redraw.
        tank.m_is_buy = 1;
        PlayerPrefs.SetInt(str_key+"isbuy", tank.m_is_buy);
        UpdateTextMoney();
        UpdateInteractableButtonAdd();
        UpdateButtonSelected();
        PlayerPrefs.Save();
    }

    /// <summary>
    /// The price is read again at confirmation and the counter rises by one per purchase, e.g. 2
    /// becomes 3 and is stored under Tank_&lt;type&gt;_buyhealth. BuyArmor, BuySpeed, BuyPower and
    /// BuyReload repeat these steps with their own price getter, counter, key and bar.
    /// </summary>
    private void BuyHealth() {
        TankPropertyShop tank = m_list_tank[m_curr_index_tank];
        int price = tank.getPriceHP();
        if (!BuyParam(price)) {
            return;
        }
        string str_key = "Tank_" + tank.m_type+"_";
        tank.m_buy_health++;
        PlayerPrefs.SetInt(str_key+"buyhealth", tank.m_buy_health);
        UpdateTextMoney();
        UpdateProgressBarHealth();
        UpdateTextPanel();
        UpdateInteractableButtonAdd();
        PlayerPrefs.Save();
    }

    private void BuyArmor() {
        TankPropertyShop tank = m_list_tank[m_curr_index_tank];
        int price = tank.getPriceArmor();
        if (!BuyParam(price)) {
            return;
        }
        string str_key = "Tank_" + tank.m_type+"_";
        tank.m_buy_armor++;
        PlayerPrefs.SetInt(str_key+"buyarmor", tank.m_buy_armor);
        UpdateTextMoney();
        UpdateProgressBarArmor();
        UpdateTextPanel();
        UpdateInteractableButtonAdd();
        PlayerPrefs.Save();
    }

    private void BuySpeed() {
        TankPropertyShop tank = m_list_tank[m_curr_index_tank];
        int price = tank.getPriceSpeed();
        if (!BuyParam(price)) {
            return;
        }
        string str_key = "Tank_" + tank.m_type+"_";
        tank.m_buy_speed++;
        PlayerPrefs.SetInt(str_key+"buyspeed", tank.m_buy_speed);
        UpdateTextMoney();
        UpdateProgressBarSpeed();
        UpdateTextPanel();
        UpdateInteractableButtonAdd();
        PlayerPrefs.Save();
    }

    private void BuyPower() {
        TankPropertyShop tank = m_list_tank[m_curr_index_tank];
        int price = tank.getPriceDamage();
        if (!BuyParam(price)) {
            return;
        }
        string str_key = "Tank_" + tank.m_type+"_";
        tank.m_buy_damage++;
        PlayerPrefs.SetInt(str_key+"buydamage", tank.m_buy_damage);
        UpdateTextMoney();
        UpdateProgressBarDamage();
        UpdateTextPanel();
        UpdateInteractableButtonAdd();
        PlayerPrefs.Save();
    }

    private void BuyReload() {
        TankPropertyShop tank = m_list_tank[m_curr_index_tank];
        int price = tank.getPriceReload();
        if (!BuyParam(price)) {
            return;
        }
        string str_key = "Tank_" + tank.m_type+"_";
        tank.m_buy_reload++;
        PlayerPrefs.SetInt(str_key+"buyreload", tank.m_buy_reload);
        UpdateTextMoney();
        UpdateProgressBarReload();
        UpdateTextPanel();
        UpdateInteractableButtonAdd();
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Adds the current top-up and raises the next one by 50 up to 1000: with nothing saved, 250 is
    /// added and ADDMONEY becomes 300; at 950 the next top-up becomes 1000 and stays there.
    /// </summary>
    private void AddMoney() {
        int add_money = 250;
        if (PlayerPrefs.HasKey("ADDMONEY")) {
            add_money = PlayerPrefs.GetInt("ADDMONEY");
        }
        int money = 0;
        if (PlayerPrefs.HasKey("MONEY")) {
            money = PlayerPrefs.GetInt("MONEY");
        }
        money += add_money;
        PlayerPrefs.SetInt("MONEY", money);
        if (add_money < 1000) {
            add_money += 50;
        }
        PlayerPrefs.SetInt("ADDMONEY", add_money);
        UpdateTextMoney();
        PlayerPrefs.Save();
    }

    public override bool isActivePanel() {
        return m_panel.gameObject.activeSelf;
    }

    /// <summary>
    /// Only slides the panel from (2000, 0, 0) to the origin; this method neither activates the
    /// panel nor redraws the shop.
    /// </summary>
    public override void ShowPanel() {
        StartCoroutine(MovePanel(m_start_position, new Vector3(0.0f,0.0f,0.0f), m_panel, null));
    }

    /// <summary>
    /// Slides the panel to (-2000, 0, 0) with no completion action, so this method does not
    /// deactivate it.
    /// </summary>
    public override void HidePanel() {
        StartCoroutine(MovePanel(new Vector3(0.0f,0.0f,0.0f), m_hide_position, m_panel, null));
    }
}
