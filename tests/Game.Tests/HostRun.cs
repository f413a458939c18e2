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

    /// <summary>A stored pointer to another object.</summary>
    public static JObject Pointer(string className, string id)
    {
        return new JObject { ["__type"] = "Pointer", ["className"] = className, ["objectId"] = id };
    }
}
