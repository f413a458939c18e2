// The pickups and props that missions place (Props/*): triggers that a Foo walks into.
using UnityEngine;

public static partial class Scenes
{
    [Prefab("Props/Star")]
    static GameObject Star()
    {
        GameObject go = Pickup("Star");
        go.AddComponent<CSStar>().AltPrefabs = new GameObject[0];
        return go;
    }

    [Prefab("Props/Breadcrumb")]
    static GameObject Breadcrumb()
    {
        GameObject go = Pickup("Breadcrumb");
        go.AddComponent<CSBreadcrumb>();
        return go;
    }

    /// <summary>A half-unit trigger box with its spinning model as the first child.</summary>
    static GameObject Pickup(string name)
    {
        GameObject go = Build.Go(name);
        go.layer = LayerMask.NameToLayer("Prop");
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = new Vector3(0.5f, 0.5f, 0.5f);
        box.isTrigger = true;
        Build.Go("Model", go);
        return go;
    }
}
