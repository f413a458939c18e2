// Chapter 4, in space (J49): the mission rows Level4.0 ... Level4.8 and the space pieces they place:
// the ship the astronaut leaves, the portal it enters the level by, level portals, space crates,
// the asteroid belt, aliens, comets and the opening fly-over (MissionOpeningCutscene).
// Every level: the astronaut comes out of the portal at (0, 2) and drifts in zero gravity; the
// preset levels (Level4_2Scene ... Level4_8Scene) give it a read-only Tap loop of Move right.
using System;
using UnityEngine;

public static partial class Scenes
{
    [Scene("Level4.0", "Level4.01", "Level4.1", "Level4.2", "Level4.2.1", "Level4.3", "Level4.4", "Level4.5", "Level4.6", "Level4.7", "Level4.8")]
    static void MissionsSpace()
    {
        if (!Missions.Table.ContainsKey("Level4.0"))
        {
            AddSpaceRows();
        }
        Mission();
    }

    static void AddSpaceRows()
    {
        // Move tiles: three to the star, then turn the last one up, then a loop of them.
        Missions.Table["Level4.0"] = SpaceRow(typeof(Level4_0Scene), 3f, 2f);
        Missions.Table["Level4.01"] = SpaceRow(typeof(Level4_01Scene), 2f, 3f);
        MissionRow loop = SpaceRow(typeof(Level4_1Scene), 4f, 2f);
        loop.Loop = true;
        Missions.Table["Level4.1"] = loop;
        // The preset loop drifts the astronaut right for ever; the Bump row steers it.
        Missions.Table["Level4.2"] = Preset(typeof(Level4_2Scene), 6f, 2f);
        MissionRow free = Preset(typeof(Chapter4Base), 2f, 4f);
        free.Commands.Add(CSCommandType.Push);
        free.Loop = true;
        Missions.Table["Level4.2.1"] = free;
        // A crate in the way: bump, move up over it.
        Missions.Table["Level4.3"] = Preset(typeof(Level4_3Scene), 6f, 3f, Crate(3f, 2f));
        // Over the crate is an alien's beam; under it is the star.
        Missions.Table["Level4.4"] = Preset(typeof(Level4_4Scene), 6f, 1f, Crate(3f, 2f), new Placed("Props/Alien", "Alien", 6f, 7f));
        MissionRow belt = Preset(typeof(Level4_5Scene), 6f, 0f, new Placed("Props/AsteroidBelt", "AsteroidBelt", 3f, 1.5f));
        belt.Props.Add(new Placed("Prefabs/SpaceGlitch", "SpaceGlitch", 0f));
        Missions.Table["Level4.5"] = belt;
        // A level portal lifts the astronaut to the star's height.
        Missions.Table["Level4.6"] = Preset(typeof(Level4_6Scene), 6f, 6f, new Placed("Prefabs/SpacePortal", "Portal1", 3f, 2.5f), new Placed("Prefabs/SpacePortal", "Portal2", 3f, 6f));
        // Behind the crate: over it the star, under it a portal that leads back to the ship.
        Missions.Table["Level4.7"] = Preset(typeof(Level4_7Scene), 5f, 3f, Crate(2f, 2f), new Placed("Prefabs/SpacePortal", "Portal1", 3.5f, 1.3f), new Placed("Prefabs/SpacePortal", "Portal2", -3f, 7f));
        // Under the crate, a portal to the star's height.
        Missions.Table["Level4.8"] = Preset(typeof(Level4_8Scene), 8f, 6f, Crate(2f, 2f), new Placed("Prefabs/SpacePortal", "Portal1", 4f, 1.5f), new Placed("Prefabs/SpacePortal", "Portal2", 5f, 6f));
    }

    static Placed Crate(float x, float y)
    {
        return new Placed("Props/SpaceCrate", "SpaceCrate", x, y);
    }

