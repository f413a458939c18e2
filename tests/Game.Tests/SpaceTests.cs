/*
 * Plays chapter 4's missions from the map. Play writes the given mission ids into
 * MissionsCompleted so they are open, enters one through the comic, and waits for the astronaut to
 * leave its portal before the test's own steps run. Drop and Turn build the drag and
 * parameter-choice steps. The checks read the tutorial panel, scene, cleared card and preferences
 * by occurrence.
 */
using System.Linq;
using Xunit;

/// <summary>Chapter 4 in space: its missions from the map, the astronaut's tutorials, the read-only preset, hazards, the chain.</summary>
public class SpaceTests
{
    const string Ed = "UI Root/CodeEditor/Scroll View/Grid/";
    const string Tap = Ed + "EventLink(Tap)/CommandSlot";
    const string Bump = Ed + "EventLink(BumpObject)/CommandSlot";
    const string Foo = "click Scene/FooAstronaut";
    const string Panel = "show UI Root/TutorialPanel";
    const string Card = "show UI Root/LevelCleared/PanelBG";
    /// <summary>
    /// Ids use underscores as in the saved keys; mission names on the map use dots.
    /// </summary>
    static readonly string[] Ids = { "4_0", "4_01", "4_1", "4_2", "4_2_1", "4_3", "4_4", "4_5", "4_6", "4_7", "4_8" };

    static string Drop(string tile, string row)
    {
        // Both paths are quoted because the row paths contain spaces.
        return "drag \"UI Root/CodeLibrary/FooSpecificGrid/Tile_" + tile + "(Clone)\" \"" + row + "\"";
    }

    /// <summary>The nth tile of the row turned to the nth choice of its parameter (2: up, 3: down).</summary>
    static string[] Turn(string row, int tile, int choice)
    {
        return new[] { "click \"" + row + "/Grid/CommandParamTile(Clone)#" + tile + "/Param\"", "wait 0.5",
            "click UI Root/CodeEditor/ParameterSelector(Clone)/Grid/ParameterChoice(Clone)#" + choice, "wait 0.5" };
    }

    /// <summary>From the map to the mission (the ids given unlocked), the astronaut out of its portal, then the commands.</summary>
    static string Play(string mission, string[] unlocked, params string[][] commands)
    {
        // Each id is saved with 0 stars, which is enough to open it; "4_2" becomes
        // "Chapter_4_2":0.
        string done = string.Join(",", unlocked.Select(id => "\"Chapter_" + id + "\":0"));
        string[] go = { "click " + MapTests.Grid + "Chapter4/Mission" + mission, "wait 1", "click UI Root/Comic/SkipButton", "wait 5" };
        // The command groups run in the order given, flattened into one list.
        return MapTests.OnMap(MapTests.Device("{\"MissionsCompleted\":{" + done + "}}"), go.Concat(commands.SelectMany(c => c)).ToArray());
    }

    [Fact]
    public void EveryChapterFourMissionLoadsFromItsRowWithTheAstronautOutOfItsPortal()
    {
        string[] names = Ids.Select(id => id.Replace('_', '.')).ToArray();
        // Starts in 4.0, then for each mission exits to the map, enters it and prints the scene;
        // Play prints no scene, so the i-th mission is the (i+1)-th "scene".
        string output = Play("4.0", Ids, names.SelectMany(n => new[] { "click UI Root/HUD/ExitButton", "wait 1",
            "click " + MapTests.Grid + "Chapter4/Mission" + n, "wait 1", "click UI Root/Comic/SkipButton", "wait 5", "scene", "show Scene" }).ToArray());
        for (int i = 0; i < names.Length; i++)
        {
            Assert.Equal("Level" + names[i], HostRun.After(output, "scene", i + 1).Trim());
            Assert.Contains("FooAstronaut at (0.0, 2.0)", HostRun.After(output, "show Scene", i + 1));
        }
        // Any error after the first exit, across all the reloads, fails the test.
        Assert.DoesNotContain("[error]", output.Substring(output.IndexOf("> click UI Root/HUD/ExitButton")));
    }

    [Fact]
    public void TheMoveTutorialLeadsToTheStarAndTheCardToTheNextMission()
    {
        string[] drops = Enumerable.Repeat(Drop("Move", Tap), 3).ToArray();
        // The panel is read after the first tap, after the three drops and after the run, and the
        // finger shows for the first two only. Three moves take the astronaut from (0, 2) to (3,
        // 2). Winning saves 4_0 at 3 stars and opens 4_01 at 0.
        string output = Play("4.0", new[] { "4_0" }, new[] { Foo, Panel }, drops, new[] { Panel, Foo, Panel, "wait 5", "show Scene", Card, "prefs",
            "click UI Root/LevelCleared/PanelBG/AdvanceButton", "wait 1", "scene" });
        Assert.Contains("TutorialFinger(Clone) sprite=TutorialFingerDown", HostRun.After(output, Panel));
        Assert.Contains("TutorialFinger", HostRun.After(output, Panel, 2));
        Assert.DoesNotContain("TutorialFinger", HostRun.After(output, Panel, 3));
        Assert.Contains("FooAstronaut at (3.0, 2.0)", HostRun.After(output, "show Scene"));
        Assert.Equal(3, MapTests.Count(HostRun.After(output, Card), "sprite=StarFull"));
        Assert.Contains("\"Chapter_4_0\":3,\"Chapter_4_01\":0", HostRun.After(output, "prefs"));
        Assert.Equal("Level4.01", HostRun.After(output, "scene").Trim());
    }

