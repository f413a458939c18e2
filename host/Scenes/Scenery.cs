// The interactive scenery (J50) that missions and sandboxes place: the balloon and barrel spawners
// (tapped through NGUI's OnClick), lightning on a timer, a kite and a conveyor belt. The balloons,
// barrels and tires they drop are the props of PropsEarly.cs; comets are in MissionsSpace.cs.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>A tap here lets a balloon rise and inflate (one every 1.5 s of program time).</summary>
    [Prefab("Prefabs/BalloonSpawner")]
    static GameObject BalloonSpawner()
    {
        GameObject go = Tappable("BalloonSpawner");
        go.AddComponent<CSBalloonSpawner>().BalloonPrefab = Resources.Load<GameObject>("Props/Balloon");
        return go;
    }

    /// <summary>A truck that drops barrels; a tap sounds its horn and it drops the other barrels from then on.</summary>
    [Prefab("Prefabs/BarrelSpawner")]
    static GameObject BarrelSpawner()
    {
        GameObject go = Tappable("BarrelSpawner");
        CSBarrelSpawner spawner = go.AddComponent<CSBarrelSpawner>();
        spawner.BarrelPrefab = Resources.Load<GameObject>("Props/Barrel");
        spawner.AltBarrelPrefab = Resources.Load<GameObject>("Prefabs/AltBarrel");
        return go;
    }

    /// <summary>The truck's other barrel: a barrel prop with its own art, so only its name differs here.</summary>
    [Prefab("Prefabs/AltBarrel")]
    static GameObject AltBarrel()
    {
        GameObject go = PropBarrel();
        go.name = "AltBarrel";
        return go;
    }

    /// <summary>Lightning at its x every two seconds, knocking back a Foo that stands there.</summary>
    [Prefab("Prefabs/LightningSpawner")]
    static GameObject LightningSpawner()
    {
        GameObject go = Build.Go("LightningSpawner");
        go.AddComponent<CSLightningSpawner>();
        return go;
    }

    /// <summary>A kite whose model bobs and sways on its string.</summary>
    [Prefab("Prefabs/Kite")]
    static GameObject Kite()
    {
        GameObject go = Build.Go("Kite");
        Build.Go("Model", go).AddComponent<CSKiteFloat>();
        return go;
    }

    /// <summary>A two-unit belt, its top at its origin, that carries what stands on it to the left.</summary>
    [Prefab("Prefabs/Conveyor")]
    static GameObject Conveyor()
    {
        GameObject go = Build.Go("Conveyor");
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.center = new Vector3(0f, -0.25f, 0f);
        box.size = new Vector3(2f, 0.5f, 2f);
        go.AddComponent<MeshRenderer>();
        go.AddComponent<CSConveyor>();
        return go;
    }

    /// <summary>Scenery that the player taps: a one-unit trigger box standing on its origin, which bodies pass through.</summary>
    static GameObject Tappable(string name)
    {
        GameObject go = Build.Go(name);
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.center = new Vector3(0f, 0.5f, 0f);
        box.isTrigger = true;
        return go;
    }
}