    /// <summary>A space mission: the astronaut, the star where it stands at (x, y), no ground, the space pieces.</summary>
    static MissionRow SpaceRow(Type level, float x, float y)
    {
        MissionRow row = new MissionRow
        {
            Level = level,
            Characters = { new Placed("Foos/FooAstronaut", "FooAstronaut", 0f, 2f) },
            Props =
            {
                new Placed("Prefabs/SpaceShip", "SpaceShip", -6f, 4f),
                new Placed("Prefabs/SpacePortal", "AstronautPortal", 0f, 2f),
                new Placed("Prefabs/CometSpawner", "CometSpawner", 0f, 0f),
            },
            Star = new Vector3(x, y + 0.5f, 0f),
            GroundFrom = 1000f,
            GroundTo = 1001f,
            Commands = { CSCommandType.Move },
            Wire = WireSpace,
        };
        return row;
    }

    /// <summary>A level with the read-only preset (Tap and Bump rows, Move and Bomb); scriptable pieces go under the scene.</summary>
    static MissionRow Preset(Type level, float x, float y, params Placed[] pieces)
    {
        MissionRow row = SpaceRow(level, x, y);
        row.Events.Add(CSEventType.BumpObject);
        row.Commands.Add(CSCommandType.Bomb);
        foreach (Placed p in pieces)
        {
            (p.Prefab.StartsWith("Props/") ? row.Characters : row.Props).Add(p);
        }
        return row;
    }

    /// <summary>
    /// Chapter4Base's inspector (AstronautFoo, SpaceShip, AstronautPortal, LevelPortals: Portal1
    /// leads to Portal2, which in Level4.7 sends the astronaut back to the ship), the fly-over from
    /// the star to the astronaut's portal, and the Foo-specific library tiles under the names the
    /// chapter-4 tutorials look for ("Tile_Move(Clone)").
    /// </summary>
    static void WireSpace(CSSceneController scene)
    {
        Chapter4Base space = (Chapter4Base)scene;
        space.AstronautFoo = scene.transform.Find("FooAstronaut").gameObject;
        space.SpaceShip = GameObject.Find("SpaceShip").GetComponent<CSSpaceShip>();
        space.AstronautPortal = GameObject.Find("AstronautPortal").GetComponent<CSSpacePortal>();
        GameObject p1 = GameObject.Find("Portal1"), p2 = GameObject.Find("Portal2");
        space.LevelPortals = p1 == null ? new CSSpacePortal[0] : new[] { p1.GetComponent<CSSpacePortal>(), p2.GetComponent<CSSpacePortal>() };
        if (p1 != null)
        {
            space.LevelPortals[0].DestinationPortal = space.LevelPortals[1];
            if (p2.transform.position.x < 0f)
            {
                space.LevelPortals[1].DestinationShip = space.SpaceShip;
            }
        }
        MissionOpeningCutscene cutscene = Build.Go("Cutscene").AddComponent<MissionOpeningCutscene>();
        cutscene.StartObject = GameObject.Find("Star");
        cutscene.EndObject = space.AstronautPortal.gameObject;
        foreach (Transform tile in GameObject.Find("UI Root").transform.Find("CodeLibrary/FooSpecificGrid"))
        {
            tile.name += "(Clone)";
        }
    }

    /// <summary>The ship: the hull (with its window "pSphere8"), the port the astronaut starts at and its portal.</summary>
    [Prefab("Prefabs/SpaceShip")]
    static GameObject SpaceShip()
    {
        GameObject go = Build.Go("SpaceShip");
        BoxCollider hull = go.AddComponent<BoxCollider>();
        hull.size = new Vector3(3f, 1.5f, 1f);
        hull.isTrigger = true;
        Build.Go("pSphere8", Build.Go("FooSpaceShuttle_002", go));
        Build.Go("Port", go).transform.localPosition = new Vector3(0.5f, 0f, 0f);
        GameObject portal = SpacePortal();
        portal.transform.SetParent(go.transform, false);
        portal.transform.localPosition = new Vector3(1.5f, 0f, 0f);
        go.AddComponent<CSSpaceShip>();
        return go;
    }

