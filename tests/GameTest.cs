using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

// Base of every test: a cleared world, messenger, pool, input and game statics; PlayerPrefs in a temporary file.
public abstract class GameTest : IDisposable
{
    static GameTest()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", Path.Combine(Path.GetTempPath(), "tank-tests-" + Environment.ProcessId + ".prefs"));
    }

    protected GameTest() { Clear(); }

    public void Dispose() { Clear(); }

    static void Clear()
    {
        EngineHost.Reset();
        Messenger.Clear();
        SimplePool.Clear();
        CrossPlatformInputManager.Clear();
        Constants.reset_score_level();
        Constants.reset_gold_level();
        EffectSystem.ADD_DAMAGE = 1;
        EffectSystem.ADD_DAMAGE_2 = 1;
        EffectSystem.ADD_DOLLAR_2X = 1;
    }

    // A new scene object, optionally under a parent.
    protected static GameObject Go(string name, GameObject parent = null)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        return go;
    }

    // A child at a path such as "Panel/ButtonOK", created with its missing parents.
    protected static GameObject Child(GameObject root, string path)
    {
        GameObject cur = root;
        foreach (string part in path.Split('/'))
        {
            Transform t = cur.transform.Find(part);
            cur = t != null ? t.gameObject : Go(part, cur);
        }
        return cur;
    }

    protected static T At<T>(GameObject root, string path) where T : Component
    {
        GameObject go = Child(root, path);
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    protected static void Click(GameObject root, string path) { root.transform.Find(path).GetComponent<Button>().onClick.Invoke(); }

    protected static void Tick(int frames = 1, float seconds = 0.02f)
    {
        for (int i = 0; i < frames; i++) EngineHost.Tick(seconds);
    }
}
