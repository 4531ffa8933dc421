/*
 * Keeps a pooled sprite fully visible for m_time_life seconds, fades its alpha to zero over
 * m_time_hide seconds, then despawns it. With the defaults, that is 30 s shown and a 5 s fade.
 */
using UnityEngine;
using System.Collections;

public class HideObject : MonoBehaviour {

    public float m_time_life = 30; // сек
    public float m_time_hide = 5; // сек

    private SpriteRenderer m_sprite;

	void Awake() {
		m_sprite = GetComponent<SpriteRenderer> ();
	}
		
    // Use this for initialization
	void OnEnable() { 
		StartCoroutine (Hide ()); 
	}

	IEnumerator Hide()
	{
		// Alpha is reset to 1 first because a reused pooled object comes back already faded out.
		Color current_color = m_sprite.color;
		current_color.a = 1;
		m_sprite.color = current_color;

		var color = m_sprite.color;
		color.a = 0.0f;

		yield return new WaitForSeconds (m_time_life);

		var ElapsedTime = 0.0f;
		var TotalTime = m_time_hide;
		while (ElapsedTime < TotalTime)
		{
			ElapsedTime += Time.deltaTime;
			m_sprite.color = Color.Lerp(current_color, color, (ElapsedTime / TotalTime));
			yield return null;
		}

		// for pooling
		SimplePool.Despawn(this.gameObject);
}

}
