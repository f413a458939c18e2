/*
 * Checks the game's startup by running the host on a fresh data directory with scripted commands,
 * then reading with HostRun.After the text printed after a given command. Several tests run twice
 * on one data directory, so anything the first run stores (install flag, session count, survey
 * answers) is what the second run sees. Others set environment values such as the platform or
 * screen density before the run.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;

/// <summary>The start: first run, the router, the title, the survey, quitting, reachability.</summary>
public class TitleTests
{
    /// <summary>
    /// Play on a fresh directory leads through the Loading scene to the survey, GenderAgeMenu, as
    /// the tests below expect.
    /// </summary>
    const string Play = "click UI Root/Title/PlayButton";

    [Fact]
    public void FirstRunCountsTheInstallOnceAndTheSessions()
    {
        string data = HostRun.NewData();
        // Both runs share one data directory: the first logs AppInstall and session 1, and the
        // second must not log the install again and must count session 2.
        string first = HostRun.Run(data, "prefs");
        Assert.Contains("[analytics] AppInstall", first);
        Assert.Contains("SessionNumber = 1", HostRun.After(first, "prefs"));
        string second = HostRun.Run(data, "prefs");
        Assert.DoesNotContain("AppInstall", second);
        Assert.Contains("SessionNumber = 2", HostRun.After(second, "prefs"));
    }

    [Fact]
    public void TitleShowsItsButtonsOnceTheMapCanLoad()
    {
        string output = HostRun.Run(HostRun.NewData(), "show UI Root/Title");
        string title = HostRun.After(output, "show UI Root/Title");
        Assert.Contains("LoginButton [button]", title);
        Assert.Contains("RegisterButton [button]", title);
        Assert.Contains("PlayButton [button]", title);
        // The stand-in can always load the map, so the download label has removed itself.
        Assert.DoesNotContain("DownloadLabel", title);
    }

    [Fact]
    public void SceneChangesGoThroughTheLoadingScene()
    {
        // The 0.1 wait catches the scene mid-change, so it reads Loading; after 0.5 more the
        // survey scene is loaded.
        string output = HostRun.Run(HostRun.NewData(), Play, "wait 0.1", "scene", "wait 0.5", "scene");
        Assert.Equal("Loading", HostRun.After(output, "scene").Trim());
        Assert.Equal("GenderAgeMenu", HostRun.After(output, "scene", 2).Trim());
    }

    [Fact]
    public void SurveyAnswersAreKeptAndNotAskedAgain()
    {
        string data = HostRun.NewData();
        // Answers girl, age 2; the prefs dump must then hold gender = female and ageBracket = 2.
        string first = HostRun.Run(data, Play, "wait 1", "scene",
            "click UI Root/GenderAgePanel/GirlButton", "wait 1",
            "click UI Root/GenderAgePanel/GirlAges/Age2", "wait 1",
            "click UI Root/GenderAgePanel/SubmitButton", "wait 1", "prefs");
        Assert.Contains("GenderAgeMenu", HostRun.After(first, "scene"));
        Assert.Contains("[analytics] GenderAge", first);
        string prefs = HostRun.After(first, "prefs");
        Assert.Contains("gender = female", prefs);
        Assert.Contains("ageBracket = 2", prefs);
        // Same data directory, so the stored answers skip the survey and Play lands on
        // LevelSelection.
        string second = HostRun.Run(data, Play, "wait 1", "scene");
        Assert.Equal("LevelSelection", HostRun.After(second, "scene").Trim());
    }

    [Fact]
    public void SkippingTheSurveyGoesOnToTheFirstMissionsComic()
    {
        // Skipping stores skippedGenderAge = 1 and goes to the Comic scene, not LevelSelection.
        string output = HostRun.Run(HostRun.NewData(), Play, "wait 1",
            "click UI Root/GenderAgePanel/SkipButton", "wait 1", "scene", "prefs");
        Assert.Equal("Comic", HostRun.After(output, "scene").Trim());
        Assert.Contains("skippedGenderAge = 1", HostRun.After(output, "prefs"));
    }

    [Fact]
    public void QuitSavesTheInventoryAndClosesTheSession()
    {
        string data = HostRun.NewData();
        // Quitting logs AppPause and then AppClose, and the inventory key must be written to
        // playerprefs.json in the data directory.
        string output = HostRun.Run(data, "quit");
        Assert.Contains("[analytics] AppPause", output);
        Assert.Contains("[analytics] AppClose", output);
        Assert.Contains("BraneLinInventoryModelKeyv0.1", File.ReadAllText(Path.Combine(data, "playerprefs.json")));
    }

    [Fact]
    public void PauseAndResumeSendTheirEventsAndThePlayGoesOn()
    {
        // Pause and resume before Play must not disturb the fresh-start path, which still reaches
        // GenderAgeMenu.
        string output = HostRun.Run(HostRun.NewData(), "pause", "resume", Play, "wait 1", "scene");
        Assert.Contains("[analytics] AppPause", HostRun.After(output, "pause"));
        Assert.Contains("[analytics] AppResume", HostRun.After(output, "resume"));
        Assert.Equal("GenderAgeMenu", HostRun.After(output, "scene").Trim());
    }

    [Fact]
    public void OfflineShowsTheIndicatorAndDisablesTheOnlineButtons()
    {
        // The whole UI root is shown while offline so the indicator is visible; after online only
        // the main menu is checked for its buttons being back on.
        string output = HostRun.Run(HostRun.NewData(), "offline", "show UI Root", "online", "show UI Root/MainMenu");
        string offline = HostRun.After(output, "show UI Root");
        Assert.Contains("OfflineButton [button]", offline);
        Assert.Contains("StudioButton [button off]", offline);
        Assert.Contains("ShopButton [button off]", offline);
        string online = HostRun.After(output, "show UI Root/MainMenu");
        Assert.Contains("StudioButton [button]", online);
        Assert.Contains("ShopButton [button]", online);
    }

    [Fact]
    public void LowDensityScreenTakesTheStandardArt()
    {
        string output = HostRun.Run(HostRun.NewData(), "scene");
        Assert.Contains("ReplacementAtlas: UIAtlasSD", output);
        Assert.Contains("Setting font to SD", output);
    }

    [Fact]
    public void HighDensityScreenTakesTheHDArt()
    {
        // GAME_DPI 326 selects the HD atlas and font; the run above, with no value set, takes SD.
        string output = HostRun.Run(HostRun.NewData(), new Dictionary<string, string> { { "GAME_DPI", "326" } }, "scene");
        Assert.Contains("ReplacementAtlas: UIAtlasHD", output);
        Assert.Contains("Setting font to HD", output);
    }
}
