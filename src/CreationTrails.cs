/*
 * Drops pooled track marks behind a player's tank. Each physics step the tank's speed is taken off
 * a countdown, and when the countdown runs out a TrailsTank copy is spawned here and the countdown
 * restarts at Distance.
 */
using UnityEngine;

public class CreationTrails : MonoBehaviour
{
	public GameObject TrailsTank;
	public float Distance = 4f;

	private float m_current_distance;

	private Rigidbody2D m_rb2d_root;

	// Use this for initialization
	private void Start ()
    {
		if(transform.parent.tag != "Player"){
			transform.GetComponent<CreationTrails>().enabled = false;
		}
		m_current_distance = Distance;

		m_rb2d_root = transform.parent.GetComponent<Rigidbody2D>();
	}

    private void FixedUpdate()
    {
        // Speed is subtracted once per fixed step and is not scaled by time. With Distance 4 and a
        // speed of 2, a mark appears every second step.
        float magnitude = m_rb2d_root.velocity.magnitude;
        // Уменьшаем дистанцию до следующего следа
        this.m_current_distance -= magnitude;
        
        // Если следующий след уже недалеко.
        if (this.m_current_distance <= 0)
        {
            // Устанавливаем дистанцию
            this.m_current_distance = this.Distance;

            // Создаем след
            GameObject trail = SimplePool.Spawn(TrailsTank, transform.position, transform.rotation);
			// Keeps the spawn point's x and y but takes z from the TrailsTank prefab, so marks sit
			// at that prefab's depth.
			trail.transform.position = new Vector3(transform.position .x, transform.position.y, TrailsTank.transform.position.z);
		}
    }
}
