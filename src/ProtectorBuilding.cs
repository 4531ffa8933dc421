/*
 * Marks every listed building immortal in Start and clears the flag on each one when this
 * component is disabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProtectorBuilding : MonoBehaviour 
{
    public List<HealthStats> m_list_protect_building = new List<HealthStats>();

    void OnEnable()
    {
    }

    void OnDisable()
    {
        // OnDisable also runs when the object is destroyed, so destroying the protector removes
        // the protection.
        foreach (HealthStats building in m_list_protect_building)
        {
            building.Imortal = false;
        }
    }

    void Start()
    {
        foreach(HealthStats building in m_list_protect_building)
        {
            building.Imortal = true;
        }
    }
 }
