// Stand-in for the Unity engine: PlayerPrefs kept in a file, Resources loaded from files and registered prefabs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_values;

        /// <summary>
        /// Values live in one tab-separated text file here, not in Unity's per-platform store, such
        /// as the registry on Windows.
        /// </summary>
        static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") is string p && p != ""
            ? p : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "UnityStandIn", "PlayerPrefs.txt");

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_values != null) return s_values;
                s_values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        string[] p = line.Split('\t');
                        if (p.Length != 3) continue;
                        string key = Uri.UnescapeDataString(p[1]), val = Uri.UnescapeDataString(p[2]);
                        s_values[key] = p[0] == "i" ? int.Parse(val, CultureInfo.InvariantCulture)
                            : p[0] == "f" ? float.Parse(val, CultureInfo.InvariantCulture) : (object)val;
                    }
                return s_values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void SetFloat(string key, float value) => Values[key] = value;
        public static void SetString(string key, string value) => Values[key] = value ?? "";
        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void Save()
        {
            var lines = new List<string>();
            foreach (var kv in Values)
            {
                string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                lines.Add(type + "\t" + Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
            }
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            File.WriteAllLines(FilePath, lines);
        }

        internal static void Reset()
        {
            s_values = new Dictionary<string, object>();
            if (File.Exists(FilePath)) File.Delete(FilePath);
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public sealed class AudioClip : Object { }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T).IsAssignableFrom(typeof(GameObject)) && EngineHost.s_prefabs.TryGetValue(path, out GameObject prefab)) return prefab as T;
            string dir = Path.Combine(EngineHost.ResourcesRoot, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            foreach (string file in Sorted(Directory.GetFiles(dir)))
                if (Path.GetFileNameWithoutExtension(file) == Path.GetFileName(path) && FromFile(file) is T t) return t;
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var list = new List<T>();
            string dir = Path.Combine(EngineHost.ResourcesRoot, path);
            if (Directory.Exists(dir))
                foreach (string file in Sorted(Directory.GetFiles(dir, "*", SearchOption.AllDirectories)))
                    if (FromFile(file) is T t) list.Add(t);
            return list.ToArray();
        }

        static string[] Sorted(string[] files) { Array.Sort(files, StringComparer.Ordinal); return files; }

        static Object FromFile(string file)
        {
            if (s_cache.TryGetValue(file, out Object o)) return o;
            string name = Path.GetFileNameWithoutExtension(file);
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                // Only .json and .txt give a TextAsset here, and other extensions load as nothing;
                // Unity also imports text files such as .xml, .csv and .bytes as TextAsset.
                case ".json": case ".txt": o = new TextAsset { m_name = name, text = File.ReadAllText(file) }; break;
                case ".wav": o = new AudioClip { m_name = name }; break;
                case ".png":
                    byte[] b = File.ReadAllBytes(file);
                    int w = b.Length >= 24 ? b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19] : 0;
                    int h = b.Length >= 24 ? b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23] : 0;
                    o = new Sprite { m_name = name, bounds = new Bounds(Vector3.zero, new Vector3(w / 100f, h / 100f, 0)) };
                    break;
                default: return null;
            }
            return s_cache[file] = o;
        }
    }
}
