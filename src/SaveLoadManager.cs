/*
 * Wraps PlayerPrefs with typed keys, storing each Type value under its enum member name. For
 * example, TANK_SELECTED uses the key "TANK_SELECTED". Getters return PlayerPrefs defaults (0, 0.0
 * or an empty string) for keys never written, and save_all forces pending writes to disk.
 */
using UnityEngine;

public static class SaveLoadManager{
    public const int MAX_TANK = 2;
    /// <summary>
    /// Only member names reach PlayerPrefs, never the numbers starting at 1. Reordering members
    /// keeps stored data, but renaming one orphans its saved value.
    /// </summary>
    public enum Type{
        MONEY = 1,
        SCORE,
        PROGRESSLEVEL,
        TANK_SELECTED,
        TANK_1_IS_BUY,
        TANK_1_MAX_HP,
        TANK_1_MAX_ARM,
        TANK_1_SPEED,
        TANK_1_RECHARGE,
        TANK_1_BULLET,
        TANK_1_BULLET_BUY,
        TANK_2_IS_BUY,
        TANK_2_MAX_HP,
        TANK_2_MAX_ARM,
        TANK_2_SPEED,
        TANK_2_RECHARGE,
        TANK_2_BULLET,
        TANK_2_BULLET_BUY,
        TANK_3_IS_BUY,
        TANK_3_MAX_HP,
        TANK_3_MAX_ARM,
        TANK_3_SPEED,
        TANK_3_RECHARGE,
        TANK_3_BULLET,
        TANK_3_BULLET_BUY
    }

    public static void save_all(){
        PlayerPrefs.Save();
    }

    public static int GetInt(Type t) {
        return PlayerPrefs.GetInt(t.ToString());
    }

    public static float GetFloat(Type t){
        return PlayerPrefs.GetFloat(t.ToString());
    }

    public static string GetString(Type t){
        return PlayerPrefs.GetString(t.ToString());
    }

    public static void SetInt(Type t, int value){
        PlayerPrefs.SetInt(t.ToString(), value);
    }

    public static void SetFloat(Type t, float value) {
        PlayerPrefs.SetFloat(t.ToString(), value);
    }

    public static void SetString(Type t, string value){
        PlayerPrefs.SetString(t.ToString(), value);
    }

    public static bool HasKey(Type t){
        return PlayerPrefs.HasKey(t.ToString());
    }
}
