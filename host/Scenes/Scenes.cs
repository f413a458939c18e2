// The scene table and the prefabs: each scene's setup makes the objects, names, tags, layers and
// inspector values that its scripts look up, and nothing for looks.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>Marks a scene setup, by the scene names it serves.</summary>
[AttributeUsage(AttributeTargets.Method)]
public class SceneAttribute : Attribute
{
    public readonly string[] Names;

    public SceneAttribute(params string[] names)
    {
        Names = names;
    }
}

/// <summary>Marks the builder of the prefab at a path.</summary>
[AttributeUsage(AttributeTargets.Method)]
public class PrefabAttribute : Attribute
{
    public readonly string Path;

    public PrefabAttribute(string path)
    {
        Path = path;
    }
}

public static partial class Scenes
{
    /// <summary>
    /// Registers every method marked [Scene] as that scene's setup, the first scene first (Unity's
    /// build order gives it index 0), and every method marked [Prefab] as the prefab at its path.
    /// </summary>
    public static void Register()
    {
        List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        foreach (MethodInfo m in typeof(Scenes).GetMethods(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
        {
            SceneAttribute scene = m.GetCustomAttribute<SceneAttribute>();
            if (scene != null)
            {
                Action setup = (Action)Delegate.CreateDelegate(typeof(Action), m);
                foreach (string name in scene.Names)
                {
                    scenes.Add(new KeyValuePair<string, Action>(name, setup));
                }
            }
            PrefabAttribute prefab = m.GetCustomAttribute<PrefabAttribute>();
            if (prefab != null)
            {
                EngineHost.RegisterPrefab(prefab.Path, (Func<GameObject>)Delegate.CreateDelegate(typeof(Func<GameObject>), m));
            }
        }
        scenes.Sort((a, b) => (a.Key == Program.FirstScene ? 0 : 1).CompareTo(b.Key == Program.FirstScene ? 0 : 1));
        foreach (KeyValuePair<string, Action> scene in scenes)
        {
            EngineHost.RegisterScene(scene.Key, scene.Value);
        }
    }

    [Prefab("Prefabs/WaitingPrefab")]
    static GameObject WaitingPrefab()
    {
        CSWaitingPopup popup;
        GameObject go = Build.Popup("WaitingPrefab", out popup, out GameObject panel);
        Build.Label(panel, "Label");
        return go;
    }

    [Prefab("Prefabs/PopupPrefab")]
    static GameObject PopupPrefab()
    {
        CSGenericPopup popup;
        GameObject go = Build.Popup("PopupPrefab", out popup, out GameObject panel);
        Build.Label(panel, "TitleLabel");
        Build.Label(panel, "DescriptionLabel");
        Build.Button(panel, "AcceptButton", popup, "AcceptButtonCallback", "OK");
        Build.Button(panel, "CloseButton", popup, "CloseButtonCallback", "X");
        return go;
    }

    /// <summary>A facade on an object with an AudioSource, with the FX library prefab (H-Facade).</summary>
    static T Facade<T>(string name) where T : CSFacade
    {
        GameObject go = Build.Go(name);
        go.AddComponent<AudioSource>();
        T facade = go.AddComponent<T>();
        facade.fxSpawnerPrefab = Resources.Load<GameObject>("Prefabs/FXSpawner");
        return facade;
    }

    [Scene("Loading")]
    static void Loading()
    {
        Build.Go("LevelLoader").AddComponent<LevelLoader>();
    }
}
