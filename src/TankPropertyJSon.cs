/*
 * Loads tank definitions from the Json/TankProperty text resource into a dictionary keyed by each
 * row's Type, as a Singleton. Awake parses the text with SimpleJSON, logs every raw value, fills
 * the dictionary, then logs each stored entry. Callers afterwards ask for the list of types or
 * look up one TankProperty by type.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

public class TankPropertyJson : Singleton<TankPropertyJson>
{
    private Dictionary<int, TankProperty> m_data;

    private void Awake()
    {
        m_data = new Dictionary<int, TankProperty>();

        // Resources.Load returns null when the asset is missing, and the .text access below then
        // throws.
        TextAsset json_tank_prefs = Resources.Load<TextAsset>("Json/TankProperty");
        Debug.Log(json_tank_prefs.text);

        JSONNode json_node = JSON.Parse(json_tank_prefs.text);

        node_test(json_node);

        load(json_node);

        data_test();
    }

    private void node_test(JSONNode json_node)
    {
        for (int i = 0, c = json_node.Count; i < c; i++)
        {
            for (int t = 0, count = json_node[i].Count; t < count; t++)
            {
                Debug.Log(json_node[i][t]);
            }
        }
    }

    /// <summary>
    /// Each row becomes a new TankProperty stored under its Type. A later row with the same Type
    /// replaces the earlier one.
    /// </summary>
    private void load(JSONNode json_node)
    {
        int row_count = json_node.Count;
        for (int i = 0, c = row_count; i < c; i++)
        {
            TankProperty property = new TankProperty();
            int col_count = json_node[i].Count;
            // The body reads fields by name, so repeating it once per field gives the same values
            // as a single pass. A row with no fields is stored as a default property under key 0.
            for (int t = 0, count = col_count; t < count; t++)
            {
                property.m_type = json_node[i]["Type"].AsInt;
                property.m_name = json_node[i]["Name"];

                property.m_health = json_node[i]["Health"].AsInt;
                property.m_armor = json_node[i]["Armor"].AsInt;
                property.m_speed = json_node[i]["Speed"].AsInt;
                property.m_damage = json_node[i]["Damage"].AsInt;
                property.m_reload = json_node[i]["Reload"].AsInt;

                property.m_cost = json_node[i]["Cost"].AsInt;

                // Keys must match these spellings exactly, including CostHealt.
                property.m_cost_health = json_node[i]["CostHealt"].AsInt;
                property.m_cost_armor = json_node[i]["CostArmor"].AsInt;
                property.m_cost_damage = json_node[i]["CostDamage"].AsInt;
                property.m_cost_speed = json_node[i]["CostSpeed"].AsInt;
                property.m_cost_reload = json_node[i]["CostReload"].AsInt;

                property.m_hide = json_node[i]["Hide"].AsInt;

                // Avatar names a sprite under Sprites/TankShop in Resources. An unknown name
                // leaves m_avatar null.
                property.m_avatar = Resources.Load<Sprite>("Sprites/TankShop/" + (string)json_node[i]["Avatar"]);
            }
            m_data[property.m_type] = property;
        }
    }

    /// <summary>
    /// Returns the types in the dictionary's enumeration order. The array is sized from Size, so it
    /// is empty when nothing was loaded.
    /// </summary>
    public int[] getTypes()
    {
        int[] result = new int[Size];
        int count = 0;
        foreach (var kvp in m_data)
        {
            result[count++] = kvp.Key;
        }
        return result;
    }

    /// <summary>
    /// Throws KeyNotFoundException for a type that was not loaded; getTypes lists the valid keys.
    /// </summary>
    public TankProperty getTankProperty(int type)
    {                    
        return m_data[type];
    }
	
	public int Size
    {
        get { return m_data.Count; }
    }

    private void data_test()
    {
        Debug.Log("TEST TankPropertyJson data_test");
        foreach (var kvp in m_data)
        {
            int type = kvp.Key;
            TankProperty tank_property = kvp.Value;

            Debug.Log("Type: " + type);

            Debug.Log("Type: " + tank_property.m_type);
            Debug.Log("Name: " + tank_property.m_name);
            Debug.Log("Avatar: " + tank_property.m_avatar.name);
            Debug.Log("Health: " + tank_property.m_health);
            Debug.Log("Armor: " + tank_property.m_armor);
            Debug.Log("Speed: " + tank_property.m_speed);
            Debug.Log("Damage: " + tank_property.m_damage);
            Debug.Log("Reload: " + tank_property.m_reload);
            Debug.Log("Cost: " + tank_property.m_cost);
            Debug.Log("CostHealt: " + tank_property.m_cost_health);
            Debug.Log("CostArmor: " + tank_property.m_cost_armor);
            Debug.Log("CostDamage: " + tank_property.m_cost_damage);
            Debug.Log("CostSpeed: " + tank_property.m_cost_speed);
            Debug.Log("CostReload: " + tank_property.m_cost_reload);
            Debug.Log("Hide: "+ tank_property.m_hide);
        }

    }
}
