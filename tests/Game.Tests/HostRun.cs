using System;
using System.Diagnostics;
using System.IO;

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

    public static string Run(string gameData, params string[] commands)
    {
        return Run(gameData, false, commands);
    }

    /// <summary>With editor set, the run is as in the Unity editor (GAME_EDITOR=1), for the editor-only keys.</summary>
    public static string Run(string gameData, bool editor, params string[] commands)
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Host.dll"));
        start.RedirectStandardInput = true;
        start.RedirectStandardOutput = true;
        start.RedirectStandardError = true;
        start.WorkingDirectory = gameData;
        start.Environment["GAME_DATA"] = gameData;
        if (editor)
        {
            start.Environment["GAME_EDITOR"] = "1";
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
}
