// The level map.
using UnityEngine;

public static partial class Scenes
{
    [Scene("LevelSelection")]
    static void LevelSelection()
    {
        Build.GameState();
        Build.UIRoot();
    }
}
