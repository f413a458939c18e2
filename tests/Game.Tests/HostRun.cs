using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

/// <summary>
/// Runs the program as a player would: the host in its own process, with a script of commands on
/// standard input and its own GAME_DATA folder, and gives back what it printed.
/// </summary>
public static class HostRun
{
    public static string NewData()
    {
        string dir = Path.Combine(Path.GetTempPath(), "gamedata-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    /// <summary>The environment of a run as in the Unity editor, for the editor-only keys.</summary>
    public static readonly IDictionary<string, string> Editor = new Dictionary<string, string> { { "GAME_EDITOR", "1" } };

    public static string Run(string gameData, params string[] commands)
    {
        return Run(gameData, (IDictionary<string, string>)null, commands);
    }

    /// <summary>As Run, with more environment for the program, e.g. GAME_EDITOR=1 or GAME_PLATFORM=IPhonePlayer.</summary>
    public static string Run(string gameData, IDictionary<string, string> env, params string[] commands)
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Host.dll"));
        start.RedirectStandardInput = true;
        start.RedirectStandardOutput = true;
        start.RedirectStandardError = true;
        start.WorkingDirectory = gameData;
        start.Environment["GAME_DATA"] = gameData;
        foreach (KeyValuePair<string, string> pair in env ?? new Dictionary<string, string>())
        {
            start.Environment[pair.Key] = pair.Value;
        }
        using (Process process = Process.Start(start))
        {
            process.StandardInput.Write(string.Join("\n", commands) + "\n");
            process.StandardInput.Close();
            var error = process.StandardError.ReadToEndAsync();
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return output + error.Result;
        }
    }

    /// <summary>What the nth run (from 1) of a command printed, up to the next command.</summary>
    public static string After(string output, string command, int nth = 1)
    {
        int at = -1;
        for (int i = 0; i < nth; i++)
        {
            at = output.IndexOf("> " + command + "\n", at + 1, StringComparison.Ordinal);
            if (at < 0)
            {
                return "";
            }
        }
        at += command.Length + 3;
        int end = output.IndexOf("\n> ", at - 1, StringComparison.Ordinal);
        return end < 0 ? output.Substring(at) : output.Substring(at, end - at + 1);
    }

    /// <summary>Parts of a script put together in order.</summary>
    public static string[] Script(params string[][] parts)
    {
        return parts.SelectMany(p => p).ToArray();
    }

    /// <summary>A class of the Parse stand-in's store, as the server's keeper sees it (empty when it has no file).</summary>
    public static JObject Store(string data, string className)
    {
        string path = Path.Combine(data, "parse", className + ".json");
        return File.Exists(path) ? JObject.Parse(File.ReadAllText(path)) : new JObject();
    }

    /// <summary>Writes a class of the store, as the server's keeper would.</summary>
    public static void Save(string data, string className, JObject objects)
    {
        File.WriteAllText(Path.Combine(data, "parse", className + ".json"), objects.ToString());
    }

    /// <summary>
    /// A device that logged in before: the title's Profiles button makes the device account (on the
    /// first call), then the server's keeper gives it a child (and, when asked, a subscription and
    /// coins), and the device remembers the child as the last one chosen, so the next Profiles tap
    /// logs the child in. A saved inventory (JSON) may be seeded on the device, as MapTests.Device does.
    /// </summary>
    public static void Child(string data, string kid, string name, bool subscriber = false, int coins = 0, string inventory = null)
    {
        if (!File.Exists(Path.Combine(data, "parse", "_User.json")))
        {
            Run(data, "click UI Root/Title/ProfilesButton", "wait 1");
        }
        JObject users = Store(data, "_User");
        string user = ((JProperty)users.First).Name;
        if (subscriber)
        {
            users[user]["subscriptionData"] = Pointer("SubscriptionData", "sub1");
            Save(data, "_User", users);
            Save(data, "SubscriptionData", new JObject { ["sub1"] = new JObject { ["objectId"] = "sub1", ["user"] = Pointer("_User", user), ["isSubscriber"] = true } });
        }
        JObject children = Store(data, "ChildProfile");
        children[kid] = new JObject { ["objectId"] = kid, ["parent"] = Pointer("_User", user), ["displayName"] = name, ["slot"] = children.Count, ["coins"] = coins };
        Save(data, "ChildProfile", children);
        string prefsPath = Path.Combine(data, "playerprefs.json");
        JObject prefs = JObject.Parse(File.ReadAllText(prefsPath));
        prefs["last_logged_in_child_id"] = kid;
        if (inventory != null)
        {
            prefs["BraneLinInventoryModelKeyv0.1"] = inventory;
        }
        File.WriteAllText(prefsPath, prefs.ToString());
    }

    /// <summary>A stored pointer to another object.</summary>
    public static JObject Pointer(string className, string id)
    {
        return new JObject { ["__type"] = "Pointer", ["className"] = className, ["objectId"] = id };
    }
}
