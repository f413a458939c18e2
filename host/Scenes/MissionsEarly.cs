// The missions of chapters 1 to 3 (Level1.3 ... Level3.8; Level1.1 and 1.2 are in Missions.cs): their
// rows in Missions.Table, added the first time one of them loads, and their scene names.
// Chapter 1 is the Police Foo's (walk, wait, shout, colour, fade, jump, and the police commands),
// chapter 2 the Construction Foo's (crates, loops, bombs), chapter 3 the Ninja's (scale, throw,
// conditionals and the bump, see and shout events, unlock). The star stands where the program
// made of the mission's tiles takes the Foo.
using System;
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    [Scene("Level1.3", "Level1.4", "Level1.5", "Level1.6", "Level1.7", "Level1.8",
           "Level2.1", "Level2.2", "Level2.3", "Level2.4", "Level2.5", "Level2.6", "Level2.7", "Level2.8",
           "Level3.1", "Level3.2", "Level3.3", "Level3.4", "Level3.5", "Level3.6", "Level3.7", "Level3.8")]
    static void MissionsEarly()
    {
        EarlyMissions.Register();
        Mission();
    }
}

public static class EarlyMissions
{
    static readonly CSCommandType[] Chapter1 = { CSCommandType.Walk, CSCommandType.Wait, CSCommandType.Shout, CSCommandType.Color, CSCommandType.Fade };
    static readonly CSCommandType[] Chapter2 = { CSCommandType.Walk, CSCommandType.Jump, CSCommandType.BuildCrate, CSCommandType.Wait };
    static readonly CSCommandType[] Chapter3 = { CSCommandType.Walk, CSCommandType.Jump, CSCommandType.Scale, CSCommandType.Throw };
    static readonly CSEventType[] Chapter3Events = { CSEventType.Tap, CSEventType.SeeObject, CSEventType.ShoutEvent };

