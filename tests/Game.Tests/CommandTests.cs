/*
 * Checks the missions of chapters 1 to 3 by driving the game host with scripted player input, one
 * list of script lines per test. Play puts the steps from the map into a mission in front of each
 * test's commands and hands them, with a device from Device, to MapTests.OnMap; the tests then
 * read the printed text by slicing it with HostRun.After at a show, scene or prefs command.
 * Library and Editor prefix every tile and row path, Drag and Choose turn editor gestures into
 * script lines, and the length of each wait decides which game state a later show sees.
 */
using System.Linq;
using Xunit;

/// <summary>The missions of chapters 1 to 3 and the command tiles, loops and events they offer.</summary>
public class CommandTests
{
    /// <summary>
    /// Prefix of every library tile path; test data and callers append only the part below it, such
    /// as "Scroll View/Grid/Tile_Walk".
    /// </summary>
    const string Library = "UI Root/CodeLibrary/";
    /// <summary>
    /// Prefix of the editor rows; a row is then named EventLink(&lt;event&gt;), as in Drag.
    /// </summary>
    const string Editor = "UI Root/CodeEditor/Scroll View/Grid/";

    /// <summary>A device with every mission of chapters 1 to 3 unlocked.</summary>
    static string Device()
    {
        // For each i from 1 to 8 this yields three ids in turn, so i=1 gives
        // "Tutorial_1_1":0,"Chapter_2_1":0,"Chapter_3_1":0, and the joined string holds 24
        // entries, each with the value 0.
        string ids = string.Join(",", Enumerable.Range(1, 8).SelectMany(i => new[] { "Tutorial_1_" + i, "Chapter_2_" + i, "Chapter_3_" + i })
            .Select(id => "\"" + id + "\":0"));
        return MapTests.Device("{\"MissionsCompleted\":{" + ids + "}}");
    }

    /// <summary>From the map into a mission (past its comic when it opens a chapter), then the commands.</summary>
    static string Play(string mission, params string[] commands)
    {
        // The chapter folder comes from the first character of the mission, so "3.8" opens
        // Chapter3/Mission3.8; this holds only while chapter numbers are one digit.
        string[] open = { "click " + MapTests.Grid + "Chapter" + mission[0] + "/Mission" + mission, "wait 1" };
        // Missions ending in ".1" other than "1.1" get a skip of the comic, so "2.1" and "3.1"
        // skip it while "1.1" and "2.2" do not.
        string[] comic = mission.EndsWith(".1") && mission != "1.1" ? new[] { "click UI Root/Comic/SkipButton", "wait 1" } : new string[0];
        // The order is fixed: open the mission, skip any comic, and only then run the test's own
        // commands.
        return MapTests.OnMap(Device(), open.Concat(comic).Concat(commands).ToArray());
    }

    /// <summary>
    /// Builds a drag from a library tile to the command slot of an event row; for row "Tap" the
    /// target is EventLink(Tap)/CommandSlot.
    /// </summary>
    static string Drag(string tile, string row)
    {
        // Both paths are quoted because they contain spaces, as in "Scroll View".
        return "drag \"" + Library + tile + "\" \"" + Editor + "EventLink(" + row + ")/CommandSlot" + "\"";
    }