    [Fact]
    public void TheDirectionAndLoopTutorialsAreWon()
    {
        string[] drops = Enumerable.Repeat(Drop("Move", Tap), 3).ToArray();
        // Choice 2 turns the last of three moves up: two steps right and one up take the astronaut
        // from (0, 2) to (2, 3).
        string turn = Play("4.01", new[] { "4_01" }, new[] { Foo }, drops, new[] { "wait 1", "show UI Root/CodeEditor/ParameterSelector(Clone)",
            "click UI Root/CodeEditor/ParameterSelector(Clone)/Grid/ParameterChoice(Clone)#2", "wait 0.5", Foo, "wait 5", "show Scene", Card });
        // The tutorial opens the last tile's choices itself.
        Assert.Contains("ParameterChoice(Clone)", HostRun.After(turn, "show UI Root/CodeEditor/ParameterSelector(Clone)"));
        Assert.Contains("FooAstronaut at (2.0, 3.0)", HostRun.After(turn, "show Scene"));
        Assert.Contains("sprite=StarFull", HostRun.After(turn, Card));
        // The Move tile is dropped into the loop's own grid, so it lands inside the loop rather
        // than beside it.
        string loop = Play("4.1", new[] { "4_1" }, new[] { Foo, "drag \"UI Root/CodeLibrary/LoopBlockTile\" \"" + Tap + "\"",
            Drop("Move", Tap + "/Grid/LoopBlock(Clone)"), "show " + Tap, Panel, Foo, "wait 6", Card });
        Assert.Contains("LoopBlock(Clone) sprite=Tile\n      Icon\n      Param sprite=ParamButton\n        ParamIcon sprite=button_parameter_loop_0\n      Grid\n        CommandParamTile(Clone)", HostRun.After(loop, "show " + Tap));
        Assert.Contains("TutorialFinger", HostRun.After(loop, Panel));
        Assert.Contains("sprite=StarFull", HostRun.After(loop, Card));
    }

    [Fact]
    public void ThePresetLoopIsReadOnlyAndTheBumpTutorialScrollsToTheBombTile()
    {
        string output = Play("4.2", new[] { "4_2" }, new[] { Foo, Drop("Move", Tap), "show " + Tap, Panel,
            "drag \"" + Bump + "\" \"" + Tap + "\"", "wait 1", Panel, Drop("Bomb", Bump), "show " + Bump, Panel, Foo, "wait 0.5", Panel, "wait 8", Card });
        string row = HostRun.After(output, "show " + Tap);
        Assert.Contains("LoopBlock(Clone) sprite=Tile-ReadOnly", row);
        // After the earlier Move drop the row still has its single read-only tile, so the preset
        // loop took nothing.
        Assert.Equal(1, MapTests.Count(row, "CommandParamTile(Clone) sprite=Tile-ReadOnly"));
        Assert.Equal(1, MapTests.Count(row, "CommandParamTile"));
        Assert.Contains("TutorialFingerUp", HostRun.After(output, Panel));
        Assert.Contains("TutorialFingerDown", HostRun.After(output, Panel, 2));
        Assert.Contains("button_command_bomb", HostRun.After(output, "show " + Bump));
        Assert.Contains("TutorialFinger", HostRun.After(output, Panel, 3));
        Assert.DoesNotContain("TutorialFinger", HostRun.After(output, Panel, 4));
        Assert.Contains("sprite=StarFull", HostRun.After(output, Card));
    }

    [Fact]
    public void ABumpOverTheCrateWinsAndOneIntoTheAliensBeamReloads()
    {
        // Tap, one Move in the Bump row turned up, then tap again to run; 4.3 and 4.4 share these
        // steps.
        string[] up = new[] { Foo, Drop("Move", Bump) }.Concat(Turn(Bump, 1, 2)).Concat(new[] { Foo }).ToArray();
        string won = Play("4.3", new[] { "4_3" }, up, new[] { "wait 12", Card });
        Assert.Equal(3, MapTests.Count(HostRun.After(won, Card), "sprite=StarFull"));
        // Eight seconds in, the astronaut is a child of the alien; six seconds later the scene is
        // still Level4.4, with the astronaut no longer under the alien.
        string caught = Play("4.4", new[] { "4_4" }, up, new[] { "wait 8", "show Scene/Alien", "wait 6", "scene", "show Scene/Alien" });
        Assert.Contains("FooAstronaut", HostRun.After(caught, "show Scene/Alien"));
        Assert.Equal("Level4.4", HostRun.After(caught, "scene").Trim());
        Assert.DoesNotContain("FooAstronaut", HostRun.After(caught, "show Scene/Alien", 2));
    }

    [Fact]
    public void FourSevenUnlocksAfterFourSixAndLeadsToFourEight()
    {
        string next = "click UI Root/LevelCleared/PanelBG/AdvanceButton";
        string[] up = new[] { Foo, Drop("Move", Bump) }.Concat(Turn(Bump, 1, 2)).Concat(new[] { Foo, "wait 12", "prefs", next, "wait 1", "scene" }).ToArray();
        // With only 4_6 opened, two taps win it and the card's advance button opens 4.7; up then
        // wins 4.7 and advances to 4.8. Each prefs snapshot ends with the won mission at 3 and the
        // next at 0.
        string output = Play("4.6", new[] { "4_6" }, new[] { Foo, Foo, "wait 10", "prefs", next, "wait 6", "scene" }, up);
        Assert.Contains("\"Chapter_4_6\":3,\"Chapter_4_7\":0}", HostRun.After(output, "prefs"));
        Assert.Equal("Level4.7", HostRun.After(output, "scene").Trim());
        Assert.Contains("\"Chapter_4_7\":3,\"Chapter_4_8\":0}", HostRun.After(output, "prefs", 2));
        Assert.Equal("Level4.8", HostRun.After(output, "scene", 2).Trim());
    }
}
