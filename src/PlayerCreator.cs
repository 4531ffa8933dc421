/*
 * Builds the player's tank during Awake. It reads the selected tank number from PlayerPrefs,
 * defaulting to 1, and instantiates the matching prefab at this object's position and rotation.
 * The tank is parented under the Level object's Player child. It then receives stats from the
 * tank's shop data plus any saved upgrade levels. Start later broadcasts the tank's transform
 * under SetTrsfToCam.
 */
using UnityEngine;

public class PlayerCreator : MonoBehaviour {
    GameObject m_level;
    GameObject m_player_tank;

    TankControllerScript m_tank_controller;
    PlayerStatsScript m_player_stats_script;
    AbstractGunScript m_gun_script;
    int m_tank_selected = 1;

    // Use this for initialization
    void Awake()
    {
        var levels = GameObject.FindGameObjectsWithTag("Level");
        if (levels.Length > 0)
        {
            m_level = levels[0];
        }

        // Same key that SaveLoadManager writes for Type.TANK_SELECTED, since that class stores
        // under enum member names.
        if (PlayerPrefs.HasKey("TANK_SELECTED"))
        {
            m_tank_selected = PlayerPrefs.GetInt("TANK_SELECTED");
        }
        create_tank(m_tank_selected);

        if (m_player_tank == null)
        {
            Debug.Log("Player not created!");
            return;
        }

        update_transform();
        add_to_level_layer();
        get_state_player();
        update_state_player();
    }

    // Use this for initialization
    void Start () {
        set_camera();
    }

    void create_tank(int number_tank)
    {
        // The number picks the prefab by name: tank 2 loads Prefabs/Tank/Player/Tank_2.
        m_player_tank = Instantiate(Resources.Load<GameObject>("Prefabs/Tank/Player/Tank_" + number_tank.ToString()));
    }

    void update_transform()
    {
        m_player_tank.transform.position = transform.position;
        m_player_tank.transform.rotation = transform.rotation;
    }

    void add_to_level_layer()
    {
        if (m_level)
        {
            var layer = m_level.transform.Find("Player");
            if (layer)
            {
                m_player_tank.transform.parent = layer;
            }
            else
            {
                Debug.Log("Level->Player layer not find");
            }
        }
        else
        {
            Debug.Log("Level layer not find");
        }
    }

    void get_state_player()
    {
        m_tank_controller = m_player_tank.transform.GetComponent<TankControllerScript>();
        m_player_stats_script = m_player_tank.transform.GetComponent<PlayerStatsScript>();
        // The gun component must sit at turret/gun below the tank root.
        m_gun_script = m_player_tank.transform.Find("turret/gun").GetComponent<AbstractGunScript>();
    }

    void update_state_player()
    {
        TankPropertyShop tank = new TankPropertyShop(Singleton<TankPropertyJson>.Instance.getTankProperty(m_tank_selected));

        // Upgrade keys join the tank's getPrefs prefix with a suffix such as "buyhealth"; a
        // missing key leaves the shop object's own value.
        if (PlayerPrefs.HasKey(tank.getPrefs() + "buyhealth") == true)
        {
            tank.m_buy_health = PlayerPrefs.GetInt((tank.getPrefs() + "buyhealth"));
        }

        if (PlayerPrefs.HasKey(tank.getPrefs() + "buyarmor") == true)
        {
            tank.m_buy_armor = PlayerPrefs.GetInt((tank.getPrefs() + "buyarmor"));
        }

        if (PlayerPrefs.HasKey(tank.getPrefs() + "buydamage") == true)
        {
            tank.m_buy_damage = PlayerPrefs.GetInt((tank.getPrefs() + "buydamage"));
        }

        if (PlayerPrefs.HasKey(tank.getPrefs() + "buyspeed") == true)
        {
            tank.m_buy_speed = PlayerPrefs.GetInt((tank.getPrefs() + "buyspeed"));
        }

        if (PlayerPrefs.HasKey(tank.getPrefs() + "buyreload") == true)
        {
            tank.m_buy_reload = PlayerPrefs.GetInt((tank.getPrefs() + "buyreload"));
        }

        m_player_stats_script.MaxHealth = tank.getHP();
        // Health starts full while armor starts at 0, whatever its maximum.
        m_player_stats_script.Health = m_player_stats_script.MaxHealth;

        m_player_stats_script.MaxArmor = tank.getArmor();
        m_player_stats_script.Armor = 0;

        m_tank_controller.BaseSpeed = tank.getRealSpeed();
        // Each buffed value starts equal to its base, so no buff is active at spawn.
        m_tank_controller.buffSpeed = m_tank_controller.BaseSpeed;

        // Divided by 10 to give the cooldown in seconds that the gun counts down: a reload of 8
        // gives 0.8.
        m_gun_script.ShootingRate = tank.getReload() / 10f;
        m_gun_script.buffShootingRate = m_gun_script.ShootingRate;

        m_gun_script.Damage = tank.getDamage();
    }


    void set_camera()
    {
        if (m_player_tank)
            Messenger<Transform>.Broadcast("SetTrsfToCam", m_player_tank.transform);
    }
}
