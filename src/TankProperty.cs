using UnityEngine;

public class TankProperty
{
	public int m_type; // Тип
	public string m_name; // Название
	public Sprite m_avatar; //Аватарка

	// Базовые параметры 0 - 20
	public int m_health; // Crew
	public int m_armor; // Armor
	public int m_speed; // Speed
	public int m_damage;	// Damage
	public int m_reload; // Reload
	
	// Цена улучшений
	
	public int m_cost; //Цена покупки
	
	public int m_cost_health; //Цена улучшения 
	public int m_cost_armor; //Цена улучшения 
	public int m_cost_damage; //Цена улучшения 
	public int m_cost_speed; //Цена улучшения 
    public int m_cost_reload; //Цена улучшения 

    public int m_hide;

}
