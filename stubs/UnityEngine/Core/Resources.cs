// Stand-in for UnityEngine (Unity 5.x): Resources, TextAsset, PlayerPrefs and WWW.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Newtonsoft.Json;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        byte[] data = new byte[0];

        internal TextAsset(string name, byte[] bytes)
        {
            this.name = name;
            data = bytes;
        }

        public string text
        {
            get
            {
                string s = Encoding.UTF8.GetString(data);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }

        public override string ToString()
        {
            return text;
        }
    }

    public sealed class Resources
    {
        internal static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, Object> placeholders = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        internal static string folder;

        internal static string Folder
        {
            get { return folder ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        static string Normalize(string path)
        {
            return (path ?? "").Replace('\\', '/').Trim('/');
        }

        internal static GameObject Prefab(string path)
        {
            path = Normalize(path);
            GameObject go;
            if (prefabs.TryGetValue(path, out go))
            {
                return go;
            }
            Func<GameObject> build;
            if (!prefabBuilders.TryGetValue(path, out build))
            {
                return null;
            }
            go = Engine.BuildAsset(build);
            prefabs[path] = go;
            return go;
        }

        static TextAsset LoadText(string path)
        {
            path = Normalize(path);
            foreach (string ext in new string[] { ".txt", ".json", ".bytes", ".csv", "" })
            {
                string file = Path.Combine(Folder, path + ext);
                if (File.Exists(file))
                {
                    return new TextAsset(LastSegment(path), File.ReadAllBytes(file));
                }
            }
            return null;
        }

        static string LastSegment(string path)
        {
            int slash = path.LastIndexOf('/');
            return slash < 0 ? path : path.Substring(slash + 1);
        }

        // A prefab, a text asset, or else art, which is missing: the blank texture a typed load gives.
        public static Object Load(string path)
        {
            GameObject go = Prefab(path);
            if (go != null)
            {
                return go;
            }
            return (Object)LoadText(path) ?? Load(path, typeof(Texture));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance;
            if (type == null || type == typeof(Object))
            {
                return Load(path);
            }
            if (type == typeof(GameObject))
            {
                return Prefab(path);
            }
            if (type == typeof(TextAsset))
            {
                return LoadText(path);
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                GameObject prefab = Prefab(path);
                if (prefab != null)
                {
                    return prefab.GetComponent(type);
                }
            }
            string key = type.FullName + ":" + Normalize(path);
            Object placeholder;
            if (placeholders.TryGetValue(key, out placeholder) && placeholder)
            {
                return placeholder;
            }
            // Unity returns null when no asset exists at the path; this stub returns a placeholder
            // instead, cached per type and path and made again once the cached one is destroyed.
            placeholder = MakePlaceholder(type, LastSegment(Normalize(path)));
            placeholders[key] = placeholder;
            return placeholder;
        }

        // Art is missing: a blank object of the type, named after the path.
        static Object MakePlaceholder(Type type, string name)
        {
            if (type.IsAbstract)
            {
                return null;
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                return Engine.BuildAsset(() => new GameObject(name)).AddComponent(type);
            }
            Object o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }

        /// <summary>
        /// The body is empty, so nothing is freed; Unity releases the asset's memory and loads it
        /// anew on next use.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload)
        {
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Unity starts unloading assets that nothing references; this returns an operation
            // that is already complete and frees nothing.
            AsyncOperation op = new AsyncOperation();
            op.Complete();
            return op;
        }
    }

    public sealed class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static string FilePath
        {
            get { return Path.Combine(EngineHost.DataPath, "playerprefs.json"); }
        }

        internal static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, object>();
                    if (File.Exists(FilePath))
                    {
                        Dictionary<string, object> read = JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath));
                        if (read != null)
                        {
                            foreach (KeyValuePair<string, object> kv in read)
                            {
                                object v = kv.Value;
                                if (v is long)
                                {
                                    v = (int)(long)v;
                                }
                                else if (v is double)
                                {
                                    v = (float)(double)v;
                                }
                                values[kv.Key] = v;
                            }
                        }
                    }
                }
                return values;
            }
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            // Each change is written to disk at once, and DeleteKey and DeleteAll save as well;
            // Unity keeps changes in memory until Save is called or the application quits.
            Save();
        }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values, Formatting.Indented));
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static void SetString(string key, string value)
        {
            Set(key, value ?? "");
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key))
            {
                Save();
            }
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }
    }

    // Local files only (file:// URLs and plain paths); any other address fails as with no network.
    public class WWW : IDisposable
    {
        readonly byte[] data;

        public WWW(string url)
        {
            this.url = url;
            string path = null;
            if (url != null && url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                path = Uri.UnescapeDataString(url.Substring(7));
            }
            else if (url != null && !url.Contains("://"))
            {
                path = url;
            }
            if (path == null)
            {
                error = "Cannot resolve destination host";
            }
            else if (!File.Exists(path))
            {
                error = "Couldn't open file " + path;
            }
            else
            {
                data = File.ReadAllBytes(path);
            }
        }

        public string url { get; private set; }

        public string error { get; private set; }

        public string text
        {
            get
            {
                if (data == null)
                {
                    return "";
                }
                string s = Encoding.UTF8.GetString(data);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }

        public Texture2D texture
        {
            // The returned texture is a new blank 2 by 2 one on each call, whatever bytes were
            // read; Unity decodes PNG or JPG data into the texture it returns.
            get { return new Texture2D(2, 2); }
        }

        public void Dispose()
        {
        }

        public static string EscapeURL(string s)
        {
            return System.Net.WebUtility.UrlEncode(s);
        }
    }
}