    /// <summary>
    /// Each case gives the mission, the object to select, one or more library tiles joined by '+',
    /// the seconds to wait, and text to find after "show Scene"; a leading '-' means the text must
    /// be absent.
    /// </summary>
    [Theory]
    [InlineData("1.8", "Foo", "Scroll View/Grid/Tile_Color", 3, "Foo at (0.0, 0.0) color=(0.0, 0.0, 1.0, 1.0)")]
    [InlineData("1.8", "Foo", "Scroll View/Grid/Tile_Fade", 3, "Foo at (0.0, 0.0) color=(1.0, 1.0, 1.0, 0.0)")]
    [InlineData("1.7", "Foo", "Scroll View/Grid/Tile_Jump", 3, "Foo at (2.1, 0.0)")]
    [InlineData("1.8", "Foo", "Scroll View/Grid/Tile_PickUp", 4, "    Apple at (0.0, 1.2)")]
    [InlineData("1.8", "Foo", "Scroll View/Grid/Tile_Throw", 3, "Apple(Clone)")]
    [InlineData("1.8", "Foo", "Scroll View/Grid/Tile_Eat", 6, "-Apple")]
    [InlineData("1.8", "Foo", "Scroll View/Grid/Tile_Shout", 1, "ShoutLocator")]
    [InlineData("1.8", "Foo", "FooSpecificGrid/Tile_Arrest", 8, "BarrelGeo")]
    [InlineData("1.8", "Foo", "FooSpecificGrid/Tile_Chase", 6, "Foo at (3.0, 0.0)")]
    [InlineData("3.7", "Foo", "FooSpecificGrid/Tile_Unlock", 9, "-TreasureChest")]
    [InlineData("3.8", "Foo", "FooSpecificGrid/Tile_Scale", 3, "Model scale=2.4")]
    [InlineData("3.8", "Foo", "Scroll View/Grid/Tile_Damage", 3, "Foo at (-0.5, 0.0) health=4/5")]
    [InlineData("3.8", "Foo", "Scroll View/Grid/Tile_Collect", 2, "-Foo at")]
    [InlineData("3.8", "Astronaut", "FooSpecificGrid/Tile_Move", 3, "Astronaut at (-3.0, 0.0)")]
    [InlineData("3.8", "Astronaut", "FooSpecificGrid/Tile_Push", 3, "Stone at (-2.2, 0.0)")]
    [InlineData("3.8", "Astronaut", "FooSpecificGrid/Tile_Bomb", 3, "-Stone")]
    [InlineData("3.8", "Chef", "FooSpecificGrid/Tile_Spawn", 8, "(Clone) at")]
    [InlineData("1.3", "Foo", "Scroll View/Grid/Tile_Wait+Scroll View/Grid/Tile_Walk", 1.2, "Foo at (0.2, 0.0)")]
    [InlineData("1.8", "Foo", "Scroll View/Grid/Tile_PlaySound+Scroll View/Grid/Tile_Walk", 2, "Foo at (1.0, 0.0)")]
    [InlineData("1.8", "Foo", "FooSpecificGrid/Tile_Patrol", 6, "Foo at (-2.0, 0.0)")]
    [InlineData("3.8", "Foo", "Scroll View/Grid/Tile_Damage+Scroll View/Grid/Tile_Heal", 4, "Foo at (-0.5, 0.0)\n")]
    [InlineData("3.8", "Foo", "Scroll View/Grid/Tile_Death", 2, "Foo at (0.0, 0.0) health=0/5")]
    [InlineData("3.8", "Foo", "Scroll View/Grid/Tile_WinGame", 4, "\"Chapter_3_8\":2,\"Chapter_4_0\":0")]
    public void ACommandTileRunsItsController(string mission, string who, string tiles, double seconds, string expected)
    {
        // Splits the tile list on '+', so "Scroll View/Grid/Tile_Wait+Scroll View/Grid/Tile_Walk"
        // becomes two clicks, in that order.
        string[] clicks = tiles.Split('+').Select(tile => "click " + Library + tile).ToArray();
        // The object is clicked before the tiles and again after them. The wait is formatted with
        // the invariant culture, so 1.2 is written as "wait 1.2" and never as "wait 1,2".
        string output = Play(mission, new[] { "click Scene/" + who }.Concat(clicks)
            .Concat(new[] { "click Scene/" + who, System.FormattableString.Invariant($"wait {seconds}"), "show Scene", "prefs" }).ToArray());
        // Slices from the "> show Scene" echo to the end of the output, so the prefs dump is
        // included too; this is how the WinGame case finds its MissionsCompleted entries. If the
        // echo is missing, IndexOf gives -1 and Substring throws.
        string scene = output.Substring(output.IndexOf("> show Scene"));
        // "-Apple" asserts that "Apple" no longer appears, and "-Foo at" asserts that the Foo is
        // no longer listed.
        if (expected.StartsWith("-"))
        {
            Assert.DoesNotContain(expected.Substring(1), scene);
        }
        else
        {
            Assert.Contains(expected, scene);
        }
        // This check scans the whole output, mission loading included, not just the scene slice.
        Assert.DoesNotContain("Exception", output);
    }

