/*
 * Maps item ids to Resources paths and loads each prefab asset on first request. It caches the
 * asset by item id, so later lookups skip Resources.Load.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSItemtoPrefabUtility
{
    /// <summary>
    /// Caches the loaded asset per item id, not a scene instance.
    /// </summary>
    public static Dictionary<string, GameObject> LoadedPrefabs = new Dictionary<string, GameObject>();

    public static Dictionary<string, string> ItemsToPrefabs = new Dictionary<string, string>()
    {
        {ItemIdStatics.FOO_DOCTOR, "Foos/FooDoctor"},
        {ItemIdStatics.FOO_NINJA, "Foos/FooNinja"},
        {ItemIdStatics.WOOD_CRATE, "FSProps/FSWoodCrate"},
        {ItemIdStatics.FS_BROWN_BRICK, "FSProps/FSBrownBrick"},
        {ItemIdStatics.METAL_CRATE, "FSProps/FSMetalCrate"}
    };

    public static GameObject GetPrefab(string itemId)
    {
        string prefabPath;
        // Ids missing from ItemsToPrefabs return null without touching the cache.
        if (ItemsToPrefabs.TryGetValue(itemId, out prefabPath))
        {
            GameObject prefab;
            if(LoadedPrefabs.TryGetValue(itemId, out prefab))
            {
                Debug.Log("already instantiated.");
            }
            else 
            {   
                // Resources.Load returns null when no asset exists at the path, and that null is
                // cached too, so later calls return null without retrying.
                prefab = Resources.Load<GameObject>(prefabPath);
                LoadedPrefabs.Add(itemId, prefab);
            }
            return prefab;
        }
        return null;
    }
}
