// The start: plays the Unity engine's part for the game's scripts. It registers the scenes and the
// prefabs, loads the first scene, then runs frames and the commands of the script or standard input.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public const string FirstScene = "GameTitle";

    public static int Main(string[] args)
    {
        EngineHost.SetResourcesFolder(Path.Combine(AppContext.BaseDirectory, "Resources"));
        Scenes.Register();
        string platform = Environment.GetEnvironmentVariable("GAME_PLATFORM");
        if (!string.IsNullOrEmpty(platform))
        {
            EngineHost.Platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), platform);
        }
        EngineHost.Start(FirstScene);
        EngineHost.Step();

        TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
        Commands commands = new Commands();
        string line;
        while (!EngineHost.HasQuit && (line = input.ReadLine()) != null)
        {
            commands.Run(line);
        }
        if (!EngineHost.HasQuit)
        {
            commands.Run("quit");
        }
        return 0;
    }
}
