// The finger hint of the mission tutorials (CSDragTutorial).
using UnityEngine;

public static partial class Scenes
{
    /// <summary>The finger the tutorials add under "UI Root/TutorialPanel".</summary>
    [Prefab("TutorialFinger")]
    static GameObject TutorialFinger()
    {
        GameObject go = UIGo("TutorialFinger", null);
        Sprite(go, "TutorialFingerUp", 60, 60);
        go.AddComponent<CSDragTutorial>();
        return go;
    }
}
