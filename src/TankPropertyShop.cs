/*
 * Adds the player's ownership flag and per-stat upgrade levels to a TankProperty, and derives
 * upgraded stats and upgrade prices from them. Both constructors start with nothing bought. The
 * second also copies every base field from a loaded property.
 */
using UnityEngine;

public class TankPropertyShop : TankProperty
{
	public int m_is_buy; // Куплен ли танк игроком
	
	// Параметры апгрейда
	
	public int m_buy_health; 
	public int m_buy_armor;
	public int m_buy_damage; 
	public int m_buy_speed; 
	public int m_buy_reload; 

	public TankPropertyShop ()
	{
		m_is_buy = 0;
		
		// Параметры апгрейда
		m_buy_health = 0;
		m_buy_armor = 0;
		m_buy_damage = 0;
		m_buy_speed = 0;
		m_buy_reload = 0;

    }

	public TankPropertyShop (TankProperty property)
	{
		m_is_buy = 0;
		
		// Параметры апгрейда
		m_buy_health = 0;
		m_buy_armor = 0;
		m_buy_damage = 0;
		m_buy_speed = 0;
		m_buy_reload = 0;	
		
		// Копирование свойств
		m_type = property.m_type;
    	m_name = property.m_name;
    	m_avatar = property.m_avatar;

		m_health = property.m_health;
		m_armor = property.m_armor;
		m_speed = property.m_speed;
		m_damage = property.m_damage;
		m_reload = property.m_reload;
		
		m_cost = property.m_cost;
		m_cost_health = property.m_cost_health;
		m_cost_armor = property.m_cost_armor;
		m_cost_damage = property.m_cost_damage;
		m_cost_speed = property.m_cost_speed;
        m_cost_reload = property.m_cost_reload;
        
        m_hide = property.m_hide;

	}
	
	/// <summary>
	/// Prefix for per-tank stored keys; type 3 gives Tank_3_.
	/// </summary>
	public string getPrefs(){
		return "Tank_" + m_type + "_";
	}
	
	
	/// <summary>
	/// Each health level adds a quarter of the base, truncated, so health 10 at level 2 gives 15.
	/// Armor and damage use the same rule; speed adds 15% per level.
	/// </summary>
	public int getHP(){
		return (int)(m_health + m_health*m_buy_health*0.25f);
	}
	
	public int getArmor(){
		return (int)(m_armor + m_armor*m_buy_armor*0.25f);
	}
	
	public int getDamage(){
		return (int)(m_damage + m_damage*m_buy_damage*0.25f);
	}
	
	public int getSpeed(){
		return (int)(m_speed + m_speed*m_buy_speed*0.15f);
	}
	
	public int getRealSpeed(){
        // Uses integer maths: speed 13 gives 700 * 13 / 20 = 455.
        return 700 * getSpeed() / 20;
    }
	
	public int getReload(){
		// Each level removes an eighth of the base reload. Reload 16 at level 3 gives 10, and
		// level 8 reaches 0.
		float reload_step = m_reload / 8f;
		return (int)(m_reload-reload_step*m_buy_reload);
	}
	
	public int getPriceHP(){
		// Price grows linearly with level: a cost of 100 at level 2 charges 300 for the next
		// upgrade.
		return m_cost_health*(m_buy_health+1);
	}
	
	public int getPriceArmor(){
		return m_cost_armor*(m_buy_armor+1);
	}
	
	public int getPriceDamage(){
		return m_cost_damage*(m_buy_damage+1);
	}
	
	public int getPriceSpeed(){
		return m_cost_speed*(m_buy_speed+1);
	}
	
	public int getPriceReload(){
		return m_cost_reload*(m_buy_reload+1);
	}
}
