using UnityEngine;
using System.Collections.Generic;

public class GeneratorBuilding : MonoBehaviour 
{
    public List<Transform> m_gate_lighting = new List<Transform>();
    
    void OnDisable()
    {
        foreach(Transform gate in m_gate_lighting)
        {
            if(gate != null)
            {
                gate.gameObject.SetActive(false);
            }
        }
    }
}
