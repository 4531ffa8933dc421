// Stand-in for the community "Singleton" script: one shared component of type T, found in the scene or made on first use.
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    static T s_instance;

    public static T Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = FindObjectOfType<T>();
                if (s_instance == null)
                {
                    GameObject go = new GameObject(typeof(T).Name);
                    s_instance = go.AddComponent<T>();
                    DontDestroyOnLoad(go);
                }
            }
            return s_instance;
        }
    }
}
