/*
 * Returns this pooled effect object to SimplePool when destroy_object is invoked.
 */
using UnityEngine;

public class Shine : MonoBehaviour {
	
	void destroy_object()
    {
        SimplePool.Despawn(gameObject);
    }
    
    
}