    /// <summary>A portal: a trigger that takes in what touches it, with its particles.</summary>
    [Prefab("Prefabs/SpacePortal")]
    static GameObject SpacePortal()
    {
        GameObject go = Build.Go("SpacePortal");
        go.AddComponent<SphereCollider>().isTrigger = true;
        go.AddComponent<CSSpacePortal>();
        Build.Go("Particles", go).AddComponent<ParticleSystem>();
        return go;
    }

    /// <summary>A prop scriptable that stays put (kinematic) and bumps, on the PropCollide layer.</summary>
    static GameObject SpaceProp(string name, CSPropType type, Vector3 center, Vector3 size, bool trigger)
    {
        GameObject go = Build.Go(name);
        go.layer = LayerMask.NameToLayer("PropCollide");
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
        box.isTrigger = trigger;
        go.AddComponent<Rigidbody>().isKinematic = true;
        CSPropModel model = go.AddComponent<CSPropModel>();
        model.propType = type;
        go.AddComponent<CSPropView>().model = model;
        go.AddComponent<CSPropController>().model = model;
        return go;
    }

    /// <summary>A crate a unit wide standing on its origin, its model the first child, bobbing.</summary>
    [Prefab("Props/SpaceCrate")]
    static GameObject SpaceCrate()
    {
        GameObject go = SpaceProp("SpaceCrate", CSPropType.SpaceCrate, new Vector3(0f, 0.5f, 0f), Vector3.one, false);
        Build.Go("Model", go);
        go.AddComponent<CSSpaceCrate>();
        return go;
    }

    /// <summary>A wall of rocks, four units high, each rock a renderer that spins.</summary>
    [Prefab("Props/AsteroidBelt")]
    static GameObject AsteroidBelt()
    {
        GameObject go = SpaceProp("AsteroidBelt", CSPropType.AsteroidBelt, new Vector3(0f, 2f, 0f), new Vector3(1f, 4f, 1f), false);
        for (int i = 0; i < 3; i++)
        {
            Build.Go("Rock" + i, go).AddComponent<MeshRenderer>();
        }
        go.AddComponent<CSAsteroidBelt>();
        return go;
    }

    /// <summary>An alien ship: its tractor beam, a trigger reaching 3.8 units below it, catches a Foo; it reels in junk.</summary>
    [Prefab("Props/Alien")]
    static GameObject Alien()
    {
        GameObject go = SpaceProp("Alien", CSPropType.Alien, new Vector3(0f, -1.9f, 0f), new Vector3(1f, 3.8f, 1f), true);
        Build.Go("FooPetAlien", Build.Go("AlienSpaceship_001", go)).AddComponent<Animator>();
        go.AddComponent<CSAlienShip>().SpaceJunkPrefab = Resources.Load<GameObject>("Prefabs/SpaceJunk");
        return go;
    }

    [Prefab("Prefabs/SpaceJunk")]
    static GameObject SpaceJunk()
    {
        return Build.Go("SpaceJunk");
    }

    /// <summary>The event tile that pops up where the astronaut bumps into something.</summary>
    [Prefab("GUI/EventTilePopup")]
    static GameObject EventTilePopup()
    {
        GameObject go = UIGo("EventTilePopup", null);
        Sprite(go, "EventTile", 80, 80);
        Sprite(UIGo("Icon", go), null, 60, 60);
        return go;
    }

    /// <summary>Comets across the sky where the player taps empty space.</summary>
    [Prefab("Prefabs/CometSpawner")]
    static GameObject CometSpawner()
    {
        GameObject go = Build.Go("CometSpawner");
        go.AddComponent<CSCometSpawner>();
        return go;
    }

    /// <summary>A glitch swimming across the back of the scene, on a floating model.</summary>
    [Prefab("Prefabs/SpaceGlitch")]
    static GameObject SpaceGlitch()
    {
        GameObject go = Build.Go("SpaceGlitch");
        GameObject model = Build.Go("Model", go);
        model.AddComponent<Animator>();
        model.AddComponent<CSSpaceFloat>();
        go.AddComponent<CSSpaceGlitch>();
        return go;
    }
}
