using UnityEngine;
using System.Collections.Generic;

public class CSItemtoPrefabUtility
{
    /// <summary>
    /// Caches the loaded asset per item id, not a scene instance, despite the name.
    /// </summary>
    public static Dictionary<string, GameObject> InstantiatedPrefabs = new Dictionary<string, GameObject>();

    public static Dictionary<string, string> ItemsToPrefabs = new Dictionary<string, string>()
    {
        {ItemIdStatics.FOO_DOCTOR, "Foos/FooDoctor"},
        {ItemIdStatics.FOO_NINJA, "Foos/FooNinja"},
        {ItemIdStatics.WOOD_CRATE, "FSProps/FSWoodCrate"},
        {ItemIdStatics.FS_BROWN_BRICK, "FSProps/FSBrownBrick"},
        {ItemIdStatics.METAL_CRATE, "FSProps/FSMetalCrate"}
    };

    /// <summary>
    /// Returns null for unmapped ids; a failed load is cached as null too.
    /// </summary>
    public static GameObject GetPrefab(string itemId)
    {
        string prefabStr;
        if (ItemsToPrefabs.TryGetValue(itemId, out prefabStr))
        {
            GameObject go;
            if(InstantiatedPrefabs.TryGetValue(itemId, out go))
            {
                Debug.Log("already instantiated.");
            }
            else 
            {   
                go = Resources.Load<GameObject>(prefabStr);
                InstantiatedPrefabs.Add(itemId, go);
            }
            return go;
        }
        return null;
    }
}
