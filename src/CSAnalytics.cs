/*
 * Static telemetry hub for the game. Public calls for app lifecycle, mission, sandbox and screen
 * events build parameter dictionaries and hand them to SendEvent, which forwards each event to the
 * Mixpanel, Parse and Segment senders. StartSession must run first (AppOpen calls it) because it
 * fills the Segment user id, super properties and context that every Segment call reads. The
 * session number and the anonymous id persist in PlayerPrefs. Mission counters and the start time
 * live in static fields shared by the mission and sandbox methods, and beacon pixels are fetched
 * through coroutines on a hidden persistent GameObject.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public static class CSAnalytics
{

    private const string MIXPANEL_TOKEN = "YOUR_MIXPANEL_TOKEN";
    private const string SEGMENT_WRITE_KEY = "YOUR_SEGMENT_WRITE_KEY";

    //change this when making bundle version
    public const string BUNDLE_VERSION = "1.8.1";

    /// <summary>
    /// Event names passed to SendEvent; category, label and value are parameter keys shared by
    /// several events.
    /// </summary>
    public const string CSAnalyticsAppInstall = "AppInstall";
    public const string CSAnalyticsAppOpen = "AppOpen";
    public const string CSAnalyticsAppClose = "AppClose";
    public const string CSAnalyticsAppPause = "AppPause";
    public const string CSAnalyticsAppResume = "AppResume";
    public const string CSAnalyticsAppError = "AppError";
    public const string CSAnalyticsCategory = "category";
    public const string CSAnalyticsLabel = "label";
    public const string CSAnalyticsValue = "value";

    /// <summary>
    /// Parameter keys; SessionNumber doubles as the PlayerPrefs key that stores the launch count.
    /// </summary>
    public const string CSAnalyticsKey_Level = "Level";
    public const string CSAnalyticsKey_LogScreen = "LogScreen";
    public const string CSAnalyticsKey_Timespent = "TimeSpent";
    public const string CSAnalyticsKey_SessionLength = "SessionLength";
    public const string CSAnalyticsKey_SessionNumber = "SessionNumber";
    public const string CSAnalyticsKey_FPS = "FPS";
    public const string CSAnalyticsKey_NumStars = "NumStars";
    public const string CSAnalyticsKey_NumEvents = "NumEvents";
    public const string CSAnalyticsKey_NumCommands = "NumCommands";
    public const string CSAnalyticsKey_NumCodeChanges = "NumCodeChanges";
    public const string CSAnalyticsKey_NumFoos = "NumFoos";

    public const string CSAnalyticsMissionComplete = "MissionComplete";
    public const string CSAnalyticsMissionReload = "MissionReload";
    public const string CSAnalyticsMissionExit = "MissionExit";

    public const string CSAnalyticsSandboxStart = "SandboxStart";
    public const string CSAnalyticsSandboxReload = "SandboxReload";
    public const string CSAnalyticsSandboxEnd = "SandboxEnd";

	public const string CSAnalyticsEventHandled = "EventHandled";

	public const string CSAnalyticsParentalGate = "ParentalGateOpen";

	/// <summary>
	/// AppOpen requests the begin pixel on the first recorded session; both pixels can also be
	/// requested through the public Send methods below.
	/// </summary>
	public const string HOCBeginPixel = "http://code.org/api/hour/begin_branelin.png";
	public const string HOCFinishPixel = "http://code.org/api/hour/finish_branelin.png";

    /// <summary>
    /// Zero until AppOpen runs, then 1 on the first launch and one more on each later launch.
    /// </summary>
    public static int SessionNumber { get { return mSessionNumber; } }

    private static MonoBehaviour _coroutineObject;

    /// <summary>
    /// Time.time at the last MissionStarted or SandboxStarted; every mission and sandbox end event
    /// measures from it.
    /// </summary>
    private static float MissionStartTime;

    /// <summary>
    /// Tallies raised by the incremental event methods and reported, without being reset, by the
    /// mission and sandbox end events.
    /// </summary>
    private static int CommandExecutedCount = 0;
    private static int EventHandledCount = 0;
    private static int RunningCodeChangeCount = 0;

    #region Segment.io Stuff

    private static int mSessionNumber = 0;

    /// <summary>
    /// An empty gender means no demographic data; the age bracket is only sent when a gender is
    /// set.
    /// </summary>
    private static string mGender = string.Empty;
    private static int mAgeBracket = -1;

    /// <summary>
    /// Stores both values and, if gender is non-empty, copies them into the super properties so
    /// every later Segment track and screen call carries them; an empty gender leaves any earlier
    /// super-property values in place.
    /// </summary>
    public static void SetGenderAge(string gender, int ageBracket)
    {
        mGender = gender;
        mAgeBracket = ageBracket;

        if (mGender != string.Empty)
        {
            SegmentSuperProperties["gender"] = mGender;
            SegmentSuperProperties["ageBracket"] = mAgeBracket;
        }
    }

    /// <summary>
    /// Fans one event out to the three senders in this order; the overload below does the same with
    /// a parameter dictionary.
    /// </summary>
    public static void SendEvent(string eventName)
    {
        CSAnalytics.SendMixpanelEvent(eventName);
        CSAnalytics.SendParseEvent(eventName);
        CSAnalytics.SendSegmentEvent(eventName);
    }

    public static void SendEvent(string eventName, Dictionary<string, object> parameters)
    {
        CSAnalytics.SendMixpanelEvent(eventName, parameters);
        CSAnalytics.SendParseEvent(eventName, parameters);
        CSAnalytics.SendSegmentEvent(eventName, parameters);
    }

    /// <summary>
    /// A static class cannot run coroutines, so the first call creates a GameObject kept across
    /// scene loads, and every later coroutine reuses its component.
    /// </summary>
    private static void StartCoroutine(IEnumerator coroutine)
    {
        if (_coroutineObject == null)
        {
            GameObject obj = new GameObject("CSAnalytics Coroutines");
            GameObject.DontDestroyOnLoad(obj);
            // Any concrete component runs coroutines; Unity refuses to add MonoBehaviour itself.
            _coroutineObject = obj.AddComponent<FSLevelEditorUI>();
        }
        _coroutineObject.StartCoroutine(coroutine);
    }

    /// <summary>
    /// Waits for the WWW request to finish; a non-null error is only logged as a warning, with no
    /// retry.
    /// </summary>
    private static IEnumerator SendEventCoroutine(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        if (www.error != null)
        {
            Debug.LogWarning("Error sending event: " + www.error);
        }
        else
        {
            Debug.Log("Processed event: " + url);
        }        
    }

    public static void SendHOCBeginEvent()
	{
		StartCoroutine(SendEventCoroutine(HOCBeginPixel));
	}

	public static void SendHOCFinishEvent()
	{
		StartCoroutine(SendEventCoroutine(HOCFinishPixel));
	}



    /// <summary>
    /// LogScreen reports only these screen names and drops any other.
    /// </summary>
    static List<string> LogScreens = new List<string>()
    {
        "GameTitle",
        "LevelSelection",
        "UnlockMenu",
        "Level1.1",
        "Level2.1",
        "Level3.1",
        "Level4.1",
        "Level5.1",
    };

    /// <summary>
    /// Screens are logged only in the first session, or before AppOpen has set the number, while it
    /// is still 0. Mixpanel and Parse get the name as a parameter, while Segment receives a Screen
    /// call carrying only the super properties.
    /// </summary>
    public static void LogScreen(string screenName)
    {
        if (mSessionNumber > 1) { return; }

        //reduce tracking, only track if on list.
        if (!LogScreens.Contains(screenName)) { return; }

        Dictionary<string, object> screenParameters = new Dictionary<string, object>()
        {
            { "ScreenName", screenName },
        };

        CSAnalytics.SendMixpanelEvent(CSAnalyticsKey_LogScreen, screenParameters);
        CSAnalytics.SendParseEvent(CSAnalyticsKey_LogScreen, screenParameters);
        Segment.Analytics.Client.Screen(SegmentUserId, screenName, SegmentSuperProperties, new Segment.Model.Options().SetContext(SegmentContext));
    }
        
    static void SendMixpanelEvent(string eventName)
    {
    }
    
    static void SendMixpanelEvent(string eventName, Dictionary<string, object> parameters)
    {
    }
            
    static void SendParseEvent(string eventName)
    {
    }
    
    static void SendParseEvent(string eventName, Dictionary<string, object> parameters)
    {
    }
    
    /// <summary>
    /// Segment track with only the super properties as event properties.
    /// </summary>
    static void SendSegmentEvent(string eventName)
    {
        Segment.Analytics.Client.Track(SegmentUserId, eventName, SegmentSuperProperties, new Segment.Model.Options().SetContext(SegmentContext));
    }
    
    /// <summary>
    /// Builds a fresh Properties holding the event parameters followed by the super properties, so
    /// per-event values never change the shared super-property object.
    /// </summary>
    static void SendSegmentEvent(string eventName, Dictionary<string, object> parameters)
    {
        Segment.Model.Properties propsAndEventParams = new Segment.Model.Properties();
        foreach(KeyValuePair<string, object> kvp in parameters)
        {
            propsAndEventParams.Add(kvp.Key, kvp.Value);
        }
        foreach(KeyValuePair<string, object> kvp in SegmentSuperProperties)
        {
            propsAndEventParams.Add(kvp.Key, kvp.Value);
        }

        Segment.Analytics.Client.Track(SegmentUserId, eventName, propsAndEventParams, new Segment.Model.Options().SetContext(SegmentContext));
    }
    
    /// <summary>
    /// Persistent anonymous id, loaded or created by StartSession; it is empty before that.
    /// </summary>
    private static string SegmentUserId = string.Empty;
    /// <summary>
    /// Properties added to every Segment track and screen call; StartSession adds the device fields
    /// once per process, and SetGenderAge sets gender and age.
    /// </summary>
    private static Segment.Model.Properties SegmentSuperProperties = new Segment.Model.Properties();
    /// <summary>
    /// Context attached to every Segment call; StartSession overwrites its entries each time it
    /// runs.
    /// </summary>
    private static Segment.Model.Context SegmentContext = new Segment.Model.Context();

    /// <summary>
    /// Formats a Segment log line by appending each arg as " key: value," to the message before
    /// writing it to the Unity console.
    /// </summary>
    static void SegmentLoggingHandler(Segment.Logger.Level level, string message, Segment.Model.Dict args)
    {
        if (args != null)
        {
            foreach (string key in args.Keys)
            {
                message += string.Format(" {0}: {1},", string.Empty + key, string.Empty + args[key]);
            }
        }

        Debug.Log(string.Format("[Segment Analytics] [{0}] {1}", level, message));
    }

    #endregion

    /// <summary>
    /// realtimeSinceStartup at the last AppResume; it stays 0 until then, so close and pause
    /// lengths count from app start.
    /// </summary>
    private static float ResumeTime = 0;

    /// <summary>
    /// Set by HandleException after its first report.
    /// </summary>
    static bool HasSentException = false;

    /// <summary>
    /// Sets up Segment for this launch and identifies the user; AppOpen calls it before sending any
    /// event so the id and context are ready.
    /// </summary>
    public static void StartSession()
    {
        SetGenderAge(CSGenderAgePanel.GetSavedGender(), CSGenderAgePanel.GetSavedAgeBracket());

        Mixpanel.Token = MIXPANEL_TOKEN;

        Segment.Analytics.Initialize(SEGMENT_WRITE_KEY);

        // The id is generated once as a GUID, stored in PlayerPrefs and read back on every later
        // launch, so a device keeps one id across sessions.
        if (String.IsNullOrEmpty(SegmentUserId))
        {
            if (!PlayerPrefs.HasKey("segment_distinct_id"))
            {
                PlayerPrefs.SetString("segment_distinct_id", Guid.NewGuid().ToString());
            }
            
            SegmentUserId = PlayerPrefs.GetString("segment_distinct_id");
        }

        // The platform key shows the device fields were already added, so a repeated StartSession
        // does not add them a second time.
        if (!SegmentSuperProperties.ContainsKey("platform"))
        {
            SegmentSuperProperties.Add("platform", Application.platform.ToString());
            
            SegmentSuperProperties.Add("deviceModel", SystemInfo.deviceModel);

            SegmentSuperProperties.Add("deviceType", SystemInfo.deviceType);

            SegmentSuperProperties.Add("operatingSystem", SystemInfo.operatingSystem);

            SegmentSuperProperties.Add("appVersion", BUNDLE_VERSION);
        }

        SegmentContext["anonymousId"] = SegmentUserId;
            
        SegmentContext["locale"] = Application.systemLanguage.ToString();

        SegmentContext["direct"] = true;

        // Nested dictionaries describe the device, OS, app and screen; the app version and build
        // both use BUNDLE_VERSION.
        SegmentContext["device"] = new Dictionary<string, object>() { 
            { "model", SystemInfo.deviceModel }, 
            { "name", SystemInfo.deviceName },
            { "type", SystemInfo.deviceType }
        };
            
        SegmentContext["os"] = new Dictionary<string, object>() { 
            { "name", SystemInfo.operatingSystem }
        };
            
        SegmentContext["app"] = new Dictionary<string, object>() { 
            { "name", Application.productName }, 
            { "version", BUNDLE_VERSION },
            { "build", BUNDLE_VERSION }
        };
            
        SegmentContext["screen"] = new Dictionary<string, object>() { 
            { "density", Screen.dpi }, 
            { "height", Screen.height }, 
            { "width", Screen.width }
        };

        // Identify sends gender and age as traits only when a gender is saved; otherwise the
        // traits are empty.
        Segment.Model.Traits traits = new Segment.Model.Traits();
        if (mGender != string.Empty)
        {
            traits.Add("gender", mGender);
            traits.Add("ageBracket", mAgeBracket);
        }
        Segment.Analytics.Client.Identify(SegmentUserId, traits, new Segment.Model.Options().SetContext(SegmentContext));
    }

    /// <summary>
    /// Entry point for a launch: it starts the session, hooks Unity's log stream for error
    /// reporting, then advances the persisted session count. A stored count of 3 becomes 4. With no
    /// stored count the launch is session 1, which also requests the begin pixel and sends
    /// AppInstall before AppOpen.
    /// </summary>
    public static void AppOpen()
    {
        StartSession();

        Application.logMessageReceived += HandleException;

        if (PlayerPrefs.HasKey(CSAnalyticsKey_SessionNumber))
        {
            mSessionNumber = PlayerPrefs.GetInt(CSAnalyticsKey_SessionNumber) + 1;
            PlayerPrefs.SetInt(CSAnalyticsKey_SessionNumber, mSessionNumber);
        }
        else
        {
            mSessionNumber = 1;
            PlayerPrefs.SetInt(CSAnalyticsKey_SessionNumber, mSessionNumber);
            SendHOCBeginEvent();
            SendEvent(CSAnalyticsAppInstall);
        }

        var appOpenParameters = new Dictionary<string, object>()
        {
            { CSAnalyticsKey_SessionNumber, mSessionNumber },
            { CSAnalyticsCategory, "All" },
        };
        
        SendEvent(CSAnalyticsAppOpen, appOpenParameters);
    }

    /// <summary>
    /// Reports only the first Exception, Error or Assert log of the process, with its message and
    /// stack trace; warnings and plain logs are ignored and never set the flag.
    /// </summary>
    private static void HandleException(string logString, string stackTrace, LogType logType)
    {
        //only send one exception.
        if (HasSentException == true)
        {
            return;
        }

        if (logType == LogType.Exception || logType == LogType.Error || logType == LogType.Assert)
        {
            var errorParams = new Dictionary<string, object>()
            {
                { CSAnalyticsCategory, "exception" },
                { "logString", logString },
                { "stackTrace", stackTrace },
            };

            SendEvent(CSAnalyticsAppError, errorParams);

            HasSentException = true;
        }
    }

    /// <summary>
    /// Session length is in whole seconds since the last resume: closing at 100.4 s of real time
    /// after a resume at 40 s gives 60. The same number is sent as value and as SessionLength.
    /// </summary>
    public static void AppClose()
    {
        int time = Mathf.RoundToInt(Time.realtimeSinceStartup - ResumeTime);
        Dictionary<string, object> appParameters = new Dictionary<string, object>()
        {
            { CSAnalyticsCategory, "All" },
            { CSAnalyticsLabel, "close" },
            { CSAnalyticsValue, time },
            { CSAnalyticsKey_SessionLength, time },
        };
        SendEvent(CSAnalyticsAppClose, appParameters);
    }

    /// <summary>
    /// Same length as AppClose, plus the name of the loaded scene.
    /// </summary>
    public static void AppPause()
    {
        int time = Mathf.RoundToInt(Time.realtimeSinceStartup - ResumeTime);
        Dictionary<string, object> appParameters = new Dictionary<string, object>()
        {
            { CSAnalyticsCategory, "All" },
            { CSAnalyticsLabel, "pause" },
            { CSAnalyticsValue, time },
            { CSAnalyticsKey_SessionLength, time },
            { CSAnalyticsKey_Level, Application.loadedLevelName }
        };
        SendEvent(CSAnalyticsAppPause, appParameters);
    }

    /// <summary>
    /// Restarts the session-length clock and reports the resume.
    /// </summary>
    public static void AppResume()
    {
        ResumeTime = Time.realtimeSinceStartup;
        SendEvent(CSAnalyticsAppResume);
    }

    #region Mission

    /// <summary>
    /// Zeroes all three tallies and records the scaled game time; levelName is not stored.
    /// </summary>
    public static void MissionStarted(string levelName)
    {
        EventHandledCount = CommandExecutedCount = RunningCodeChangeCount = 0;
        MissionStartTime = Time.time;        
    }

    /// <summary>
    /// Elapsed time is Time.time minus the start, rounded and clamped at 0, so 75.6 − 10 gives 66.
    /// The tallies are sent as they stand and are not reset.
    /// </summary>
    public static void MissionReload(string levelName, int fps)
    {
        int time = Mathf.Max(0, Mathf.RoundToInt(Time.time - MissionStartTime));

        Dictionary<string, object> missionParameters = new Dictionary<string, object>()
        {
            { CSAnalyticsCategory, "mission" },
            { CSAnalyticsLabel, levelName },
            { CSAnalyticsValue, time },
            { CSAnalyticsKey_Level, levelName },
            { CSAnalyticsKey_NumCommands, CommandExecutedCount },
            { CSAnalyticsKey_NumCodeChanges, RunningCodeChangeCount },
            { CSAnalyticsKey_NumEvents, EventHandledCount },
            { CSAnalyticsKey_Timespent, time },
            { CSAnalyticsKey_FPS, fps },
        };
        SendEvent(CSAnalyticsMissionReload, missionParameters);
    }

    public static void MissionExit(string levelName, int fps)
    {
        int time = Mathf.Max(0, Mathf.RoundToInt(Time.time - MissionStartTime));

        Dictionary<string, object> missionParameters = new Dictionary<string, object>()
        {
            { CSAnalyticsCategory, "mission" },
            { CSAnalyticsLabel, levelName },
            { CSAnalyticsValue, time },
            { CSAnalyticsKey_Level, levelName },
            { CSAnalyticsKey_NumCommands, CommandExecutedCount },
            { CSAnalyticsKey_NumCodeChanges, RunningCodeChangeCount },
            { CSAnalyticsKey_NumEvents, EventHandledCount },
            { CSAnalyticsKey_Timespent, time },
            { CSAnalyticsKey_FPS, fps },
        };
        SendEvent(CSAnalyticsMissionExit, missionParameters);
    }

    /// <summary>
    /// Same payload as the reload and exit events, plus the star count.
    /// </summary>
    public static void MissionCompleted(string levelName, int numStars, int fps)
    {
        int time = Mathf.Max(0, Mathf.RoundToInt(Time.time - MissionStartTime));

        Dictionary<string, object> missionParameters = new Dictionary<string, object>()
        {
            { CSAnalyticsCategory, "mission" },
            { CSAnalyticsLabel, levelName },
            { CSAnalyticsValue, time },
            { CSAnalyticsKey_Level, levelName },
            { CSAnalyticsKey_NumStars, numStars },
            { CSAnalyticsKey_NumCommands, CommandExecutedCount },
            { CSAnalyticsKey_NumCodeChanges, RunningCodeChangeCount },
            { CSAnalyticsKey_NumEvents, EventHandledCount },
            { CSAnalyticsKey_Timespent, time },
            { CSAnalyticsKey_FPS, fps },
        };
        SendEvent(CSAnalyticsMissionComplete, missionParameters);
    }

    #endregion

    #region Sandbox

    /// <summary>
    /// Resets the event and command tallies and the shared start time; the code-change tally is not
    /// reset, so it keeps counting from its earlier value.
    /// </summary>
    public static void SandboxStarted(string levelName)
    {
        EventHandledCount = CommandExecutedCount = 0;
        MissionStartTime = Time.time;
    }
    
    /// <summary>
    /// Unlike the other end events, value carries numFoos rather than the time, and no FPS is sent.
    /// </summary>
    public static void SandboxEnded(string levelName, int numFoos)
    {
        int time = Mathf.Max(0, Mathf.RoundToInt(Time.time - MissionStartTime));

        Dictionary<string, object> missionParameters = new Dictionary<string, object>()
        {
            { CSAnalyticsCategory, "sandbox" },
            { CSAnalyticsLabel, levelName },
            { CSAnalyticsValue, numFoos },
            { CSAnalyticsKey_Level, levelName },
            { CSAnalyticsKey_NumFoos, numFoos },
            { CSAnalyticsKey_NumCommands, CommandExecutedCount },
            { CSAnalyticsKey_NumCodeChanges, RunningCodeChangeCount },
            { CSAnalyticsKey_NumEvents, EventHandledCount },
            { CSAnalyticsKey_Timespent, time },
        };
        SendEvent(CSAnalyticsSandboxEnd, missionParameters);
    }

    public static void SandboxReload(string levelName, int fps)
    {
        int time = Mathf.Max(0, Mathf.RoundToInt(Time.time - MissionStartTime));

        Dictionary<string, object> missionParameters = new Dictionary<string, object>()
        {
            { CSAnalyticsCategory, "sandbox" },
            { CSAnalyticsLabel, levelName },
            { CSAnalyticsValue, time },
            { CSAnalyticsKey_Level, levelName },
            { CSAnalyticsKey_NumCommands, CommandExecutedCount },
            { CSAnalyticsKey_NumCodeChanges, RunningCodeChangeCount },
            { CSAnalyticsKey_NumEvents, EventHandledCount },
            { CSAnalyticsKey_Timespent, time },
            { CSAnalyticsKey_FPS, fps },
        };
        SendEvent(CSAnalyticsSandboxReload, missionParameters);
    }

    #endregion

    #region Incremental events

    /// <summary>
    /// The argument is ignored; only the count rises, to be reported by the next mission or sandbox
    /// end event.
    /// </summary>
    public static void EventHandled(CSEventType eventType)
    {
        ++EventHandledCount;
    }

    public static void CommandExecuted(CSCommandType commandType)
    {
        ++CommandExecutedCount;
    }

    public static void RunningCodeChanged()
    {
        ++RunningCodeChangeCount;
    }

	#endregion
}
