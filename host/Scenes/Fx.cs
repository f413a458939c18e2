// The FX library (CSFxLibrary on "FXSpawner"): the effect prefabs that CFX_SpawnSystem spawns; its
// clip names point into Resources (Sfx/*), which are blank placeholders here.
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
    [Prefab("Prefabs/FXSpawner")]
    static GameObject FXSpawner()
    {
        CSFxLibrary fx = Build.Go("FXSpawner").AddComponent<CSFxLibrary>();
        // Every GameObject field (ArrestFxPrefab, DeleteFxPrefab, PickupStarFxPrefab...) holds an
        // effect prefab of its own name, made with the library as prefabs are.
        foreach (FieldInfo f in typeof(CSFxLibrary).GetFields())
        {
            if (f.FieldType == typeof(GameObject))
            {
                f.SetValue(fx, Effect(f.Name));
            }
        }
        return fx.gameObject;
    }

    /// <summary>A particle effect.</summary>
    static GameObject Effect(string name)
    {
        GameObject go = Build.Go(name);
        go.AddComponent<ParticleSystem>();
        return go;
    }
}
