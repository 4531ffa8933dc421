/*
 * Shows buff and debuff icons in a fixed set of child ConcreteEffectIcon slots, driven by
 * Messenger events. A start event looks up the sprite whose name equals the effect's enum name. It
 * then either refreshes the slot already showing that name or claims the first slot with an empty
 * name. Per-effect flags record whether a slot holds the effect. Stop events clear the flag and
 * the matching slot, and ClearAllEffect resets every slot and flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectIconDraw : MonoBehaviour {
    // bộ chứa sprite
    Dictionary<string, Sprite> m_map_sprite = new Dictionary<string, Sprite>();
    // bộ chứa tình trạng kỹ năng buff
    Dictionary<EffectSystem.buff_effect, bool> m_map_is_buff_effect = new Dictionary<EffectSystem.buff_effect, bool>();
    // bộ chứa tình trạng kỹ năng debuff
    Dictionary<Constants.TypeDamage, bool> m_map_is_debuff_effect = new Dictionary<Constants.TypeDamage, bool>();

    /// <summary>
    /// Icon slots in the order they were found; this order decides which empty slot a new effect
    /// claims.
    /// </summary>
    List<ConcreteEffectIcon> list_concrete_effect_icon = new List<ConcreteEffectIcon>();

    void Awake() {
        // tải toàn bộ sprite
        Sprite[] tmp_list = Resources.LoadAll<Sprite>("Sprites/EffectIcons");
        // bỏ toàn bộ sprite vào bộ chứa sprite
        foreach (Sprite s in tmp_list) {
            // Keyed by sprite name; if two sprites share a name, the one loaded last is kept.
            m_map_sprite[s.name] = s;
        }

        // Collects ConcreteEffectIcon components only on this object and its active children at
        // Awake; slots added later are never used.
        ConcreteEffectIcon[] list_effect = GetComponentsInChildren<ConcreteEffectIcon>();
        foreach(ConcreteEffectIcon x in list_effect){
            list_concrete_effect_icon.Add(x);
        }
    }

    /// <summary>
    /// Handlers are added on enable and removed on disable in matching pairs, so a disabled panel
    /// ignores every effect event.
    /// </summary>
    void OnEnable() {
        Messenger<EffectSystem.buff_effect, float>.AddListener("StartBuff", StartBuff);
        Messenger<Constants.TypeDamage, float>.AddListener("StartDebuff", StartDebuff);
        Messenger<EffectSystem.buff_effect>.AddListener("StopBuff", SoptBuff);
        Messenger<Constants.TypeDamage>.AddListener("StopDebuff", StopDebuff);
        Messenger.AddListener("ClearAllEffect", ClearAllEffect);
    }

    void OnDisable() {
        Messenger<EffectSystem.buff_effect, float>.RemoveListener("StartBuff", StartBuff);
        Messenger<Constants.TypeDamage, float>.RemoveListener("StartDebuff", StartDebuff);
        Messenger<EffectSystem.buff_effect>.RemoveListener("StopBuff", SoptBuff);
        Messenger<Constants.TypeDamage>.RemoveListener("StopDebuff", StopDebuff);
        Messenger.RemoveListener("ClearAllEffect", ClearAllEffect);
    }

    /// <summary>
    /// Fills every flag with false; the handlers index these maps directly, so each effect they
    /// receive must have an entry.
    /// </summary>
    void Start() {
        SetFalse_is_all_buff_effect();
        set_false_is_all_debuff_effect();
    }
    /// <summary>
    /// Each buff value that can reach StartBuff needs a line here, because StartBuff reads the flag
    /// with the Dictionary indexer, which throws for a missing key.
    /// </summary>
    void SetFalse_is_all_buff_effect() {
        m_map_is_buff_effect[EffectSystem.buff_effect.NONE] = false;
        m_map_is_buff_effect[EffectSystem.buff_effect.SPEED_2X] = false;
        m_map_is_buff_effect[EffectSystem.buff_effect.DAMAGE_2X] = false;
        m_map_is_buff_effect[EffectSystem.buff_effect.DAMAGE_4X] = false;
        m_map_is_buff_effect[EffectSystem.buff_effect.SHOOTING_RATE] = false;
        m_map_is_buff_effect[EffectSystem.buff_effect.RESSIST_ALL_2X] = false;
        m_map_is_buff_effect[EffectSystem.buff_effect.RESSITS_ALL_40] = false;
        m_map_is_buff_effect[EffectSystem.buff_effect.RESSITS_ALL_80] = false;
        m_map_is_buff_effect[EffectSystem.buff_effect.HEALT_5] = false;
        m_map_is_buff_effect[EffectSystem.buff_effect.HEALT_10] = false;

        m_map_is_buff_effect[EffectSystem.buff_effect.DAMAGE_1_5x] = false;
        m_map_is_buff_effect[EffectSystem.buff_effect.DOLLAR_2X] = false;
    }
    void set_false_is_all_debuff_effect() {
        m_map_is_debuff_effect[Constants.TypeDamage.NONE] = false;
        m_map_is_debuff_effect[Constants.TypeDamage.FIRE] = false;
        m_map_is_debuff_effect[Constants.TypeDamage.ICE] = false;
        m_map_is_debuff_effect[Constants.TypeDamage.PHYSICAL] = false;
        m_map_is_debuff_effect[Constants.TypeDamage.ACID] = false;
    }

    // xoá rỗng hiệu ứng
    void ClearAllEffect() {
        // clear_all empties each slot's name, so every slot is free for the next start event.
        foreach (ConcreteEffectIcon concrete_effect_icon in list_concrete_effect_icon) {
            concrete_effect_icon.clear_all();
        }

        SetFalse_is_all_buff_effect();
        set_false_is_all_debuff_effect();
    }

    // buff
    void StartBuff(EffectSystem.buff_effect buff_effect, float time){
        if (buff_effect == EffectSystem.buff_effect.NONE) {
            return;
        }
        string str = buff_effect.ToString();
        Sprite sprite;
        // TryGetValue leaves sprite null when no sprite is named after the effect, for example
        // none called SPEED_2X. The effect is then ignored without touching any flag.
        m_map_sprite.TryGetValue(str, out sprite);
        if (sprite == null) {
            return;
        }

        // Effect already shown: find its slot by name and restart its countdown with the new time
        // instead of taking a second slot.
        if (m_map_is_buff_effect[buff_effect] == true) {
            foreach (ConcreteEffectIcon concrete_effect_icon in list_concrete_effect_icon) {
                if (concrete_effect_icon.m_name_effect == str) {
                    concrete_effect_icon.m_image.sprite = sprite;
                    concrete_effect_icon.start_hide_icon(time);
                    return;
                }                                                                                                                                 
            }
        } else {
            // The flag is set before the search so it already holds once a slot is claimed; the
            // fall-through below undoes it when no slot is free.
            m_map_is_buff_effect[buff_effect] = true;
            foreach (ConcreteEffectIcon concrete_effect_icon in list_concrete_effect_icon) {
                if (concrete_effect_icon.m_name_effect.Length == 0) {
                    concrete_effect_icon.m_name_effect = str;
                    concrete_effect_icon.m_image.sprite = sprite;
                    concrete_effect_icon.start_hide_icon(time);  
                    return;
                }
            }
        }
        // Reached when every slot is taken, or when the flag was set but no slot carries the name;
        // the flag is cleared so the next start event tries to claim a slot again.
        m_map_is_buff_effect[buff_effect] = false;
        Debug.Log("Error StartBuff " + buff_effect + " is none of list.");
    }
    // debuff
    void StartDebuff(Constants.TypeDamage type_damage, float time) {
        // PHYSICAL, like NONE, never shows an icon.
        if (type_damage == Constants.TypeDamage.NONE || type_damage == Constants.TypeDamage.PHYSICAL) { 
            return;
        }
        string str = type_damage.ToString();
        Sprite sprite;
        m_map_sprite.TryGetValue(str, out sprite);
        if (sprite == null) {
            return;
        }

        // Same refresh-or-claim logic as StartBuff, keyed by the damage type's name.
        if (m_map_is_debuff_effect[type_damage] == true) {
            foreach (ConcreteEffectIcon concrete_effect_icon in list_concrete_effect_icon) {
                if (concrete_effect_icon.m_name_effect == str) {
                    concrete_effect_icon.m_image.sprite = sprite;
                    concrete_effect_icon.start_hide_icon(time);
                    return;
                }
            }
        } else {
            m_map_is_debuff_effect[type_damage] = true;
            foreach (ConcreteEffectIcon concrete_effect_icon in list_concrete_effect_icon) {
                if (concrete_effect_icon.m_name_effect.Length == 0) {
                    concrete_effect_icon.m_name_effect = str;
                    concrete_effect_icon.m_image.sprite = sprite;
                    concrete_effect_icon.start_hide_icon(time);
                    return;
                }
            }
        }
        m_map_is_debuff_effect[type_damage] = false;
        Debug.Log("Error StartDebuff " + type_damage + " is none of list.");
    }

    // clear buff
    void SoptBuff(EffectSystem.buff_effect buff_effect) {                      
        // Clears only the first slot whose name matches. ConcreteEffectIcon.clear_all also moves
        // its countdown to the end, so a running sweep switches to its fade.
        m_map_is_buff_effect[buff_effect] = false;
        string name_effect = buff_effect.ToString();
        foreach (ConcreteEffectIcon concrete_effect_icon in list_concrete_effect_icon) {
            if (concrete_effect_icon.m_name_effect == name_effect) {
                concrete_effect_icon.clear_all();
                return;
            }
        }
    }
    // clear debuff
    void StopDebuff(Constants.TypeDamage type_damage) {
        m_map_is_debuff_effect[type_damage] = false;
        string name_effect = type_damage.ToString();
        foreach (ConcreteEffectIcon concrete_effect_icon in list_concrete_effect_icon) {
            if (concrete_effect_icon.m_name_effect == name_effect) {
                concrete_effect_icon.clear_all();
                return;
            }
        }
    }
}
