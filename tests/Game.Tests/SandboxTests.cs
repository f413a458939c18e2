/*
 * Checks the sandboxes by scripting the game host. PlayedChapter1 seeds a device whose saved stars
 * and coins decide which sandboxes open. InMainStreet and MapTests.OnMap put the steps from the
 * title through the map, and into chapter 1's sandbox, ahead of each test's own commands. Each
 * test then reads back what its commands printed through HostRun.After, picking a command by
 * occurrence count. Saved reads the preferences file that a finished run leaves behind.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The sandboxes: entered from the map by stars, Foos placed from the Foo panel, programmed, dragged, bought.</summary>
public class SandboxTests
{
    const string Panel = "UI Root/FooPanel/";
    const string AddPanel = "UI Root/FooAddPanel/";
    /// <summary>
    /// Quoted because the path holds spaces; each DropWalk appends one Walk command to the Tap
    /// event.
    /// </summary>
    const string Row = "\"UI Root/CodeEditor/Scroll View/Grid/EventLink(Tap)/CommandSlot\"";
    const string DropWalk = "drag \"UI Root/CodeLibrary/Scroll View/Grid/Tile_Walk\" " + Row;
    const string Police = "Scene/FooPolice(Clone)";

    /// <summary>A device whose player has played chapter 1 with three stars a mission (24 stars, ten coins a star).</summary>
    static string PlayedChapter1(int coins = 240, int stars = 24)
    {
        // Missions 1 to 8 at 3 stars each make the default 24 stars, and 240 coins is ten a star;
        // both totals go in as given, so callers can set values the missions do not add up to.
        string done = string.Join(",", Enumerable.Range(1, 8).Select(i => "\"Tutorial_1_" + i + "\":3"));
        return MapTests.Device("{\"StarsCollected\":" + stars + ",\"CoinsCollected\":" + coins + ",\"MissionsCompleted\":{" + done + "}}");
    }

    /// <summary>
    /// With too few stars the click leaves the map on screen, which the refusal check relies on.
    /// </summary>
    static string Sandbox(int chapter)
    {
        return "click " + MapTests.Grid + "Chapter" + chapter + "/SandboxButton";
    }

    /// <summary>From the title to the map, into chapter 1's sandbox with its Foo panel open, then the commands.</summary>
    static string InMainStreet(string data, params string[] commands)
    {
        return MapTests.OnMap(data, new[] { Sandbox(1), "wait 1", "click " + Panel + "FooButton", "wait 0.5" }.Concat(commands).ToArray());
    }

    /// <summary>
    /// The stats sit in this file with escaped quotes, so the checks search for \"Key\" rather than
    /// bare keys.
    /// </summary>
    static string Saved(string data)
    {
        return File.ReadAllText(Path.Combine(data, "playerprefs.json"));
    }

    [Fact]
    public void EachSandboxOpensFromTheMapWithItsStarsAndNotBelow()
    {
        // Appended after each visit so the next sandbox click starts from the map; its five uses
        // give the five SandboxEnd events counted below.
        string[] exit = { "click UI Root/HUD/ExitButton", "wait 1" };
        // Chapter 3 is entered twice: after FooNinja is tapped on the map, the same button opens
        // NinjaCastleSnow instead of NinjaCastle. The last bare "scene" sees the map.
        string output = MapTests.OnMap(PlayedChapter1(),
            new[] { Sandbox(1), "wait 1", "scene", "show " + Panel + "FooButton" }.Concat(exit)
            .Concat(new[] { Sandbox(2), "wait 1", "scene" }).Concat(exit)
            .Concat(new[] { Sandbox(3), "wait 1", "scene" }).Concat(exit)
            .Concat(new[] { "click " + MapTests.Grid + "Chapter3/FooNinja", Sandbox(3), "wait 1", "scene" }).Concat(exit)
            .Concat(new[] { Sandbox(4), "wait 1", "scene" }).Concat(exit).Concat(new[] { "scene" }).ToArray());
        string[] scenes = { "MainStreet", "ConstructionSite", "NinjaCastle", "NinjaCastleSnow", "CentralPark", "LevelSelection" };
        for (int i = 0; i < scenes.Length; i++)
        {
            Assert.Equal(scenes[i], HostRun.After(output, "scene", i + 1).Trim());
        }
        Assert.Contains("FooButton [button]", HostRun.After(output, "show " + Panel + "FooButton"));
        Assert.Equal(5, Regex.Matches(output, @"\[analytics\] SandboxEnd ").Count);

        // Four stars (chapter 1 part played) are below the five that chapter 1's sandbox needs.
        string refused = MapTests.OnMap(PlayedChapter1(40, 4), Sandbox(1), "wait 1", "scene");
        Assert.Equal("LevelSelection", HostRun.After(refused, "scene").Trim());
    }

    [Fact]
    public void APlacedFooRunsItsTapProgramIsDraggedDeletedAndTheSandboxReloadsAndExits()
    {
        // The four "show Scene" snapshots follow, in order, the tap-run of two Walk commands, the
        // drag onto CometSpawner, the reload, and a second Foo from Template2 dragged onto Ground.
        string output = InMainStreet(PlayedChapter1(), "click " + Panel + "Grid/Template2", "wait 0.5", DropWalk, DropWalk,
            "click UI Root/HUD/PlayButton", "click " + Police, "wait 3", "show Scene",
            "drag " + Police + " CometSpawner", "wait 1", "show Scene",
            "click UI Root/HUD/ReloadButton", "wait 1", "show Scene",
            "click " + Panel + "FooButton", "wait 0.5", "click " + Panel + "Grid/Template2", "wait 0.5", "drag " + Police + " Ground", "wait 0.5", "show Scene",
            "click " + Panel + "Grid/Template2", "wait 0.5", "click UI Root/HUD/ExitButton", "wait 1", "scene");
        // Two walks to the right; the sandbox's Foos walk with friction, so they do not get far.
        Match walked = Regex.Match(HostRun.After(output, "show Scene"), @"FooPolice\(Clone\) at \(([0-9.]+), 0\.0\)");
        // The invariant culture keeps the decimal point independent of the machine's locale; 0.3
        // is a low bar because of the friction.
        Assert.True(walked.Success && float.Parse(walked.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture) >= 0.3f);
        Assert.Matches(@"FooPolice\(Clone\) at \(-[56]\.\d, 0\.0\)", HostRun.After(output, "show Scene", 2));
        // NumCommands 2 counts the two DropWalk steps made before the reload.
        Assert.Matches(@"\[analytics\] SandboxReload \{[^\n]*""label"":""MainStreet""[^\n]*""NumCommands"":2,", output);
        Assert.Equal("Scene\n", HostRun.After(output, "show Scene", 3));
        Assert.Equal("Scene\n", HostRun.After(output, "show Scene", 4));
        Assert.Matches(@"\[analytics\] SandboxEnd \{[^\n]*""label"":""MainStreet"",""value"":1,", output);
        Assert.Equal("LevelSelection", HostRun.After(output, "scene").Trim());
    }

    [Fact]
    public void TheFooPanelPlacesOnlyOwnedUnlockedFoos()
    {
        // Template2 is placed once, then clicked again after the panel reopens, and locked
        // Template3 is clicked and dragged; only the first placement should land.
        string output = InMainStreet(PlayedChapter1(), "show " + Panel + "Grid",
            "drag " + Panel + "Grid/Template2 CometSpawner", "wait 1", "click UI Root/HUD/PauseButton", "click " + Panel + "FooButton", "wait 0.5",
            "show " + Panel + "Grid/Template2", "click " + Panel + "Grid/Template2", "click " + Panel + "Grid/Template3",
            "drag " + Panel + "Grid/Template3 Ground", "wait 1", "show Scene");
        string grid = HostRun.After(output, "show " + Panel + "Grid");
        Assert.Contains("Template2 sprite=FooPolice\n", grid);
        Assert.Contains("Template1 sprite=FooConstruction_Empty\n", grid);
        // 24 stars are one short of the 25 shown on the chef's lock.
        Assert.Contains("Template3 sprite=FooChef_Locked\n    LockButton [button]\n      StarsLabel label=\"25\"", grid);
        Assert.Contains("Template2 sprite=FooPolice_Empty", HostRun.After(output, "show " + Panel + "Grid/Template2"));
        // Anchored at both ends, so the scene holds exactly the one police Foo and nothing from
        // Template3.
        Assert.Matches(@"^Scene\n  FooPolice\(Clone\) at \(-[56]\.\d, 0\.0\)\n    Model\n$", HostRun.After(output, "show Scene"));
    }

    [Fact]
    public void TheFreePoliceSavedWhileLockedIsThereOnceStarsUnlockIt()
    {
        string data = MapTests.Device();
        HostRun.Run(data, "quit");
        string prefs = Path.Combine(data, "playerprefs.json");
        // The quit run left zero stars on disk; only the escaped key form is replaced, and if it
        // is absent Replace leaves the file as it was and the check below fails.
        File.WriteAllText(prefs, Saved(data).Replace("\\\"StarsCollected\\\":0", "\\\"StarsCollected\\\":24"));
        Assert.Contains("Template2 sprite=FooPolice\n", HostRun.After(InMainStreet(data, "show " + Panel + "Grid"), "show " + Panel + "Grid"));
    }

    [Fact]
    public void BuyingAFooSpendsItsPriceAndIsRefusedWhenShortOrAtTheMaximum()
    {
        string data = PlayedChapter1();
        // One purchase from the paused sandbox; the first purchase skips the pause and add-button
        // steps because its popup is already open.
        string[] buy = { "click UI Root/HUD/PauseButton", "click " + Panel + "Grid/Template1/AddButton", "click " + AddPanel + "BuyButton", "wait 0.5" };
        // Five purchases at 10 coins take 240 down to 190 and reach the maximum of 5, after which
        // the add button is gone.
        string output = InMainStreet(data, new[] { "click " + Panel + "Grid/Template1/AddButton", "show UI Root/FooAddPanel" }
            .Concat(buy.Skip(2)).Concat(new[] { "show UI Root/HUD/CoinCounter", "show Scene" })
            .Concat(buy).Concat(buy).Concat(buy).Concat(buy).Concat(new[] { "show " + Panel + "Grid/Template1" }).ToArray());
        string popup = HostRun.After(output, "show UI Root/FooAddPanel");
        Assert.Contains("CoinCost label=\"10\"", popup);
        Assert.Contains("OwnAndMax label=\"0 / 5\"", popup);
        Assert.Contains("Label label=\"230\"", HostRun.After(output, "show UI Root/HUD/CoinCounter"));
        Assert.Contains("FooConstruction(Clone) at", HostRun.After(output, "show Scene"));
        Assert.DoesNotContain("AddButton", HostRun.After(output, "show " + Panel + "Grid/Template1"));
        Assert.Contains("\\\"CoinsCollected\\\":190", Saved(data));

        // Five coins are below the price of 10: the buy button is off, nothing is placed and the
        // saved coins stay at 5.
        string poor = PlayedChapter1(5);
        string refused = InMainStreet(poor, "click " + Panel + "Grid/Template1/AddButton", "show " + AddPanel + "BuyButton",
            "click " + AddPanel + "BuyButton", "wait 0.5", "show Scene", "show UI Root/HUD/CoinCounter");
        Assert.Contains("BuyButton [button off]", HostRun.After(refused, "show " + AddPanel + "BuyButton"));
        Assert.Equal("Scene\n", HostRun.After(refused, "show Scene"));
        Assert.Contains("Label label=\"5\"", HostRun.After(refused, "show UI Root/HUD/CoinCounter"));
        Assert.Contains("\\\"CoinsCollected\\\":5", Saved(poor));
    }

    [Fact]
    public void TheBuildingSitesSceneryAnswersTapsAndItsTimers()
    {
        // Balloons come one per 1.5 s of program time, so a second tap at once does nothing; a tap
        // pops one. The truck drops barrels, the other kind once tapped; lightning strikes every 2 s.
        string output = MapTests.OnMap(PlayedChapter1(), Sandbox(2), "wait 1", "click UI Root/HUD/PlayButton", "wait 2",
            "click BalloonSpawner", "click BalloonSpawner", "tap 0 3", "show", "click Scene/Balloon(Clone)", "click BarrelSpawner", "wait 8", "show");
        string before = HostRun.After(output, "show");
        Assert.Equal(1, MapTests.Count(before, "Balloon(Clone)"));
        Assert.Contains("Barrel(Clone) at", before);
        Assert.Contains("CometFxPrefab(Clone)", before);
        Assert.Contains("LightningFxPrefab(Clone)", before);
        string after = HostRun.After(output, "show", 2);
        Assert.DoesNotContain("Balloon(Clone)", after);
        Assert.Contains("DeleteFxPrefab(Clone)", after);
        Assert.Contains("AltBarrel(Clone) at", after);
        // Play is followed by waits of 2 s and 8 s. About ten seconds at one strike per 2 s is
        // where the bound of five comes from.
        Assert.True(MapTests.Count(after, "LightningFxPrefab(Clone)") >= 5);
    }
}
