// Stand-in for the Cartoon FX spawn system: each request instantiates the prefab (no pooling).
using UnityEngine;

public class CFX_SpawnSystem : MonoBehaviour
{
    public static GameObject GetNextObject(GameObject sourceObj, bool activateObject = true)
    {
        if (sourceObj == null)
        {
            Debug.LogError("CFX_SpawnSystem: no prefab given");
            return new GameObject("CFX (missing prefab)");
        }
        GameObject go = (GameObject)Object.Instantiate(sourceObj);
        go.SetActive(activateObject);
        return go;
    }
}
