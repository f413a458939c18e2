/*
 * Drives the game through text commands and checks the level map from the text listings that come
 * back. Device writes a fresh data folder whose saved prefs already skip the first-run survey, and
 * can add a saved inventory. OnMap puts the Play click and a one-second wait in front of a test's
 * own commands, so those commands start on the map. Each test then cuts the output after a chosen
 * command with HostRun.After and checks sprites, buttons and labels in it. Star and Count are
 * shared with OptionsTests, which builds its map checks from the same helpers.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The level map: pages and dots, mission locks and stars, the cheats, the characters, sandbox locks.</summary>
public class MapTests
{
    /// <summary>
    /// Prefix of the map's chapter containers, which hold the mission, cheat, sandbox and character
    /// buttons; OptionsTests reuses it.
    /// </summary>
    public const string Grid = "UI Root/ScrollView/Grid/";
    /// <summary>
    /// Prefs fields for a device that has had one session and skipped the survey, so Play leads to
    /// the map, not the survey.
    /// </summary>
    const string Survey = "\"SessionNumber\":1,\"skippedGenderAge\":1";

    /// <summary>A device that played once and skipped the survey, with an optional saved inventory (JSON).</summary>
    public static string Device(string inventory = null)
    {
        string data = HostRun.NewData();
        // A null inventory adds no key at all; otherwise the JSON is stored as a string value, so
        // its quotes are escaped to keep the outer prefs file valid JSON.
        string inv = inventory == null ? "" : ",\"BraneLinInventoryModelKeyv0.1\":\"" + inventory.Replace("\"", "\\\"") + "\"";
        // The survey fields always come first, and the inventory entry, when present, starts with
        // its own comma.
        File.WriteAllText(Path.Combine(data, "playerprefs.json"), "{" + Survey + inv + "}");
        return data;
    }

    /// <summary>Runs from the title to the map, then the commands.</summary>
    public static string OnMap(string data, params string[] commands)
    {
        // Two slots for the prefix, then the test's commands from index 2, so three commands make
        // a five-entry script.
        string[] all = new string[commands.Length + 2];
        all[0] = "click UI Root/Title/PlayButton";
        all[1] = "wait 1";
        commands.CopyTo(all, 2);
        return HostRun.Run(data, all);
    }

    [Fact]
    public void FreshMapOpensOnlyTheFirstMissionOnTheFirstPage()
    {
        // One run gives both the scene name and a listing of the whole UI tree.
        string output = OnMap(Device(), "scene", "show UI Root");
        Assert.Equal("LevelSelection", HostRun.After(output, "scene").Trim());
        string map = HostRun.After(output, "show UI Root");
        Star(map, "1.1", "StarEmpty");
        Star(map, "1.2", "Lock");
        // StarEmpty marks an open mission with no stars; counting it across the whole map proves
        // 1.1 is the only open one.
        Assert.Equal(1, Count(map, "sprite=StarEmpty"));
        Assert.Equal(44, Count(map, "sprite=Lock"));
        // Five page dots, one per map page.
        Assert.Equal(5, Count(map, "ScrollIndicatorButton(Clone)"));
        // Searching from the indicator node onward, one of its dot clones must show the selected
        // sprite.
        Assert.Contains("ScrollIndicatorButton(Clone) sprite=ScrollIndicatorSelected", map.Substring(map.IndexOf("ScrollIndicator\n")));
        // On the first page there is no previous page, so the button is absent from the listing
        // entirely.
        Assert.DoesNotContain("PrevPageButton", map);
        Assert.Contains("NextPageButton [button]", map);
        // The newline and four-space indent pin the label as the counter's direct child, showing
        // zero stars.
        Assert.Contains("StarCounter\n    Label label=\"0\"", map);
    }

    [Fact]
    public void PageButtonsMoveTheSelectedDot()
    {
        // Next, Next, Prev leaves the map on the second page.
        string output = OnMap(Device(), "click UI Root/NextPageButton", "click UI Root/NextPageButton",
            "click UI Root/PrevPageButton", "show UI Root/ScrollIndicator", "show UI Root/PrevPageButton");
        string dots = HostRun.After(output, "show UI Root/ScrollIndicator");
        string[] lines = dots.Trim().Split('\n');
        Assert.Contains("ScrollIndicatorSelected", lines[2]);
        Assert.Contains("PrevPageButton [button]", HostRun.After(output, "show UI Root/PrevPageButton"));
    }

    [Fact]
    public void HoldingAChapterCornerOpensItsMissions()
    {
        // A one-second hold is too short and leaves chapter 2 locked; the two-second hold unlocks
        // it and raises a popup.
        string output = OnMap(Device(), "hold " + Grid + "Chapter2/UnlockCheatButton 1", "show " + Grid + "Chapter2",
            "hold " + Grid + "Chapter2/UnlockCheatButton 2", "show UI Root/PopupPrefab(Clone)", "show " + Grid + "Chapter2");
        // The first Chapter2 listing, after the short hold, still shows all eight missions locked.
        Assert.Equal(8, Count(HostRun.After(output, "show " + Grid + "Chapter2"), "sprite=Lock"));
        Assert.Contains("Chapter 2 unlocked.", HostRun.After(output, "show UI Root/PopupPrefab(Clone)"));
        // The second Chapter2 listing, after the long hold, shows the same eight missions open
        // with empty stars.
        string chapter = HostRun.After(output, "show " + Grid + "Chapter2", 2);
        Assert.Equal(8, Count(chapter, "sprite=StarEmpty"));
        Assert.DoesNotContain("sprite=Lock", chapter);
    }

    [Fact]
    public void PickingAnOpenMissionLoadsItsOpeningComic()
    {
        string button = Grid + "Chapter1/Mission1.1";
        string output = OnMap(Device(), "show " + button, "click " + button, "wait 1", "scene");
        Assert.Contains("Mission1.1 [button]", HostRun.After(output, "show " + button));
        Assert.Equal("Comic", HostRun.After(output, "scene").Trim());
    }

    [Fact]
    public void SavedProgressIsPatchedAndTheMapStartsAtTheLatestChapter()
    {
        // Missions 1.1 to 1.7 saved with three stars each and 1.8 with two.
        string done = "\"Tutorial_1_1\":3,\"Tutorial_1_2\":3,\"Tutorial_1_3\":3,\"Tutorial_1_4\":3,\"Tutorial_1_5\":3,\"Tutorial_1_6\":3,\"Tutorial_1_7\":3,\"Tutorial_1_8\":2";
        string output = OnMap(Device("{\"StarsCollected\":12,\"CoinsCollected\":30,\"MissionsCompleted\":{" + done + "}}"),
            "show UI Root");
        // Loading the saved inventory logs a patch message before the map is drawn.
        Assert.Contains("Patched inventory!", output);
        string map = HostRun.After(output, "show UI Root");
        // 1.8 shows its saved two stars, 2.1 opens because 1.8 was cleared, and 2.2 stays locked.
        Star(map, "1.8", "TwoStar");
        Star(map, "2.1", "StarEmpty");
        Star(map, "2.2", "Lock");
        // The map starts on page two, the chapter of 2.1, so the second dot is selected and the
        // back button appears.
        string[] dots = map.Substring(map.IndexOf("  ScrollIndicator\n")).Split('\n');
        Assert.Contains("ScrollIndicatorSelected", dots[2]);
        Assert.Contains("PrevPageButton [button]", map);
        // The counters show the saved StarsCollected and CoinsCollected values, 12 and 30, not a
        // sum of the mission entries.
        Assert.Contains("StarCounter\n    Label label=\"12\"", map);
        Assert.Contains("CoinCounter\n    Label label=\"30\"", map);
    }

    [Fact]
    public void SandboxLocksOpenWithEnoughStarsAndTheNinjaSwapsItsArt()
    {
        // With 10 saved stars, chapter 2's sandbox is already open while chapter 3's stays locked.
        string output = OnMap(Device("{\"StarsCollected\":10}"), "show " + Grid + "Chapter2/SandboxButton",
            "show " + Grid + "Chapter3/SandboxButton", "click " + Grid + "Chapter3/FooNinja", "show " + Grid + "Chapter3/SandboxButton",
            "click " + Grid + "Chapter1/FooPolice", "scene");
        Assert.DoesNotContain("Lock", HostRun.After(output, "show " + Grid + "Chapter2/SandboxButton"));
        string locked = HostRun.After(output, "show " + Grid + "Chapter3/SandboxButton");
        // The locked sandbox is listed as an off button whose label gives the 15 stars it needs.
        Assert.Contains("SandboxButton [button off]", locked);
        Assert.Contains("StarLabel label=\"15\"", locked);
        Assert.DoesNotContain("AltArt", locked);
        // Tapping the chapter 3 character swaps the art on the sandbox button.
        Assert.Contains("AltArt", HostRun.After(output, "show " + Grid + "Chapter3/SandboxButton", 2));
        // Tapping the chapter 1 character leaves the game on the map.
        Assert.Equal("LevelSelection", HostRun.After(output, "scene").Trim());
    }

    [Fact]
    public void LongPressOnTheCornerLoadsTheTitleDirectly()
    {
        // As with the chapter cheat, one second is too short and two seconds load the title.
        string output = OnMap(Device(), "hold UI Root/HomeShortcut 1", "scene", "hold UI Root/HomeShortcut 2", "scene");
        Assert.Equal("LevelSelection", HostRun.After(output, "scene").Trim());
        Assert.Equal("GameTitle", HostRun.After(output, "scene", 2).Trim());
        // From the long press onward no loading screen is shown, so the title is loaded without
        // one.
        Assert.DoesNotContain("Screen:Loading", output.Substring(output.IndexOf("> hold UI Root/HomeShortcut 2")));
    }

    /// <summary>The mission's button shows that star sprite (its button is on once its scene exists).</summary>
    internal static void Star(string map, string mission, string sprite)
    {
        // Regex.Escape keeps the dot in "1.1" literal; the trailing newline makes the sprite name
        // match exactly, so StarEmpty cannot match a longer name.
        Assert.Matches("Mission" + Regex.Escape(mission) + @" \[button( off)?\]\n +Star sprite=" + sprite + "\n", map);
    }

    internal static int Count(string text, string part)
    {
        int n = 0;
        // Each search restarts one character after the last hit, so overlapping hits count: "aa"
        // occurs twice in "aaa".
        for (int i = text.IndexOf(part); i >= 0; i = text.IndexOf(part, i + 1))
        {
            n++;
        }
        return n;
    }
}
