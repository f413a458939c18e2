/*
 * Exercises the parent-facing services by scripting the game host. ThroughGate gets past a
 * parental gate by running the same script twice: first to read the multiplication question, then
 * to tap the matching answer. It therefore depends on each run reaching the gate in the same
 * state. The other tests read the printed "[analytics]" and "[url]" lines, the counters and the
 * preferences after a run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The newsletter, the Hour of Code panel, the unlock menu, the editor keys, analytics and the install ping.</summary>
public class ServicesTests
{
    const string Gate = "UI Root/ParentGate(Clone)";
    const string Popup = "UI Root/ParentPopup(Clone)";
    const string Generic = "UI Root/PopupPrefab(Clone)";
    const string Accept = "click " + Generic + "/Panel/AcceptButton";
    const string Hoc = "click " + MapTests.Grid + "Chapter5/HOCPanel/";
    const string Row = "UI Root/CodeEditor/Scroll View/Grid/EventLink(Tap)/CommandSlot";
    /// <summary>
    /// From the title, past the gender and age panel, to the comic.
    /// </summary>
    static readonly string[] ToComic = { "click UI Root/Title/PlayButton", "wait 1", "click UI Root/GenderAgePanel/SkipButton", "wait 1" };

    /// <summary>
    /// On the map, runs the commands that open a parental gate and reads its question; the run
    /// repeats exactly, so a second run, the same up to the gate, answers it right and goes on.
    /// </summary>
    static string ThroughGate(string[] before, params string[] after)
    {
        string first = MapTests.OnMap(MapTests.Device(), before.Concat(new[] { "show " + Gate + "/Panel" }).ToArray());
        string gate = HostRun.After(first, "show " + Gate + "/Panel");
        Match q = Regex.Match(gate, @"QuestionLabel label=""(\d+) X (\d+) = \?""");
        // For a question "6 X 7 = ?" the product is "42", and the answer button whose label equals
        // it gives the digit in its name; First throws if no label matches.
        string product = (int.Parse(q.Groups[1].Value) * int.Parse(q.Groups[2].Value)).ToString();
        string index = Regex.Matches(gate, @"Answer(\d) \[button\]\n +Label label=""(\d+)""").First(m => m.Groups[2].Value == product).Groups[1].Value;
        string output = MapTests.OnMap(MapTests.Device(), before.Concat(new[] { "click " + Gate + "/Panel/Answer" + index, "wait 1" }).Concat(after).ToArray());
        // A step naming a missing object prints "no object at", so this catches a run that strayed
        // from the first one.
        Assert.DoesNotContain("no object at", output);
        return output;
    }

    static string Subscribe(string email)
    {
        // Steps are joined by newlines for the caller to split; each submit is followed by reading
        // and accepting the generic popup that reports the result.
        return "type " + Popup + "/InfoContainer/EmailTextInput " + email + "\nclick " + Popup + "/InfoContainer/SubmitButton\nwait 0.5\nshow " + Generic + "\n" + Accept;
    }

    [Fact]
    public void TheParentPopupSubscribesAnAddressOnceAndRefusesBadOnes()
    {
        // The same address is sent twice, differing only in letter case, and is reported already
        // subscribed the second time. The third address passes the popup's check. The last, with
        // no "@", gets only an ErrorLabel, so just three EmailSubscribe events are sent.
        string output = ThroughGate(new[] { "click UI Root/Options/ParentButton", "wait 1" },
            (Subscribe("parent@mail.example") + "\n" + Subscribe("Parent@mail.example") + "\n" + Subscribe("parent@.example") + "\n" +
            "type " + Popup + "/InfoContainer/EmailTextInput nobody\nclick " + Popup + "/InfoContainer/SubmitButton\nshow " + Popup + "/InfoContainer").Split('\n'));
        Assert.Contains("TitleLabel label=\"Success!\"", HostRun.After(output, "show " + Generic, 1));
        Assert.Contains("You are already subscribed to this list.", HostRun.After(output, "show " + Generic, 2));
        // The popup's own check lets "parent@.example" through; the list refuses it.
        Assert.Contains("Subscription Error", HostRun.After(output, "show " + Generic, 3));
        Assert.Contains("Error: 502", HostRun.After(output, "show " + Generic, 3));
        Assert.Contains("ErrorLabel", HostRun.After(output, "show " + Popup + "/InfoContainer"));
        Assert.Equal(3, MapTests.Count(output, "[analytics] EmailSubscribe"));
    }

    [Fact]
    public void TheHourOfCodeButtonsWaitForTheGateThenReachTheirServices()
    {
        // Twitter and Facebook are tapped while locked and their gates closed; the certificate's
        // gate is the one ThroughGate answers, after which all three buttons are tapped again.
        string output = ThroughGate(new[] { "click UI Root/HOCButton", "wait 1", "show UI Root/ScrollIndicator",
            Hoc + "TwitterButton", "click " + Gate + "/Panel/CloseButton", "wait 1", Hoc + "FacebookButton", "click " + Gate + "/Panel/CloseButton", "wait 1",
            Hoc + "CertificateButton", "wait 0.5" },
            "click " + Popup + "/CloseButton", Hoc + "CertificateButton", Hoc + "TwitterButton", Hoc + "FacebookButton");
        string[] dots = HostRun.After(output, "show UI Root/ScrollIndicator").Trim().Split('\n');
        Assert.Contains("ScrollIndicatorSelected", dots[5]);
        // Everything printed before the answer tap; ThroughGate always adds that tap, so IndexOf
        // finds it, and no service may have been reached up to there.
        string locked = output.Substring(0, output.IndexOf("/Panel/Answer"));
        Assert.DoesNotContain("[url]", locked);
        Assert.DoesNotContain("[analytics] Tweet", locked);
        Assert.Contains("[analytics] GetHOCCertificate", output);
        Assert.Contains("[url] http://code.org/api/hour/finish\n", output);
        Assert.Contains("[analytics] Tweet", output);
        Assert.Contains("[url] twitter://post?message=I%20just%20completed%20the%20%23HourOfCode", output);
        Assert.Contains("[analytics] FBFeed", output);
        Assert.Contains("[url] http://www.facebook.com/dialog/feed?app_id=", output);
    }

    [Fact]
    public void TheUnlockMenuCompletesChaptersAndUnlocksAll()
    {
        // Chapter 2 is completed from the unlock menu and the map is read. The unlock menu is then
        // reached again after the home shortcut hold, and everything is unlocked before the
        // preferences are printed.
        string output = HostRun.Run(MapTests.Device(), "click UI Root/MainMenu/UnlockButton", "wait 1", "scene",
            "click UI Root/UnlockMenu/CompleteChapter2Button", "wait 0.5", "show " + Generic, Accept, "wait 0.5",
            "click UI Root/UnlockMenu/BackButton", "wait 1", "click UI Root/MainMenu/MissionButton", "wait 1", "show UI Root",
            "hold UI Root/HomeShortcut 2", "click UI Root/MainMenu/UnlockButton", "wait 1",
            "click UI Root/UnlockMenu/UnlockAllButton", "wait 0.5", "show " + Generic, "prefs");
        Assert.Equal("UnlockMenu", HostRun.After(output, "scene").Trim());
        Assert.Contains("TitleLabel label=\"Chapter 2 Unlocked\"", HostRun.After(output, "show " + Generic));
        Assert.Contains("[analytics] UnlockChapter2", output);
        string map = HostRun.After(output, "show UI Root");
        // Sixteen three-star missions with 2.8 among them, while 3.1 is open with no stars and 3.2
        // is still locked.
        Assert.Equal(16, MapTests.Count(map, "sprite=ThreeStar"));
        MapTests.Star(map, "2.8", "ThreeStar");
        MapTests.Star(map, "3.1", "StarEmpty");
        MapTests.Star(map, "3.2", "Lock");
        Assert.True(int.Parse(Regex.Match(map, @"CoinCounter\n +Label label=""(\d+)""").Groups[1].Value) >= 40);
        Assert.Contains("TitleLabel label=\"Unlocked!\"", HostRun.After(output, "show " + Generic, 2));
        string prefs = HostRun.After(output, "prefs");
        Assert.Contains("\"CoinsCollected\":1000", prefs);
        Assert.Contains("\"ConditionalAvailable\":true", prefs);
        Assert.Contains("\"Chapter_5_10\":3", prefs);
        // No mission entry may be saved under the key "None".
        Assert.DoesNotContain("\"None\":", prefs);
    }

    [Fact]
    public void EditorKeysActOnlyInTheEditorAndSpaceSkipsTheComic()
    {
        string[] keys = ToComic.Concat(new[] { "key Space", "wait 1", "scene", "key U", "key S", "key C", "key P",
            "click UI Root/HUD/ExitButton", "wait 1", "show UI Root/StarCounter", "show UI Root/CoinCounter" }).ToArray();
        // The same keys run once in the editor and once as a player build, each on fresh data.
        string editor = HostRun.Run(HostRun.NewData(), HostRun.Editor, keys);
        string player = HostRun.Run(HostRun.NewData(), keys);
        Assert.Equal("Level1.1", HostRun.After(editor, "scene").Trim());
        Assert.Equal("Level1.1", HostRun.After(player, "scene").Trim());
        // U: every mission at 3 stars on top of 1000 stars, and 1000 coins; then S and C add one each.
        Assert.Contains("label=\"1136\"", HostRun.After(editor, "show UI Root/StarCounter"));
        Assert.Contains("label=\"1001\"", HostRun.After(editor, "show UI Root/CoinCounter"));
        // The player build ignores the keys and both counters stay at zero.
        Assert.Contains("label=\"0\"", HostRun.After(player, "show UI Root/StarCounter"));
        Assert.Contains("label=\"0\"", HostRun.After(player, "show UI Root/CoinCounter"));
        Assert.DoesNotContain("Exception", editor);
    }

    [Fact]
    public void AMissionRunSendsItsAnalyticsWithTheirProperties()
    {
        string output = HostRun.Run(HostRun.NewData(), ToComic.Concat(new[] { "click UI Root/Comic/SkipButton", "wait 1", "click Scene/Foo",
            "drag \"UI Root/CodeLibrary/Scroll View/Grid/Tile_Walk\" \"" + Row + "\"", "click Scene/Foo", "wait 5", "quit" }).ToArray());
        string[] order = { "AppInstall {", "AppOpen {\"SessionNumber\":1,\"category\":\"All\",\"platform\":\"OSXPlayer\"", "Screen:GameTitle",
            "Screen:Level1.1", "MissionComplete {\"category\":\"mission\",\"label\":\"Level1.1\"", "AppPause {", "AppClose {" };
        // Each search starts where the previous line was found, so the lines must appear in this
        // order; the line itself is the failure message.
        int at = 0;
        foreach (string line in order)
        {
            at = output.IndexOf("[analytics] " + line, at, StringComparison.Ordinal);
            Assert.True(at >= 0, line);
        }
        // At least one command was counted for the three-star run.
        Assert.Matches("MissionComplete .*\"NumStars\":3,\"NumCommands\":[1-9]", output);
    }

    [Fact]
    public void TheFacebookInstallIsRegisteredOnIOSOnly()
    {
        // Setting GAME_PLATFORM to an iOS player makes the install record appear in the
        // preferences; a default run prints none.
        Dictionary<string, string> iPhone = new Dictionary<string, string> { { "GAME_PLATFORM", "IPhonePlayer" } };
        Assert.Contains("facebook_install = 1", HostRun.After(HostRun.Run(HostRun.NewData(), iPhone, "prefs"), "prefs"));
        Assert.DoesNotContain("facebook_install", HostRun.Run(HostRun.NewData(), "prefs"));
    }
}
