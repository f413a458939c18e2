/*
 * Plays mission 1.1 the way a first-time player reaches it and checks the comic, the code editor,
 * the run and the saved score. ToComic and ToMission are shared command prefixes from the title
 * through the survey and comic, and Clear is the shortest program that clears the mission. Run
 * flattens any number of command arrays into one script for HostRun.Run, so a test can compose
 * prefixes, programs and checks. Each test reads positions, sprites, scene names and prefs from
 * the output, and some also read playerprefs.json in the data folder afterwards. Count here counts
 * non-overlapping regex matches, unlike the overlapping count in MapTests.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Mission 1.1 as a first-time player reaches it: the comic, the code editor, the run, the stars.</summary>
public class MissionTests
{
    /// <summary>
    /// The command slot of the Tap event row in the editor, which receives dropped tiles.
    /// </summary>
    const string Row = "UI Root/CodeEditor/Scroll View/Grid/EventLink(Tap)/CommandSlot";
    /// <summary>
    /// Child paths under a row select its first placed tile, so drags and clicks on Tile act on
    /// that one.
    /// </summary>
    const string Tile = Row + "/Grid/CommandParamTile(Clone)";
    /// <summary>
    /// Both paths contain "Scroll View", so each is quoted to stay one argument of the drag
    /// command.
    /// </summary>
    const string DropWalk = "drag \"UI Root/CodeLibrary/Scroll View/Grid/Tile_Walk\" \"" + Row + "\"";
    const string Foo = "click Scene/Foo";
    const string Card = "show UI Root/LevelCleared/PanelBG";

    // First run: Play, skip the survey, then the opening comic of mission 1.1.
    static readonly string[] ToComic = { "click UI Root/Title/PlayButton", "wait 1", "click UI Root/GenderAgePanel/SkipButton", "wait 1" };
    /// <summary>
    /// Skipping the comic after ToComic lands in Level1.1 with the editor ready.
    /// </summary>
    static readonly string[] ToMission = ToComic.Concat(new[] { "click UI Root/Comic/SkipButton", "wait 1" }).ToArray();
    // Select the Foo, drop the Walk tile on its Tap row, tap it and let it walk to the star.
    static readonly string[] Clear = { Foo, DropWalk, Foo, "wait 5" };

    static string Run(string data, params string[][] parts)
    {
        // Parts are joined in the order given, so a test reads as prefix, program, then checks.
        return HostRun.Run(data, parts.SelectMany(p => p).ToArray());
    }

    static int Count(string text, string what)
    {
        // Regex.Escape treats the text literally, so parentheses in names such as
        // "CommandParamTile(Clone)" are not groups.
        return Regex.Matches(text, Regex.Escape(what)).Count;
    }

    [Fact]
    public void TheComicLoadsTheMissionWhenItsTimeIsUpOrOnEscape()
    {
        // The comic is still up after twelve seconds and has loaded Level1.1 two seconds later.
        string output = Run(HostRun.NewData(), ToComic, new[] { "scene", "wait 12", "scene", "wait 2", "scene" });
        Assert.Equal("Comic", HostRun.After(output, "scene").Trim());
        Assert.Equal("Comic", HostRun.After(output, "scene", 2).Trim());
        Assert.Equal("Level1.1", HostRun.After(output, "scene", 3).Trim());
        // A second fresh run shows Escape skipping the comic at once.
        string escape = Run(HostRun.NewData(), ToComic, new[] { "key Escape", "wait 1", "scene" });
        Assert.Equal("Level1.1", HostRun.After(escape, "scene").Trim());
    }

    [Fact]
    public void TheWalkTileTakesTheFooToTheStarAndTheCardLeadsOn()
    {
        string data = HostRun.NewData();
        // Selecting the Foo shows its Tap row; a drop adds Walk; a second tap runs it; then the
        // scene, prefs, the card's Advance and the HUD exit are checked in turn.
        string output = Run(data, ToMission, new[] { "show UI Root/TutorialPanel", Foo, "show UI Root/CodeEditor", DropWalk,
            "show UI Root/CodeEditor", Foo, "wait 5", "show", "prefs",
            "click UI Root/LevelCleared/PanelBG/AdvanceButton", "wait 1", "scene", "click UI Root/HUD/ExitButton", "wait 1", "scene" });
        // The tutorial points a finger at the Foo before it is selected.
        Assert.Contains("TutorialFinger", HostRun.After(output, "show UI Root/TutorialPanel"));
        Assert.Contains("Icon sprite=button_event_tap_foo", HostRun.After(output, "show UI Root/CodeEditor"));
        string row = HostRun.After(output, "show UI Root/CodeEditor", 2);
        Assert.Contains("Icon sprite=button_command_walkStop", row);
        Assert.Contains("ParamIcon sprite=button_parameter_arrow01", row);
        string after = HostRun.After(output, "show");
        // One Walk step with the default right arrow moves the Foo from the origin to x = 1.
        Assert.Contains("Foo at (1.0, 0.0)", after);
        Assert.DoesNotContain("Breadcrumb", after);
        Assert.DoesNotContain("TutorialFinger", after);
        // A clean first run earns all three stars on the card.
        Assert.Equal(3, Count(after, "sprite=StarFull"));
        string prefs = HostRun.After(output, "prefs");
        // Clearing 1.1 saves its three stars and adds a zero-star entry for 1.2, which opens it.
        Assert.Contains("\"MissionsCompleted\":{\"Tutorial_1_1\":3,\"Tutorial_1_2\":0}", prefs);
        Assert.Contains("\"StarsCollected\":3", prefs);
        Assert.Contains("[analytics] MissionComplete", output);
        // Advance loads the next mission, and the HUD exit returns to the map.
        Assert.Equal("Level1.2", HostRun.After(output, "scene").Trim());
        Assert.Equal("LevelSelection", HostRun.After(output, "scene", 2).Trim());
        // The coins that flew to the card were kept: ten for each star.
        Assert.Contains("CoinsCollected\\\":30", System.IO.File.ReadAllText(System.IO.Path.Combine(data, "playerprefs.json")));
    }

    [Fact]
    public void ARowTakesSevenDroppedOrTappedTilesAndATileDraggedOffTheEditorIsDeleted()
    {
        // Four dropped and four tapped in the library (a tap appends to the centred row).
        string[] fill = Enumerable.Repeat(DropWalk, 4).Concat(Enumerable.Repeat("click UI Root/CodeLibrary/Scroll View/Grid/Tile_Walk", 4)).ToArray();
        // Eight tiles are offered but only seven fit; dragging a tile back onto its own row keeps
        // seven, and dragging it onto the HUD Play button, off the editor, deletes it.
        string output = Run(HostRun.NewData(), ToMission, new[] { Foo }, fill, new[] { "show " + Row,
            "drag \"" + Tile + "\" \"" + Row + "\"", "show " + Row,
            "drag \"" + Tile + "\" \"UI Root/HUD/PlayButton\"", "wait 0.5", "show " + Row });
        // The first listing, after the eight attempts, shows the row capped at seven.
        Assert.Equal(7, Count(HostRun.After(output, "show " + Row), "CommandParamTile"));
        Assert.Equal(7, Count(HostRun.After(output, "show " + Row, 2), "CommandParamTile"));
        // The half-second wait before the last listing lets the deletion finish, leaving six.
        Assert.Equal(6, Count(HostRun.After(output, "show " + Row, 3), "CommandParamTile"));
    }

    [Fact]
    public void ALibraryTileTappedThenDraggedIsAddedAndRuns()
    {
        // A tap and a drop each add a Walk tile, so the Foo takes two steps to x = 2.
        string output = Run(HostRun.NewData(), ToMission, new[] { Foo, "click UI Root/CodeLibrary/Scroll View/Grid/Tile_Walk", DropWalk,
            "show " + Row, Foo, "wait 5", "show Scene" });
        Assert.Equal(2, Count(HostRun.After(output, "show " + Row), "CommandParamTile"));
        Assert.Contains("Foo at (2.0, 0.0)", HostRun.After(output, "show Scene"));
    }

    [Fact]
    public void ADeletedTileIsGoneFromTheProgram()
    {
        // The one tile is dragged off and deleted, so tapping the Foo moves it nowhere.
        string output = Run(HostRun.NewData(), ToMission, new[] { Foo, DropWalk,
            "drag \"" + Tile + "\" \"UI Root/HUD/PlayButton\"", Foo, "wait 3", "show Scene" });
        Assert.Contains("Foo at (0.0, 0.0)", HostRun.After(output, "show Scene"));
    }

    [Fact]
    public void TheLeftArrowSendsTheFooAwayFromTheStar()
    {
        // Clicking the tile's parameter opens a selector; choosing its first option turns the
        // arrow left.
        string output = Run(HostRun.NewData(), ToMission, new[] { Foo, DropWalk, "click \"" + Tile + "/Param\"", "wait 0.5",
            "show UI Root/CodeEditor", "click UI Root/CodeEditor/ParameterSelector(Clone)/Grid/ParameterChoice(Clone)", "wait 0.5",
            "show " + Row, Foo, "wait 3", "show", "prefs" });
        // The selector offers exactly two directions here.
        Assert.Equal(2, Count(HostRun.After(output, "show UI Root/CodeEditor"), "ParameterChoice(Clone)"));
        Assert.Contains("ParamIcon sprite=button_parameter_arrow04", HostRun.After(output, "show " + Row));
        string after = HostRun.After(output, "show");
        // Walking left ends at x = -1, missing the star, so no stars are shown and 1.1 is not
        // saved.
        Assert.Contains("Foo at (-1.0, 0.0)", after);
        Assert.Equal(0, Count(after, "sprite=StarFull"));
        Assert.DoesNotContain("Tutorial_1_1", HostRun.After(output, "prefs"));
    }

    [Fact]
    public void ASecondTapOrAChangeWhileRunningCostsAStar()
    {
        // Two ways to lose a star: tapping the Foo again while it runs, or dropping another tile
        // 0.1 seconds into the run.
        string tapTwice = Run(HostRun.NewData(), ToMission, new[] { Foo, DropWalk, Foo, Foo, "wait 5", Card, "prefs" });
        string change = Run(HostRun.NewData(), ToMission, new[] { Foo, DropWalk, Foo, "wait 0.1", DropWalk, "wait 5", Card, "prefs" });
        foreach (string output in new[] { tapTwice, change })
        {
            // Both scenarios finish with two stars on the card and two saved for 1.1.
            Assert.Equal(2, Count(HostRun.After(output, Card), "sprite=StarFull"));
            Assert.Contains("\"Tutorial_1_1\":2", HostRun.After(output, "prefs"));
        }
    }

    [Fact]
    public void RestartPlaysAgainAndALowerScoreKeepsTheBest()
    {
        // After a three-star clear, Restart reloads 1.1 with the Foo back at the origin; the
        // replay taps twice and earns two.
        string output = Run(HostRun.NewData(), ToMission, Clear, new[] { "click UI Root/LevelCleared/PanelBG/RestartButton", "wait 1",
            "scene", "show Scene", Foo, DropWalk, Foo, Foo, "wait 5", Card, "prefs" });
        Assert.Equal("Level1.1", HostRun.After(output, "scene").Trim());
        Assert.Contains("Foo at (0.0, 0.0)", HostRun.After(output, "show Scene"));
        // The card shows this run's two stars.
        Assert.Equal(2, Count(HostRun.After(output, Card), "sprite=StarFull"));
        // The saved score keeps the earlier three, and the star total is not raised by the weaker
        // replay.
        Assert.Contains("\"Tutorial_1_1\":3", HostRun.After(output, "prefs"));
        Assert.Contains("\"StarsCollected\":3", HostRun.After(output, "prefs"));
    }

    [Fact]
    public void ABetterScoreLaterShowsAllItsStarsAndPaysACoinForEach()
    {
        // Two stars on the first clear (a second tap), then three: the card's three slots show each clear's stars.
        string data = HostRun.NewData();
        // Restart goes between the two clears, and the card is read after each.
        string output = Run(data, ToMission, new[] { Foo, DropWalk, Foo, Foo, "wait 5", Card, "click UI Root/LevelCleared/PanelBG/RestartButton",
            "wait 1" }, Clear, new[] { Card });
        Assert.Equal(2, Count(HostRun.After(output, Card), "sprite=StarFull"));
        Assert.Equal(3, Count(HostRun.After(output, Card, 2), "sprite=StarFull"));
        // 50 coins = 20 for the two-star clear plus 30 for the later three-star clear, at ten per
        // star.
        Assert.Contains("CoinsCollected\\\":50", System.IO.File.ReadAllText(System.IO.Path.Combine(data, "playerprefs.json")));
    }

    [Fact]
    public void ResetPutsTheFooBackAndPausesUntilPlay()
    {
        // Reset 0.3 seconds into the run; taps while paused do not move the Foo; only after the
        // HUD Play button does a tap run the program to a clear.
        string output = Run(HostRun.NewData(), ToMission, new[] { Foo, DropWalk, Foo, "wait 0.3", "click UI Root/HUD/ResetButton",
            "wait 0.5", "show Scene", Foo, Foo, "wait 1", "show Scene", "click UI Root/HUD/PlayButton", Foo, Foo, "wait 5", Card });
        // Right after Reset the Foo is at the origin.
        Assert.Contains("Foo at (0.0, 0.0)", HostRun.After(output, "show Scene"));
        // Two taps and a second of waiting while paused still leave it there.
        Assert.Contains("Foo at (0.0, 0.0)", HostRun.After(output, "show Scene", 2));
        Assert.Contains("sprite=StarFull", HostRun.After(output, Card));
    }

    [Fact]
    public void ProgramsSurviveAReloadExceptInTheTutorial()
    {
        // In 1.1 a reload clears the program; after clearing and advancing to 1.2, a reload keeps
        // it.
        string output = Run(HostRun.NewData(), ToMission, new[] { Foo, DropWalk, "click UI Root/HUD/ReloadButton", "wait 1",
            "scene", Foo, "show " + Row }, Clear, new[] { "click UI Root/LevelCleared/PanelBG/AdvanceButton", "wait 1",
            Foo, DropWalk, "click UI Root/HUD/ReloadButton", "wait 1", "scene", Foo, "show " + Row });
        Assert.Equal("Level1.1", HostRun.After(output, "scene").Trim());
        // The first reload, in the tutorial mission, leaves the row empty.
        Assert.DoesNotContain("CommandParamTile", HostRun.After(output, "show " + Row));
        Assert.Equal("Level1.2", HostRun.After(output, "scene", 2).Trim());
        // The second reload, in Level1.2, keeps the dropped tile.
        Assert.Contains("CommandParamTile", HostRun.After(output, "show " + Row, 2));
    }

    [Fact]
    public void DraggingTheViewMovesTheCameraAndPicksTheNearestFoo()
    {
        // The camera starts at (0, 2); dragging the view moves it, and once it settles a Foo is
        // selected so the editor shows its Tap row.
        string output = Run(HostRun.NewData(), ToMission, new[] { "show CameraParent", "drag UI Root/FallThrough Star", "wait 1",
            "show CameraParent", "show UI Root/CodeEditor" });
        Assert.Contains("Main Camera at (0.0, 2.0)", HostRun.After(output, "show CameraParent"));
        Assert.DoesNotContain("Main Camera at (0.0, 2.0)", HostRun.After(output, "show CameraParent", 2));
        Assert.Contains("EventLink(Tap)", HostRun.After(output, "show UI Root/CodeEditor"));
    }

    [Fact]
    public void TheRemoveButtonDeletesTheSelectedFoo()
    {
        // Remove deletes the selected Foo from the scene, and no exception appears anywhere in the
        // output.
        string output = Run(HostRun.NewData(), ToMission, new[] { Foo, "click UI Root/HUD/RemoveButton", "wait 1", "show Scene" });
        Assert.DoesNotContain("Foo", HostRun.After(output, "show Scene"));
        Assert.DoesNotContain("Exception", output);
    }
}
