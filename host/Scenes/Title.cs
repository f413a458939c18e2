// The first scenes: the title with its main menu, options and persistent controllers, and the survey.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Builds the title scene in dependency order: services first, then the shared controllers,
    /// then the title, main menu, profile panel and options under one UI root.
    /// </summary>
    [Scene("GameTitle")]
    static void GameTitle()
    {
        // Parse first, so every later Awake finds the game's ParseObject subclasses registered,
        // then the reachability singleton that the controllers' Awakes ask.
        Build.Go("ParseSetup").AddComponent<ParseSetup>();
        Build.Go("InternetReachabilityVerifier").AddComponent<InternetReachabilityVerifier>();
        // The state controller is kept because the Unlock and Cheats buttons target it, not the
        // menu.
        CSGameStateController state = Build.GameState();
        // Every panel built below is parented under this root.
        GameObject ui = Build.UIRoot();
        Facade<CSFacade>("Facade");

        LoginPopups(Build.Go("LoginController").AddComponent<LoginController>());
        Build.Go("ItemController").AddComponent<ItemController>();
        Build.Go("ShopController").AddComponent<ShopController>();
        Build.Go("InventoryItemController").AddComponent<InventoryItemController>();
        // The resolution switch gets one reference atlas and one reference font, each with one HD
        // and one SD name.
        ResolutionSwitchController resolution = Build.Go("ResolutionSwitchController").AddComponent<ResolutionSwitchController>();
        // Resources.Load gives null when nothing is at the path, so renaming the atlas or font
        // asset leaves the reference empty.
        resolution.ReferenceAtlases = new[] { Resources.Load<UIAtlas>("Atlas/UIAtlas") };
        resolution.HDAtlasNames = new[] { "UIAtlasHD" };
        resolution.SDAtlasNames = new[] { "UIAtlasSD" };
        resolution.ReferenceFont = Resources.Load<UIFont>("Atlas/Font");
        resolution.HDFontName = "FontHD";
        resolution.SDFontName = "FontSD";

        GameObject titleGo = Build.Go("Title", ui);
        titleGo.AddComponent<AudioSource>();
        CSGameTitle title = titleGo.AddComponent<CSGameTitle>();
        Build.Add<UITexture>(titleGo, "Background");
        // Callbacks are named by strings, so renaming a method on CSGameTitle is not caught by the
        // compiler here.
        UIButton login = Build.Button(titleGo, "LoginButton", title, "OpenLoginPopup", "Login");
        UIButton register = Build.Button(titleGo, "RegisterButton", title, "OpenRegisterPopup", "Register");
        UIButton play = Build.Button(titleGo, "PlayButton", title, "PlayButtonCallback", "Play");
        // This button targets the title GameObject itself rather than the CSGameTitle component,
        // through a message.
        Build.MessageButton(titleGo, "ProfilesButton", titleGo, "ParsePlayFlow", "Profiles");
        title.PlayButton = play.gameObject;
        // The download label gets all three buttons, while the title keeps only the Play button's
        // GameObject.
        CSGameTitleDownloadLabel download = Build.Label(titleGo, "DownloadLabel").gameObject.AddComponent<CSGameTitleDownloadLabel>();
        download.LoginButton = login;
        download.RegisterButton = register;
        download.PlayButton = play;

        GameObject menuGo = Build.Go("MainMenu", ui);
        CSMainMenu menu = menuGo.AddComponent<CSMainMenu>();
        Build.Button(menuGo, "MissionButton", menu, "MissionButtonCallback", "Missions");
        Build.Button(menuGo, "StudioButton", menu, "StudioButtonCallback", "Studio");
        Build.Button(menuGo, "ShopButton", menu, "StoreButtonCallback", "Store");
        // The button sits in the main menu but calls the state controller.
        Build.Button(menuGo, "UnlockButton", state, "LoadUnlockMenu", "Unlock");
        // The cheats button hangs off the UI root, not the main menu.
        Build.Button(ui, "DevCheatsBtn", state, "ShowCheats", "Cheats");
        DevCheatPanel(ui);

        GameObject profileGo = Build.Go("ChildProfilePanel", ui);
        CSChildProfilePanel profile = profileGo.AddComponent<CSChildProfilePanel>();
        Build.Sprite(profileGo, "Icon");
        Build.Label(profileGo, "DisplayName");
        Build.Button(profileGo, "SwitchProfileButton", profile, "SwitchProfileCallback", "Switch");
        Build.Button(profileGo, "RegisterGuestButton", profile, "RegisterGuestCallback", "Register");

        Options(ui);
        // The old cheats' spot: a long press explains where chapter unlocks went.
        Build.Go("CheatsMigratedNotice", ui).AddComponent<BoxCollider>().gameObject.AddComponent<CheatsMigratedNoticeButton>();
    }

    [Scene("GenderAgeMenu")]
    static void GenderAgeMenu()
    {
        Build.GameState();
        GameObject ui = Build.UIRoot();
        GameObject go = Build.Go("GenderAgePanel", ui);
        CSGenderAgePanel panel = go.AddComponent<CSGenderAgePanel>();
        panel.girlButton = Build.Button(go, "GirlButton", panel, "GirlCallback", "Girl").gameObject;
        panel.boyButton = Build.Button(go, "BoyButton", panel, "BoyCallback", "Boy").gameObject;
        panel.girlAgeParent = Build.Go("GirlAges", go);
        panel.boyAgeParent = Build.Go("BoyAges", go);
        // Both age groups get identical names and callbacks. For i = 2 that is "Age2", calling
        // Age2Callback with the label "Age 2", so a girl's and a boy's button of the same age call
        // the same method.
        foreach (GameObject ages in new[] { panel.girlAgeParent, panel.boyAgeParent })
        {
            // Five ages per group, numbered 0 to 4.
            for (int i = 0; i < 5; i++)
            {
                Build.Button(ages, "Age" + i, panel, "Age" + i + "Callback", "Age " + i);
            }
        }
        panel.submitButton = Build.Button(go, "SubmitButton", panel, "SubmitCallback", "Submit").gameObject;
        Build.Button(go, "SkipButton", panel, "SkipCallback", "Skip");
    }
}
