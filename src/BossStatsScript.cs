/*
 * Boss health handling: applies non-player-flagged damage, broadcasts damage text and health,
 * raises OnBurning and starts flames below 10% health, and on death spawns an explosion, despawns
 * and awards score and money.
 */
using UnityEngine;

public class BossStatsScript : EnemyStatsScript
{
	private FlamethrowerScript m_burning;

	public string SoundDead = "expl";

	public event Callback OnBurning;

	public override void Init()
	{
		m_burning = base.transform.Find("burning").Find("ParticleFlames").GetComponent<FlamethrowerScript>();
	}

	public override void SlotOnDamage(float d, Constants.TypeObjectDamage t, Constants.TypeDamage td)
	{
		// Bitmask test: damage whose type includes the PLAYER flag is ignored.
		if ((t & Constants.TypeObjectDamage.PLAYER) == Constants.TypeObjectDamage.PLAYER)
		{
			return;
		}
		// Damage text shows the amount rounded to a whole number.
		Messenger<Vector3, string>.Broadcast("TxN", base.transform.position, d.ToString("0"));
		m_health -= d;
		Messenger<float, float>.Broadcast("EHP", m_health, m_max_health);
		// Threshold is 10% of max, e.g. 100 for 1000 max; the is_playning check keeps OnBurning
		// from being raised again while the flames run.
		if (m_health < m_max_health * 10f / 100f && !m_burning.is_playning())
		{
			if (this.OnBurning != null)
			{
				this.OnBurning();
			}
			m_burning.SetPlayFire(true);
		}
		if (m_health <= 0f)
		{
			SimplePool.Spawn(AnimExplosion, base.transform.position, base.transform.rotation);
			// Detached before despawning so the pooled object does not stay under its parent.
			base.transform.parent = null;
			SimplePool.Despawn(base.gameObject);
			Messenger.Broadcast("BossDestroy");
			Messenger.Broadcast("BOOM");
			Singleton<SoundManager>.Instance.PlaySound(SoundDead, Random.Range(0.5f, 1f));
			m_score_script.TrowScore();
			if (m_money_throw != null)
			{
				m_money_throw.TrowMoney();
			}
		}
	}
}
