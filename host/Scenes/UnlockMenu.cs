// The unlock menu (CSGameStateController.LoadUnlockMenu, wired to the title's main menu): complete
// chapters 1 to 5 or unlock everything, each with its popup, and a way back to the title. No facade:
// GiveRewards refreshes a facade's code library and Foo panel, which only a mission has.
using UnityEngine;

public static partial class Scenes
{
    [Scene("UnlockMenu")]
    static void UnlockMenu()
    {
        CSGameStateController state = Build.GameState();
        GameObject ui = Build.UIRoot();
        GameObject go = Build.Go("UnlockMenu", ui);
        for (int n = 1; n <= 5; n++)
        {
            Build.Button(go, "CompleteChapter" + n + "Button", state, "CompleteChapter" + n, "Complete Chapter " + n);
        }
        Build.Button(go, "UnlockAllButton", state, "UnlockAll", "Unlock All");
        Build.Button(go, "BackButton", state, "LoadMainMenu", "Back");
    }
}
