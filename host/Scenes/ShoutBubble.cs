// The speech bubble a Foo shows when it shouts (CSScriptableView.ShoutPrefab), under "UI Root".
using UnityEngine;

public static partial class Scenes
{
    /// <summary>The bubble's sprite, anchored over the shouter, and its first child showing what is shouted.</summary>
    [Prefab("Prefabs/ShoutBubble")]
    static GameObject ShoutBubble()
    {
        GameObject go = UIGo("ShoutBubble", null);
        Sprite(go, "ShoutBubble", 120, 100);
        Sprite(UIGo("Message", go), null, 80, 80);
        return go;
    }
}
