/*
 * Reparents an object under a named child of the first object tagged Level, and offers a static
 * lookup of such a child by name.
 */
using UnityEngine;

public class ToLevelObject : MonoBehaviour {

    public string m_name_object;
    
	// Make child of the named level object
	void Awake () {
        // An empty name leaves the object where it is.
        if (m_name_object.Length <= 0)
        {
            return;
        }

        GameObject[] gos = GameObject.FindGameObjectsWithTag("Level");
        if (gos.Length > 0)
        {
            // level -> object
            Transform new_parent = gos[0].transform.Find(m_name_object);
            if (new_parent != null)
            {
                // childs
                transform.parent = new_parent;
            }
        }
    }


    public static Transform get_layer_in_level(string name_layer) {
        GameObject[] gos = GameObject.FindGameObjectsWithTag("Level");
        if (gos.Length > 0)
        {
            // level -> object                      
            Transform tlayer = gos[0].transform.Find(name_layer);

            // Null when the child is missing; the method also returns null when no Level-tagged
            // object exists.
            return tlayer;
        }

        return null;
    }

}
