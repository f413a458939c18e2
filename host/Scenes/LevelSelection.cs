// The level map: a page per chapter with its mission buttons, sandbox button, character and
// unlock cheat; the page buttons and dots, the star and coin counters, options and music.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>Per chapter: the character on its page, and its sandbox (null: none) with the stars that unlock it.</summary>
    static readonly CSFooType[] MapFoos = { CSFooType.Police, CSFooType.Construction, CSFooType.Ninja, CSFooType.Astronaut, CSFooType.Chef };
    /// <summary>
    /// Chapter reads these arrays and MapFoos at chapter number minus one, so the chapter count
    /// must not exceed their five entries; a null entry makes that chapter's page skip the sandbox
    /// button.
    /// </summary>
    static readonly string[] MapSandboxes = { "MainStreet", "ConstructionSite", "NinjaCastle", "CentralPark", null };
    /// <summary>
    /// The zero belongs to the chapter with no sandbox and is never read, because Chapter only
    /// reads this value after a non-null sandbox name.
    /// </summary>
    static readonly int[] MapSandboxStars = { 5, 10, 15, 20, 0 };

    [Scene("LevelSelection")]
    static void LevelSelection()
    {
        Build.GameState();
        GameObject ui = Build.UIRoot();
        Facade<CSFacade>("Facade");

        GameObject view = Build.Go("ScrollView", ui);
        view.AddComponent<UIPanel>();
        UIScrollView scrollView = view.AddComponent<UIScrollView>();
        GameObject gridGo = Build.Go("Grid", view);
        UIGrid grid = gridGo.AddComponent<UIGrid>();
        UICenterOnChild center = gridGo.AddComponent<UICenterOnChild>();
        CSLevelScrollView pages = gridGo.AddComponent<CSLevelScrollView>();
        // Chapter numbers are one-based: for c = 0 this builds "Chapter1" from Chapters[0], with
        // the Police Foo and the "MainStreet" sandbox that needs 5 stars.
        for (int c = 0; c < CSMissionController.Chapters.Count; c++)
        {
            Chapter(gridGo, c + 1);
        }
        // The page buttons sit under the UI root, not in the grid, so the grid does not lay them
        // out as pages.
        pages.PrevPageButton = Build.Button(ui, "PrevPageButton", pages, "PrevPage", "<");
        pages.NextPageButton = Build.Button(ui, "NextPageButton", pages, "NextPage", ">");
        HOCPage(ui, pages);

        // The dots are given the same grid, centring component and scroll view that the pages use.
        CSScrollIndicator dots = Build.Go("ScrollIndicator", ui).AddComponent<CSScrollIndicator>();
        // This path is the one ScrollIndicatorButton below is registered under.
        dots.ButtonPrefab = Resources.Load<GameObject>("Prefabs/ScrollIndicatorButton");
        dots.grid = grid;
        dots.centerOnChild = center;
        dots.scrollView = scrollView;

        GameObject stars = Build.Go("StarCounter", ui);
        Build.Label(stars, "Label");
        stars.AddComponent<CSStarCollectionListener>();
        GameObject coins = Build.Go("CoinCounter", ui);
        Build.Label(coins, "Label");
        coins.AddComponent<CSCoinCollectionListener>();
        UIButton music = Build.Button(ui, "MusicButton");
        // The music toggle's callback lives on a component added to the button's own object.
        music.onClick.Add(new EventDelegate(music.gameObject.AddComponent<CSToggleMusic>(), "ButtonCallback"));
        Options(ui);

        // The developer's way home: a long press on the map's corner loads the title directly.
        GameObject home = Build.Go("HomeShortcut", ui);
        // The collider is what lets the shortcut receive the touch that CSLongPress times.
        home.AddComponent<BoxCollider>();
        home.AddComponent<CSLongPress>().LevelName = CSGameStateController.GameTitle;
    }

    /// <summary>
    /// A chapter page: the download notice, a button per mission of the chapter (its Level is the
    /// mission id's number), the sandbox button, the character and the unlock cheat in its corner.
    /// </summary>
    static void Chapter(GameObject grid, int number)
    {
        GameObject go = Build.Go("Chapter" + number, grid);
        CSChapter chapter = go.AddComponent<CSChapter>();
        chapter.Chapter = number;
        GameObject download = Build.Go("DownloadPopup", go);
        Build.Label(download, "ProgressLabel");
        download.SetActive(false);

        foreach (CSMissionId id in CSMissionController.Chapters[number - 1])
        {
            // Only the first five characters are dropped: "Level1.3" gives "1.3", which names the
            // object "Mission1.3" and is the button's label text.
            string name = CSMissionController.GetSceneName(id).Substring("Level".Length);
            GameObject buttonGo = Build.Go("Mission" + name, go);
            buttonGo.AddComponent<BoxCollider>();
            buttonGo.AddComponent<UISprite>();
            CSLevelButton level = buttonGo.AddComponent<CSLevelButton>();
            // Level holds the mission id's integer value.
            level.Level = (int)id;
            buttonGo.AddComponent<UIButton>().onClick.Add(new EventDelegate(level, "LevelPressed"));
            Build.Sprite(buttonGo, "Star");
            Build.Label(buttonGo, "Label", name);
        }

        string sandbox = MapSandboxes[number - 1];
        if (sandbox != null)
        {
            GameObject sandboxGo = Build.Go("SandboxButton", go);
            sandboxGo.AddComponent<BoxCollider>();
            sandboxGo.AddComponent<UISprite>();
            CSSandboxBtn button = sandboxGo.AddComponent<CSSandboxBtn>();
            button.SandboxLevelName = sandbox;
            button.StarsRequiredToUnlockSandbox = MapSandboxStars[number - 1];
            sandboxGo.AddComponent<UIButton>().onClick.Add(new EventDelegate(button, "ButtonCallback"));
            // The star sprite is built on a "Lock" child, and the star-count label then goes under
            // that sprite's object.
            GameObject star = Build.Sprite(Build.Go("Lock", sandboxGo), "Star", "Star").gameObject;
            Build.Label(star, "StarLabel");
            // The alternative art starts hidden.
            Build.Go("AltArt", sandboxGo).SetActive(false);
        }

        // The page's character comes from the same chapter index that picked the sandbox.
        CSFooType fooType = MapFoos[number - 1];
        GameObject foo = Build.Go("Foo" + fooType, go);
        foo.AddComponent<BoxCollider>();
        foo.AddComponent<CSFooModel>().fooType = fooType;
        foo.AddComponent<CSLevelSelectFoo>();
        Build.Add<Animator>(foo, "Model");

        GameObject cheat = Build.Go("UnlockCheatButton", go);
        cheat.AddComponent<BoxCollider>();
        // The cheat gets both the chapter number and the page's CSChapter component.
        MissionUnlockCheatButton unlock = cheat.AddComponent<MissionUnlockCheatButton>();
        unlock.chapterId = number;
        unlock.chapter = chapter;
    }

    [Prefab("Prefabs/ScrollIndicatorButton")]
    static GameObject ScrollIndicatorButton()
    {
        // With no parent this makes a standalone object that serves as the prefab of the scroll
        // indicator's buttons.
        return Build.Button(null, "ScrollIndicatorButton").gameObject;
    }
}
