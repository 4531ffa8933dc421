/*
 * Returns this object to SimplePool when DestroyGameObject is called.
 */
using UnityEngine;

public class explosionScript : MonoBehaviour {

    private void DestroyGameObject()
    {
        SimplePool.Despawn(gameObject);
    }
}
