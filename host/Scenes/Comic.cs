// The chapter-opening comic: MissionOpeningComic slides its texture and then loads the mission.
using UnityEngine;

public static partial class Scenes
{
    [Scene("Comic")]
    static void Comic()
    {
        Build.GameState();
        GameObject ui = Build.UIRoot();
        GameObject go = Build.Go("Comic", ui);
        MissionOpeningComic comic = go.AddComponent<MissionOpeningComic>();
        Build.Add<UITexture>(go, "Texture");
        Build.Button(go, "SkipButton", comic, "Skip", "Skip");
    }
}
