/*
 * Detaches this object from its parent, then returns it to SimplePool.
 */
using UnityEngine;

public class fireShootScript : MonoBehaviour
{
    private void DestroyGameObject()
    {
        gameObject.transform.parent = null;
        SimplePool.Despawn(gameObject);
    }
}