    /// <summary>Taps the parameter (or category) button at path and picks the nth choice.</summary>
    static string[] Choose(string path, int n)
    {
        // Each tap is followed by half a second of waiting, and the path is quoted because editor
        // paths contain spaces.
        return new[] { "click \"" + Editor + path + "\"", "wait 0.5", "click UI Root/CodeEditor/ParameterSelector(Clone)/Grid/ParameterChoice(Clone)#" + n, "wait 0.5" };
    }

    /// <summary>
    /// Only the Collect and Win tiles are checked here; the row is dumped half a second after the
    /// tap.
    /// </summary>
    [Theory]
    [InlineData("Scroll View/Grid/Tile_Collect")]
    [InlineData("Scroll View/Grid/Tile_WinGame")]
    public void TheCollectAndWinTilesFinishWhenTheyHaveRun(string tile)
    {
        // The same string serves as the command and as the key that HostRun.After uses to find its
        // output.
        string row = "show " + Editor + "EventLink(Tap)";
        string output = Play("3.8", "click Scene/Foo", "click " + Library + tile, "click Scene/Foo", "wait 0.5", row);
        // The trailing newline makes the sprite match only when it is exactly Tile, not a longer
        // name that begins with Tile.
        Assert.Contains("CommandTile(Clone) sprite=Tile\n", HostRun.After(output, row));
    }

    [Fact]
    public void TheChefsSpawnEndsWhenTheCookingDoesAndNotBefore()
    {
        // Spawn, then walk: the Chef cooks for six seconds, throws, and cooks on for four more.
        string output = Play("3.8", "click Scene/Chef", "click " + Library + "FooSpecificGrid/Tile_Spawn", "click " + Library + "Scroll View/Grid/Tile_Walk",
            "click Scene/Chef", "wait 8.5", "show Scene", "wait 3", "show Scene");
        // The first show comes 8.5 s in, while the spawn still holds the Chef at -7.0.
        Assert.Contains("Chef at (-7.0, 0.0)", HostRun.After(output, "show Scene"));
        // The second show comes 11.5 s in, after the spawn's ten seconds, when the walk has moved
        // the Chef one unit to -6.0.
        Assert.Contains("Chef at (-6.0, 0.0)", HostRun.After(output, "show Scene", 2));
    }

    [Fact]
    public void MovingTheRunningTileKeepsItRunningAndTheNextWaits()
    {
        // Walk, wait a second, walk; the running wait is dropped on the first walk.
        string tile = "\"" + Editor + "EventLink(Tap)/CommandSlot/Grid/CommandParamTile(Clone)#";
        // The tile string is left open on purpose; the script appends "2\"" and "1\"" to it to
        // name the second and first parameter tiles.
        string output = Play("1.3", "click Scene/Foo", "click " + Library + "Scroll View/Grid/Tile_Walk", "click " + Library + "Scroll View/Grid/Tile_Wait",
            "click " + Library + "Scroll View/Grid/Tile_Walk", "click Scene/Foo", "wait 0.8", "drag " + tile + "2\" " + tile + "1\"", "wait 0.3", "show Scene");
        // The second tile is dragged onto the first 0.8 s in, and the check comes 1.1 s in.
        Assert.Contains("Foo at (1.0, 0.0)", HostRun.After(output, "show Scene"));
    }