    /// <summary>Adds the rows once.</summary>
    public static void Register()
    {
        if (Missions.Table.ContainsKey("Level1.3"))
        {
            return;
        }
        // Chapter 1: the Police Foo learns to walk, wait and show itself, then meets the Glitch.
        Add("Level1.3", Row(typeof(Level3Scene), "FooPolice", 2.4f, Chapter1, 2));
        // A park: balloons rise where the player taps, a kite flies.
        MissionRow park = Row(typeof(Level4Scene), "FooPolice", 1.4f, Chapter1, 3);
        park.Props.Add(new Placed("Prefabs/BalloonSpawner", "BalloonSpawner", -4f));
        park.Props.Add(new Placed("Prefabs/Kite", "Kite", -2f, 4f));
        Add("Level1.4", park);
        Add("Level1.5", Row(typeof(Level5Scene), "FooPolice", 1.4f, Chapter1, 5));
        MissionRow six = Row(typeof(Level6Scene), "FooPolice", -1.4f, Chapter1, 1);
        six.Characters.Add(new Placed("Foos/FooGlitch", "Glitch", 3f));
        six.Props.Add(new Placed("Props/Barrel", "IntroBarrel", 4f));
        six.Wire = WireLevel6;
        Add("Level1.6", six);
        MissionRow jump = Row(typeof(JumpLevel), "FooPolice", 2.2f, Chapter1, 5);
        jump.Commands.Add(CSCommandType.Jump);
        jump.Star = new Vector3(2.2f, 2f, 0f);
        Add("Level1.7", jump);
        MissionRow eight = Row(typeof(Level8Scene), "FooPolice", 1.4f, Chapter1, 5, CSCommandType.Jump, CSCommandType.Eat,
            CSCommandType.PickUp, CSCommandType.Throw, CSCommandType.Chase, CSCommandType.Patrol, CSCommandType.Arrest, CSCommandType.PlaySound);
        eight.Characters.Add(new Placed("Foos/FooGlitch", "Glitch", 2.2f));
        eight.Characters.Add(new Placed("Props/Apple", "Apple", -1f));
        Add("Level1.8", eight);

        // Chapter 2: the Construction Foo builds crates up to the star, in loops, then bombs its way.
        MissionRow crate = Row(typeof(Level2_1Scene), "FooConstruction", 0f, Chapter2, 4);
        crate.Star = new Vector3(0f, 1.6f, 0f);
        Add("Level2.1", crate);
        MissionRow loop = Row(typeof(Level2_2Scene), "FooConstruction", 0f, Chapter2, 4);
        loop.Star = new Vector3(0f, 3.6f, 0f);
        loop.Loop = true;
        // This scene's library made its Foo tiles at run time, so its tutorial looks for a clone.
        loop.Wire = scene => GameObject.Find("UI Root").transform.Find("CodeLibrary/FooSpecificGrid/Tile_BuildCrate").name = "Tile_BuildCrate(Clone)";
        Add("Level2.2", loop);
        for (int n = 3; n <= 8; n++)
        {
            MissionRow row = Row(typeof(Chapter2Base), "FooConstruction", 2.4f, Chapter2, 4);
            row.Loop = true;
            if (n == 3)
            {
                // The site's truck drops barrels off the far end of the ground; a tap sounds its horn.
                row.Props.Add(new Placed("Prefabs/BarrelSpawner", "BarrelSpawner", -15f));
            }
            if (n == 4)
            {
                row.Props.Add(new Placed("Prefabs/Conveyor", "Conveyor", -8f));
                row.Props.Add(new Placed("Props/Tire", "Tire", -5f));
            }
            if (n >= 6)
            {
                row.Commands.Add(CSCommandType.Bomb);
                row.Characters.Add(new Placed("Props/TrashCan", "TrashCan", -1.5f));
            }
            if (n >= 5)
            {
                row.Characters.Add(new Placed("Foos/FooConstruction", "Foo2", -3f));
            }
            Add("Level2." + n, row);
        }

        // Chapter 3: the Ninja scales, throws and reacts to what it sees, hears and bumps.
        for (int n = 1; n <= 8; n++)
        {
            Type level = n == 5 ? typeof(Level3_5Scene) : n == 7 ? typeof(Level3_7Scene) : n == 8 ? typeof(Level3_8Scene) : typeof(Chapter3Base);
            MissionRow row = Row(level, "FooNinja", 2.4f, Chapter3, 4);
            row.Loop = n >= 2;
            row.Conditional = n >= 3;
            row.ConditionalCategories.AddRange(new[] { CSConditionalCategoryType.ConditionalScriptable, CSConditionalCategoryType.ConditionalBumpDirection });
            row.Events.AddRange(Chapter3Events);
            row.Events.Remove(CSEventType.Tap);
            row.Events.Insert(0, CSEventType.Tap);
            row.Characters.Add(new Placed("Foos/FooGlitch", "Glitch", 5f));
            if (n == 7)
            {
                // The storm: lightning strikes beyond the Glitch.
                row.Props.Add(new Placed("Prefabs/LightningSpawner", "LightningSpawner", 8f));
            }
            if (n >= 7)
            {
                row.Commands.Add(CSCommandType.Unlock);
                row.Characters.Add(new Placed("Props/TreasureChest", "TreasureChest", -1.5f));
            }
            if (n == 8)
            {
                // The finale: the Bump event, a shout to hear, and the Astronaut and the Chef join with their own tiles.
                row.Events.Add(CSEventType.BumpObject);
                row.Commands.AddRange(new[] { CSCommandType.Shout, CSCommandType.Move, CSCommandType.Push, CSCommandType.Bomb, CSCommandType.Spawn, CSCommandType.Damage,
                    CSCommandType.Heal, CSCommandType.Death, CSCommandType.WinGame, CSCommandType.Collect });
                row.Characters.Add(new Placed("Foos/FooAstronaut", "Astronaut", -4f));
                row.Characters.Add(new Placed("Foos/FooChef", "Chef", -7f));
                row.Characters.Add(new Placed("Props/Stone", "Stone", -3f));
                row.Wire = scene => scene.transform.Find("Foo").tag = "Player";
            }
            Add("Level3." + n, row);
        }
    }

    static void Add(string scene, MissionRow row)
    {
        Missions.Table[scene] = row;
    }

    /// <summary>A row: its level class, its Foo at the origin, the star at x (half a unit up), and the first count tiles of the chapter's with more.</summary>
    static MissionRow Row(Type level, string foo, float star, CSCommandType[] commands, int count, params CSCommandType[] more)
    {
        MissionRow row = new MissionRow
        {
            Level = level,
            Characters = { new Placed("Foos/" + foo, "Foo", 0f) },
            Star = new Vector3(star, 0.5f, 0f),
        };
        row.Commands.AddRange(commands.Take(count).Concat(more));
        return row;
    }

    /// <summary>Level 1.6's intro: the Glitch and a barrel play out a PlayMaker cutscene, then leave the Police Foo alone.</summary>
    static void WireLevel6(CSSceneController scene)
    {
        Level6Scene six = (Level6Scene)scene;
        six.policeFoo = scene.transform.Find("Foo").GetComponent<CSFooController>();
        six.glitch = scene.transform.Find("Glitch").GetComponent<CSFooController>();
        six.props = new[] { GameObject.Find("IntroBarrel") };
        six.star = GameObject.Find("Star");
        six.fsm = scene.gameObject.AddComponent<PlayMakerFSM>();
        six.fsm.runTime = 3f;
    }
}
