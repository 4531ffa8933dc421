/*
 * Broadcasts the object's score value under a per-player key, pl1_sc by default, when HealthStats
 * calls it at death.
 */
using UnityEngine;

public class ScoreThrowValue : MonoBehaviour {
    [SerializeField]
    string m_name = "pl1";

    public int m_score = 1;
    
    public void TrowScore() {
        // dynamic (for prefab): m_name + "_sc"
        Messenger<int>.Broadcast(m_name + "_sc", m_score);
    }
}
