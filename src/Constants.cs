/*
 * Holds shared damage flag enums and static state for level progress, score and gold. The static
 * fields live for the whole run, so callers reset score and gold explicitly.
 */
using UnityEngine;

using System.Text.RegularExpressions;

public static class Constants {

    ///////////////////////////////////////////////////////////
    // DAMAGE TYPE
    ///////////////////////////////////////////////////////////
    //Битовые флаги разрушений
    [System.FlagsAttribute]
    public enum TypeDamage
    {
        NONE = 0, // Noting
        PHYSICAL = 1 << 0, // Physical
        FIRE = 1 << 1,   // Fire
        PLASMA = 1 << 2,  // Plasma
        ICE = 1 << 3,     // Ice
        /// <summary>
        /// ACID shares the FIRE and PLASMA bits, so a flag test for FIRE also matches ACID;
        /// DamageScript compares whole values instead.
        /// </summary>
        ACID = 1 << 1 | 1 << 2 | 1 << 4     // Acid -> FIRE | PLASMA | 1 << 4
    };

    [System.FlagsAttribute]
    public enum TypeObjectDamage
    {
        NONE = 0, // Noting
        PLAYER = 1 << 0, // Playeyr
        ENEMY = 1 << 1,   // Enemy
        /// <summary>
        /// ALL is its own bit rather than PLAYER | ENEMY, so a test for the PLAYER bit is false for
        /// ALL.
        /// </summary>
        ALL = 1 << 2  // all
    };

    ///////////////////////////////////////////////////////////
    // LEVEL
    ///////////////////////////////////////////////////////////
    private static int number_last_scene;
    public static string last_loaded_level = "level_1";


    public static void set_last_scene(string name) {
        last_loaded_level = name;
        // Keeps only the digits, so level_12 gives 12. A name with no digits cannot be converted,
        // and Convert.ToInt32 throws.
        number_last_scene = System.Convert.ToInt32(Regex.Replace(last_loaded_level, @"[^\d]+", string.Empty));

    }

    public static string get_last_loaded_scene() {
        return last_loaded_level;
    }

    /// <summary>
    /// Returns 0 until set_last_scene has been called, even though last_loaded_level has a default
    /// name.
    /// </summary>
    public static int get_number_last_loaded_scene(){
	   return number_last_scene;
    }

    public const int MAX_LEVEL = 14;


    ///////////////////////////////////////////////////////////
    // PLAYER
    ///////////////////////////////////////////////////////////
    public const int NUMBER_OF_PLAYERS = 4;


    private static long m_score_level;
    private static int m_gold_level;
    private static int m_destroy_enemy_count;

    // CLEAR RESULT COUNT
    public static void reset_score_level() { 
        // for score object
        // clean and read level
        m_score_level = 0;
    }

    public static long ScoreLevel {
        get { return m_score_level; }
        set { m_score_level = value; }
    }

    public static void reset_gold_level() {
        m_gold_level = 0;
    }

    public static int GoldLevel {
        get { return m_gold_level; }
        set { m_gold_level = value; }
    }
}
