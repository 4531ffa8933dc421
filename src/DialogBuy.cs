/*
 * Confirms one pending purchase: the caller sets StateBuy to the item and Price to its cost, and
 * the Price setter shows the cost and enables the OK button only when saved money covers it.
 * DoAction broadcasts the message for that purchase kind and resets the state to NONE, so a repeat
 * press without a new StateBuy only asks to hide the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogBuy : MonoBehaviour
{
    public enum State
    {
        BUY_TANK = 1, 
        
        BUY_HP = 2,
        BUY_ARM = 3,
        BUY_SPEED = 4,
        BUY_RELOAD = 5,
        BUY_WEAPON_2 = 6,
        BUY_WEAPON_3 = 7,
        
        
        NONE = 8, 
    }
    
    public delegate void Callback();
    
    private int m_price;

    private Text m_text_price;
    private Button m_button_price;

    private State m_state = State.NONE;
    
    /// <summary>
    /// Both lookups must run before Price is first assigned, because its setter writes to the label
    /// and the button.
    /// </summary>
    private void Awake()
    {
        m_text_price = transform.Find("ButtonOk/TextPrice").GetComponent<Text>();
        m_button_price = transform.Find("ButtonOk").GetComponent<Button>();
    }
    
    void Start()
    {

    }

    public State StateBuy
    {
        get { return m_state; }
        set { m_state = value; }
    }
    
    public int Price
    {
        get { return m_price; }
        set { m_price = value; m_text_price.text = m_price.ToString(); update_button_price(); }
    }

    /// <summary>
    /// Only NONE sends hide_panel_buy; a purchase state sends its own message instead.
    /// </summary>
    public void DoAction()
    {
        if (m_state == State.BUY_TANK)
        {
            Messenger.Broadcast("unlock_curr_tank");
            m_state = State.NONE;
        }
        else if (m_state == State.BUY_HP)
        {
            Messenger.Broadcast("buy_hp_curr_tank");
            m_state = State.NONE;
        }
        else if (m_state == State.BUY_ARM)
        {
            Messenger.Broadcast("buy_arm_curr_tank");
            m_state = State.NONE;
        }
        else if (m_state == State.BUY_SPEED)
        {
            Messenger.Broadcast("buy_speed_curr_tank");
            m_state = State.NONE;
        }
        else if (m_state == State.BUY_RELOAD)
        {
            Messenger.Broadcast("buy_reload_curr_tank");
            m_state = State.NONE;
        }
        else if (m_state == State.BUY_WEAPON_2)
        {
            Messenger.Broadcast("buy_weapon_2_curr_tank");
            m_state = State.NONE;
        }
        else if (m_state == State.BUY_WEAPON_3)
        {
            Messenger.Broadcast("buy_weapon_3_curr_tank");
            m_state = State.NONE;
        }
        else
        {
            Messenger.Broadcast("hide_panel_buy");
        }
    }

    public void DoCancel()
    {
        Messenger.Broadcast("hide_panel_buy");
    }

    /// <summary>
    /// No saved money counts as 0. Example: Price 500 with 300 saved disables the button, while
    /// exactly 500 enables it, since only a smaller balance blocks it.
    /// </summary>
    private void update_button_price()
    {
        int curr_money = 0;
        if (SaveLoadManager.HasKey(SaveLoadManager.Type.MONEY))
        {
            curr_money = SaveLoadManager.GetInt(SaveLoadManager.Type.MONEY);
        }
        
        if (curr_money < Price)
        {
            m_button_price.interactable = false;
        }
        else
        {
            m_button_price.interactable = true;
        }
    }
}
