/*
 * Coin pickup built on AbstractBonus. Contact broadcasts the scaled coin amount on pl1_mon, plays
 * a sound and spawns the shine, then destroy_object broadcasts the same amount as text and
 * despawns the pickup.
 */
using UnityEngine;

public class MoneyBonus : AbstractBonus
{
    public int MONEY_3X = 1;
    public int m_money = 1;

    public GameObject m_shine;
    public string SoundMoney = "money_2";

    void Awake()
    {
        // The stored MONEY3X value defaults to 1, so the multiplier is neutral when the key is
        // absent.
        MONEY_3X = PlayerPrefs.GetInt("MONEY3X", 1);
    }

    protected override void player_collision(PlayerStatsScript pl_script)
    {
        int money = m_money;
        // Worked example: m_money 1, ADD_DOLLAR_2X 2 and a stored MONEY3X of 3 give 6 coins.
        money *= EffectSystem.ADD_DOLLAR_2X;
        money *= MONEY_3X;
        //добавляем монеты
        Messenger<int>.Broadcast("pl1_mon", money);
        
        Singleton<SoundManager>.Instance.PlaySound(SoundMoney, Random.Range(0.5f, 1f));

        SimplePool.Spawn(m_shine, transform.position, transform.rotation);
        destroy_object();
    }
    
    void destroy_object()
    {
        // Recomputed with the same formula, so the floating text matches the amount that was
        // awarded.
        int money = m_money;
        money *= EffectSystem.ADD_DOLLAR_2X;
        money *= MONEY_3X;
        //сообщаем о монетах
        Messenger<Vector3, string>.Broadcast("TxGL", transform.position, money.ToString());
        //destroy game object
        SimplePool.Despawn(gameObject);
    }


}