    [Fact]
    public void PlayingAgainDropsAnEventStillWaitingToInterrupt()
    {
        // Tap: shout; hear it: walk. Play again before the heard shout's row has taken over.
        string output = Play("3.8", "click Scene/Foo", Drag("Scroll View/Grid/Tile_Shout", "Tap"), Drag("Scroll View/Grid/Tile_Walk", "ShoutEvent"),
            "click Scene/Foo", "wait 0.5", "click UI Root/HUD/PlayButton", "wait 4", "show Scene");
        // Four seconds after Play is pressed again, the Foo is still at the origin, so the walk
        // row never ran.
        Assert.Contains("Foo at (0.0, 0.0)", HostRun.After(output, "show Scene"));
    }

    [Fact]
    public void AnArrestStoppedByPlayingAgainDoesNotEndTheNextOneEarly()
    {
        // Arrest, then walk; the new arrest takes its own 4.7 seconds before the walk.
        string output = Play("1.8", "click Scene/Foo", "click " + Library + "FooSpecificGrid/Tile_Arrest", "click " + Library + "Scroll View/Grid/Tile_Walk",
            "click Scene/Foo", "wait 2", "click UI Root/HUD/PlayButton", "click Scene/Foo", "click Scene/Foo", "wait 3", "show Scene", "wait 4", "show Scene");
        // The second arrest starts after Play and two clicks; 3 s later it is still within its 4.7
        // s, so the Foo has not moved.
        Assert.Contains("Foo at (0.0, 0.0)", HostRun.After(output, "show Scene"));
        // By 7 s in the arrest is over and the walk has moved the Foo one unit.
        Assert.Contains("Foo at (1.0, 0.0)", HostRun.After(output, "show Scene", 2));
    }

    [Fact]
    public void TheNinjaHearsItsShoutWalksIntoTheChestAndItsBumpConditionalsTestWhatAndWhichSide()
    {
        // Tap: shout. Hear it: walk left into the chest. Bump: if a chest, grow; if bumped on the right, damage; on the left, death.
        string block = "EventLink(BumpObject)/CommandSlot/Grid/ConditionalBlock(Clone)#";
        // The Select index puts Scale, Damage and Death into blocks #1, #2 and #3 in turn. The
        // later Choose calls set block 1's parameter, block 2's category and parameter, and block
        // 3's category, in that order.
        string[] program = new[] { "click Scene/Foo", Drag("Scroll View/Grid/Tile_Shout", "Tap"), Drag("Scroll View/Grid/Tile_Walk", "ShoutEvent") }
            .Concat(Choose("EventLink(ShoutEvent)/CommandSlot/Grid/CommandParamTile(Clone)/Param", 1))
            .Concat(Enumerable.Repeat(Drag("ConditionalBlockTile", "BumpObject"), 3))
            .Concat(new[] { "FooSpecificGrid/Tile_Scale", "Scroll View/Grid/Tile_Damage", "Scroll View/Grid/Tile_Death" }
                .Select((tile, i) => "drag \"" + Library + tile + "\" \"" + Editor + block + (i + 1) + "\""))
            .Concat(Choose(block + "1/Param", 4)).Concat(Choose(block + "2/Category", 2)).Concat(Choose(block + "2/Param", 4))
            .Concat(Choose(block + "3/Category", 2)).ToArray();
        // The row is dumped before the tap, and the scene is dumped ten seconds after it.
        string output = Play("3.8", program.Concat(new[] { "show " + Editor + "EventLink(BumpObject)", "click Scene/Foo", "wait 10", "show Scene" }).ToArray());
        string row = HostRun.After(output, "show " + Editor + "EventLink(BumpObject)");
        // Block 1's parameter and category as picked, with the newline and indentation of the dump
        // taken as part of the match.
        Assert.Contains("button_parameter_treasure\n        Category sprite=button_parameter_foo06", row);
        Assert.Contains("button_parameter_arrow01_bump\n        Category sprite=button_parameter_direction", row);
        string scene = HostRun.After(output, "show Scene");
        // The scale and the damage show up in the scene; no check is made here on the death
        // conditional.
        Assert.Contains("Model scale=2.4", scene);
        Assert.Contains("health=4/5", scene);
    }

