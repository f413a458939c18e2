// Stand-in only (no Unity counterpart): the API through which the host plays Unity's part.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class EngineHost
    {
        static string dataPath;

        // ---- setup ----

        public static void RegisterScene(string name, Action setup)
        {
            int index = Engine.SceneIndex(name);
            if (index >= 0)
            {
                Engine.scenes[index] = new KeyValuePair<string, Action>(name, setup);
            }
            else
            {
                Engine.scenes.Add(new KeyValuePair<string, Action>(name, setup));
            }
        }

        public static void RegisterPrefab(string path, Func<GameObject> build)
        {
            Resources.prefabBuilders[path.Replace('\\', '/').Trim('/')] = build;
        }

        public static void SetResourcesFolder(string folder)
        {
            Resources.folder = folder;
        }

        // The GAME_DATA folder (default ./gamedata), created when first asked for.
        public static string DataPath
        {
            get
            {
                if (dataPath == null)
                {
                    string env = Environment.GetEnvironmentVariable("GAME_DATA");
                    dataPath = Path.GetFullPath(string.IsNullOrEmpty(env) ? "gamedata" : env);
                    Directory.CreateDirectory(dataPath);
                }
                return dataPath;
            }
        }

        public static RuntimePlatform Platform
        {
            get { return Application.platform; }
            set { Application.platformOverride = value; }
        }

        // ---- running ----

        // Loads the scene now (its setup runs, then Awake/OnEnable); Start comes with the first frame.
        public static void Start(string sceneName)
        {
            int index = Engine.SceneIndex(sceneName);
            if (index < 0)
            {
                Debug.LogError("Level '" + sceneName + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            Engine.LoadNow(index);
        }

        public static void Step()
        {
            Engine.Step();
        }

        // Runs frames until that much game time (unscaled) has passed, or the game quits.
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Ceiling(seconds * 60.0 - 1e-4));
            for (int i = 0; i < frames && !Engine.hasQuit; i++)
            {
                Engine.Step();
            }
        }

        // OnApplicationPause to every live object, as when the app goes to the background (true) and comes back (false).
        public static void Pause(bool paused)
        {
            Engine.SendToAll("OnApplicationPause", paused);
        }

        // OnApplicationPause(true) then OnApplicationQuit to every live object, as on exit.
        public static void Quit()
        {
            Engine.DoQuit();
        }

        public static bool HasQuit
        {
            get { return Engine.hasQuit; }
        }

        // ---- looking at the scene ----

        public static GameObject[] RootObjects()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in Engine.objects)
            {
                if (go.IsLive && go.transform.parent == null)
                {
                    list.Add(go);
                }
            }
            return list.ToArray();
        }

        public static IDictionary<string, object> PlayerPrefsValues()
        {
            return new SortedDictionary<string, object>(PlayerPrefs.Values, StringComparer.Ordinal);
        }

        // ---- input for the next frame ----

        // Down in the next frame, up in the one after.
        public static void PressKey(KeyCode key)
        {
            Input.next.Add(key);
            Input.autoRelease.Add(key);
        }

        public static void SetKey(KeyCode key, bool down)
        {
            if (down)
            {
                Input.next.Add(key);
            }
            else
            {
                Input.next.Remove(key);
            }
            Input.autoRelease.Remove(key);
        }

        public static void SetMousePosition(Vector3 position)
        {
            Input.nextMousePosition = position;
        }
    }
}
