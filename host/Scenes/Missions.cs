// The mission table: one row per mission scene, read by the shared mission setup (Mission.cs).
// A row gives what the Unity scene held: the scene controller's class and its inspector whitelists,
// the characters (children of the scene controller), the star, the breadcrumbs and other props.
// To add a mission: add a row here, and its scene name to the [Scene] list on Scenes.Mission.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>A character or prop placed in the scene: a prefab path (Foos/*, Props/*), a name and where it stands.</summary>
public class Placed
{
    public string Prefab;
    public string Name;
    public Vector3 Position;

    public Placed(string prefab, string name, float x, float y = 0f)
    {
        Prefab = prefab;
        Name = name;
        Position = new Vector3(x, y, 0f);
    }
}

/// <summary>One mission scene as the shared setup builds it.</summary>
public class MissionRow
{
    /// <summary>The scene controller class (a MissionSceneController subclass, e.g. Level1Scene).</summary>
    public Type Level = typeof(MissionSceneController);

    /// <summary>The editor controller class (KitchenMissionEditorController in chapter 5).</summary>
    public Type Editor = typeof(MissionEditorController);

    /// <summary>
    /// Level-specific inspector links, set once everything is built (e.g. Level6Scene.policeFoo,
    /// Chapter4Base.AstronautFoo): placed objects are found by their names under the scene controller.
    /// </summary>
    public Action<CSSceneController> Wire;

    /// <summary>The scriptables, made children of the scene controller (Foos/*, and Props/* that carry a controller).</summary>
    public List<Placed> Characters = new List<Placed>();

    /// <summary>Other scene objects: Props/Star, Props/Breadcrumb, Props/TreasureChest...</summary>
    public List<Placed> Props = new List<Placed>();

    /// <summary>Where the star stands; null for a mission won another way (the kitchen).</summary>
    public Vector3? Star;

    /// <summary>The ground: a box whose top is at y = 0, from GroundFrom to GroundTo on x.</summary>
    public float GroundFrom = -20f;
    public float GroundTo = 20f;

    // The scene controller's inspector whitelists (CSSceneController).
    public List<CSEventType> Events = new List<CSEventType> { CSEventType.Tap };
    public List<CSCommandType> Commands = new List<CSCommandType>();
    public Dictionary<CSEventType, int> CommandsPerEvent;
    public Dictionary<CSEventType, int> IndentsPerEvent;
    public Dictionary<CSParameterType, string[]> Parameters;
    public List<CSConditionalCategoryType> ConditionalCategories = new List<CSConditionalCategoryType>();
    public bool Loop;
    public bool Conditional;
    public CSEventType StartOnEvent = CSEventType.Tap;
    public CSEventType ScrollToEvent = CSEventType.None;
}

public static class Missions
{
    public static readonly Dictionary<string, MissionRow> Table = new Dictionary<string, MissionRow>
    {
        // The walk-tile tutorial: one Foo, a breadcrumb on the way and the star one walk away.
        ["Level1.1"] = new MissionRow
        {
            Level = typeof(Level1Scene),
            Characters = { new Placed("Foos/FooPolice", "Foo", 0f) },
            Props = { new Placed("Props/Breadcrumb", "Breadcrumb", 0.9f, 0.5f) },
            Star = new Vector3(1.4f, 0.5f, 0f),
            Commands = { CSCommandType.Walk },
        },
        ["Level1.2"] = new MissionRow
        {
            Level = typeof(Level2Scene),
            Characters = { new Placed("Foos/FooPolice", "Foo", 0f) },
            Star = new Vector3(1.4f, 0.5f, 0f),
            Commands = { CSCommandType.Walk },
        },
    };
}