    [Fact]
    public void EveryMissionOfChapters1To3LoadsFromItsRow()
    {
        // Builds "1.1" through "3.8" in chapter order, 24 missions in all.
        string[] missions = Enumerable.Range(1, 3).SelectMany(c => Enumerable.Range(1, 8).Select(n => c + "." + n)).ToArray();
        // Each mission is opened from the map, escaped, named by "scene", and left through the
        // Exit button back to the map for the next one.
        string output = MapTests.OnMap(Device(), missions.SelectMany(m => new[] { "click " + MapTests.Grid + "Chapter" + m[0] + "/Mission" + m,
            "wait 1", "key Escape", "wait 1", "scene", "click UI Root/HUD/ExitButton", "wait 1" }).ToArray());
        for (int i = 0; i < missions.Length; i++)
        {
            // The i-th "scene" command corresponds to missions[i], so HostRun.After is asked for
            // occurrence i + 1.
            Assert.Equal("Level" + missions[i], HostRun.After(output, "scene", i + 1).Trim());
        }
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void TwoWalksWinLevel1_3AndUnlockTheNext()
    {
        // Two walks and six seconds of play, then prefs.
        string output = Play("1.3", "click Scene/Foo", "click " + Library + "Scroll View/Grid/Tile_Walk",
            "click " + Library + "Scroll View/Grid/Tile_Walk", "click Scene/Foo", "wait 6", "prefs");
        // The mission's entry goes from 0 on the device to 3.
        Assert.Contains("\"Tutorial_1_3\":3", HostRun.After(output, "prefs"));
        // The analytics line is searched in the whole output, because it is printed before the
        // prefs command.
        Assert.Contains("[analytics] MissionComplete {\"category\":\"mission\",\"label\":\"Level1.3\"", output);
    }

    [Fact]
    public void TheCrateTutorialsLeadToALoopOfCratesUpToTheStar()
    {
        // Play skips the comic of 2.1 itself, so the tutorial panel is shown first.
        string one = Play("2.1", "show UI Root/TutorialPanel", "click Scene/Foo", "click " + Library + "FooSpecificGrid/Tile_BuildCrate",
            "click Scene/Foo", "wait 9", "show Scene", "prefs");
        // The finger is present before any tile is placed.
        Assert.Contains("TutorialFinger", HostRun.After(one, "show UI Root/TutorialPanel"));
        Assert.Contains("Foo at (0.0, 1.0)", HostRun.After(one, "show Scene"));
        Assert.Contains("\"Chapter_2_1\":3", HostRun.After(one, "prefs"));
        // After 2.1, prefs holds LoopAvailable set to true.
        Assert.Contains("\"LoopAvailable\":true", HostRun.After(one, "prefs"));

        // The crate tile is dragged under the name BuildCrate(Clone) into the loop block that the
        // first drag put in the Tap row.
        string loop = Play("2.2", "click Scene/Foo", Drag("LoopBlockTile", "Tap"),
            "drag \"" + Library + "FooSpecificGrid/Tile_BuildCrate(Clone)\" \"" + Editor + "EventLink(Tap)/CommandSlot/Grid/LoopBlock(Clone)\"",
            "show UI Root/TutorialPanel", "click Scene/Foo", "wait 12", "show Scene", "prefs");
        Assert.Contains("TutorialFingerUp", HostRun.After(loop, "show UI Root/TutorialPanel"));
        // The loop places exactly three crates, counted by MapTests.Count, and the Foo stands on
        // top of them at height 3.
        Assert.Equal(3, MapTests.Count(HostRun.After(loop, "show Scene"), "WoodCrate(Clone)"));
        Assert.Contains("Foo at (0.0, 3.0)", HostRun.After(loop, "show Scene"));
        // The reward of 2.2, the Jump command, is now owned.
        Assert.Contains("\"ownedCommands\":[2,10,16,15,6]", HostRun.After(loop, "prefs"));
    }

    [Fact]
    public void Level1_6sIntroEndsWithTheGlitchGoneAndTheWalkTutorialThatWinsIt()
    {
        // The scene and barrel are shown once at the start and again after three seconds, so the
        // assertions compare the intro before and after it plays.
        string output = Play("1.6", "show Scene", "show IntroBarrel", "wait 3", "show Scene", "show IntroBarrel", "show UI Root/TutorialPanel",
            Drag("Scroll View/Grid/Tile_Walk", "Tap"), "wait 1", "show UI Root/CodeEditor/ParameterSelector(Clone)",
            "click UI Root/CodeEditor/ParameterSelector(Clone)/Grid/ParameterChoice(Clone)#1", "wait 0.5", "click Scene/Foo", "wait 4", "prefs");
        // At the start the glitch is at x = 3.
        Assert.Contains("Glitch at (3.0, 0.0)", HostRun.After(output, "show Scene"));
        Assert.Contains("IntroBarrel at", HostRun.After(output, "show IntroBarrel"));
        Assert.DoesNotContain("Glitch", HostRun.After(output, "show Scene", 2));
        // "no object" is what the second show prints once the barrel is gone.
        Assert.Contains("no object", HostRun.After(output, "show IntroBarrel", 2));
        Assert.Contains("TutorialFinger", HostRun.After(output, "show UI Root/TutorialPanel"));
        // The tutorial opened the walk's direction choices itself; the left arrow takes the Foo to the star.
        Assert.Contains("button_parameter_arrow04", HostRun.After(output, "show UI Root/CodeEditor/ParameterSelector(Clone)"));
        // Left walk and tap win 1.6 with 3.
        Assert.Contains("\"Tutorial_1_6\":3", HostRun.After(output, "prefs"));
    }

    [Fact]
    public void AFooLeftIdleForAMinuteOfProgramTimeStretchesButNotTheGlitch()
    {
        // Fifty seconds of waiting with no input, then eleven more, so the two dumps come at 50 s
        // and 61 s.
        string output = Play("1.8", "wait 50", "show Scene", "wait 11", "show Scene");
        Assert.DoesNotContain("+stretch", HostRun.After(output, "show Scene"));
        string bored = HostRun.After(output, "show Scene", 2);
        // The newline and indentation tie the stretch flag to the Foo's own model line.
        Assert.Contains("Foo at (0.0, 0.0)\n    Model +Grounded +stretch", bored);
        // Exactly one stretch appears in the 61 s dump, so no other object, such as the glitch,
        // has it.
        Assert.Equal(1, MapTests.Count(bored, "+stretch"));
    }

    [Fact]
    public void SeeingTheGlitchAfterAWalkRunsTheSeeRowAndWinsLevel3_4()
    {
        // Jump goes on the SeeObject row and Walk on the Tap row; only the Foo is tapped.
        string output = Play("3.4", "click Scene/Foo", Drag("Scroll View/Grid/Tile_Jump", "SeeObject"),
            Drag("Scroll View/Grid/Tile_Walk", "Tap"), "click Scene/Foo", "wait 3", "show Scene", "prefs");
        // Only the whole part of the x value is checked, so any position from 3.0 to below 4.0
        // passes.
        Assert.Contains("Foo at (3.", HostRun.After(output, "show Scene"));
        // Seeing the glitch after the walk wins 3.4 with 3.
        Assert.Contains("\"Chapter_3_4\":3", HostRun.After(output, "prefs"));
    }
}
