// Stand-in for UnityEngine (Unity 5.x): Application, Debug, Time, Screen and SystemInfo.
using System;
using System.IO;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public sealed class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        internal static RuntimePlatform? platformOverride;

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback handler = logMessageReceived;
            if (handler != null)
            {
                handler(condition, stackTrace, type);
            }
        }

        public static bool isEditor
        {
            // Reads the GAME_EDITOR environment variable, where Unity reports whether the code is
            // actually running inside the editor.
            get { return Environment.GetEnvironmentVariable("GAME_EDITOR") == "1"; }
        }

        public static bool isPlaying
        {
            // Always true in this stub, whereas Unity gives false in the editor outside play mode.
            get { return true; }
        }

        public static RuntimePlatform platform
        {
            get
            {
                if (platformOverride.HasValue)
                {
                    return platformOverride.Value;
                }
                // Without an override, this reports only the macOS editor or player, whereas Unity
                // reports the platform that is actually running.
                return isEditor ? RuntimePlatform.OSXEditor : RuntimePlatform.OSXPlayer;
            }
        }

        public static SystemLanguage systemLanguage
        {
            // Fixed to English, whereas Unity reports the operating system's language.
            get { return SystemLanguage.English; }
        }

        public static string productName
        {
            get { return "Game"; }
        }

        public static int targetFrameRate { get; set; }

        public static int loadedLevel
        {
            get { return Engine.loadedLevel; }
        }

        public static string loadedLevelName
        {
            get { return Engine.loadedLevelName; }
        }

        public static void LoadLevel(string name)
        {
            if (!Engine.RequestLoad(Engine.SceneIndex(name), null))
            {
                Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
            }
        }

        public static void LoadLevel(int index)
        {
            if (!Engine.RequestLoad(index, null))
            {
                Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
            }
        }

        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            AsyncOperation op = new AsyncOperation();
            if (!Engine.RequestLoad(Engine.SceneIndex(levelName), op))
            {
                Debug.LogError("Level '" + levelName + "' (-1) couldn't be loaded because it has not been added to the build settings.");
            }
            return op;
        }

        public static bool CanStreamedLevelBeLoaded(string levelName)
        {
            return Engine.SceneIndex(levelName) >= 0;
        }

        public static float GetStreamProgressForLevel(string levelName)
        {
            return CanStreamedLevelBeLoaded(levelName) ? 1f : 0f;
        }

        public static void OpenURL(string url)
        {
            // Prints the URL instead of opening it as Unity does.
            Console.WriteLine("[url] " + url);
        }

        /// <summary>
        /// Writes no file in this stub, whereas Unity saves a PNG screenshot.
        /// </summary>
        public static void CaptureScreenshot(string filename, int superSize)
        {
        }

        /// <summary>
        /// Unity ignores Quit in the editor, but this stub quits whatever isEditor says.
        /// </summary>
        public static void Quit()
        {
            Engine.quitRequested = true;
            if (!Engine.inFrame)
            {
                Engine.DoQuit();
            }
        }
    }

    public sealed class Debug
    {
        static bool raising;

        static void Write(string prefix, object message, LogType type)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.WriteLine(prefix + text);
            if (raising)
            {
                return;
            }
            raising = true;
            try
            {
                Application.RaiseLog(text, "", type);
            }
            catch (Exception e)
            {
                Console.WriteLine("[error] " + e.GetType().Name + ": " + e.Message);
            }
            finally
            {
                raising = false;
            }
        }

        public static void Log(object message)
        {
            Write("[log] ", message, LogType.Log);
        }

        public static void LogWarning(object message)
        {
            Write("[warning] ", message, LogType.Warning);
        }

        public static void LogError(object message)
        {
            Write("[error] ", message, LogType.Error);
        }

        public static void LogException(Exception exception)
        {
            string text = exception.GetType().Name + ": " + exception.Message;
            Console.WriteLine("[error] " + text + Environment.NewLine + exception.StackTrace);
            if (raising)
            {
                return;
            }
            raising = true;
            try
            {
                Application.RaiseLog(text, exception.StackTrace ?? "", LogType.Exception);
            }
            catch (Exception e)
            {
                Console.WriteLine("[error] " + e.GetType().Name + ": " + e.Message);
            }
            finally
            {
                raising = false;
            }
        }
    }

    public sealed class Time
    {
        internal const double FrameStep = 1.0 / 60.0;
        internal static double timeD;
        internal static double fixedTimeD;
        internal static double realTimeD;
        internal static int frameCountRaw;
        internal static bool inFixedStep;
        static float fixedStep = 0.02f;

        internal static void Advance()
        {
            frameCountRaw++;
            // Real time advances here by the fixed 1/60 s step per frame, not by the wall clock as
            // in Unity.
            timeD += FrameStep;
            realTimeD += FrameStep;
        }

        public static float time
        {
            get { return (float)(inFixedStep ? fixedTimeD : timeD); }
        }

        public static float deltaTime
        {
            get { return inFixedStep ? fixedStep : (float)FrameStep; }
        }

        public static float unscaledDeltaTime
        {
            get { return (float)FrameStep; }
        }

        public static float unscaledTime
        {
            get { return (float)realTimeD; }
        }

        public static float fixedDeltaTime
        {
            get { return fixedStep; }
            set { fixedStep = value > 0.0001f ? value : 0.0001f; }
        }

        public static float realtimeSinceStartup
        {
            get { return (float)realTimeD; }
        }
    }

    public sealed class Screen
    {
        public static int width
        {
            get { return 1024; }
        }

        public static int height
        {
            get { return 768; }
        }

        // The device's dpi from GAME_DPI, 132 when it is not set.
        public static float dpi
        {
            get { return float.Parse(Environment.GetEnvironmentVariable("GAME_DPI") ?? "132", System.Globalization.CultureInfo.InvariantCulture); }
        }
    }

    public sealed class SystemInfo
    {
        public static DeviceType deviceType
        {
            get { return DeviceType.Desktop; }
        }

        public static string deviceModel
        {
            get { return "Stand-in"; }
        }

        public static string deviceName
        {
            get { return "stand-in"; }
        }

        public static string operatingSystem
        {
            get { return "Stand-in OS"; }
        }
    }
}
