/*
 * Checks the main menu, the music and language buttons, the parental gate and the parent popup
 * with its progress reset. Most tests go through MapTests.Device and MapTests.OnMap, so they start
 * on the map. AnswerGate makes two runs with the same commands up to the gate: the first reads the
 * gate's multiplication question and finds the button holding the product, and the second clicks
 * that button or a different one, then goes on with the test's own commands. The tests read popup
 * listings, analytics lines and prefs from the output to check what opened, closed or was reset.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The main menu, music and language, the parental gate, the parent popup and its reset.</summary>
public class OptionsTests
{
    const string Gate = "UI Root/ParentGate(Clone)";
    const string Popup = "UI Root/ParentPopup(Clone)";
    const string Generic = "UI Root/PopupPrefab(Clone)";
    /// <summary>
    /// Opens the gate from the options panel and waits for it to appear.
    /// </summary>
    static readonly string[] OpenGate = { "click UI Root/Options/ParentButton", "wait 1" };

    /// <summary>
    /// The gate's question is random but the run repeats exactly, so a first run reads the question
    /// and the second, the same up to the gate, answers: right, or else with another button.
    /// </summary>
    static string AnswerGate(bool right, params string[] after)
    {
        // First run: open the gate and list it to read the question.
        string first = MapTests.OnMap(MapTests.Device(), OpenGate.Concat(new[] { "show " + Gate }).ToArray());
        string gate = HostRun.After(first, "show " + Gate);
        // The question reads as two factors, "a X b = ?"; their product is the right answer.
        Match q = Regex.Match(gate, @"QuestionLabel label=""(\d+) X (\d+) = \?""");
        int product = int.Parse(q.Groups[1].Value) * int.Parse(q.Groups[2].Value);
        // Finds the Answer button whose label holds the product and turns its single-digit suffix
        // into an index.
        int index = Regex.Matches(gate, @"Answer(\d) \[button\]\n +Label label=""(\d+)""")
            .First(m => int.Parse(m.Groups[2].Value) == product).Groups[1].Value[0] - '0';
        // A wrong answer moves one button on, wrapping with modulo 5, so index 4 becomes Answer0;
        // it is never the right button.
        string click = "click " + Gate + "/Panel/Answer" + (right ? index : (index + 1) % 5);
        string output = MapTests.OnMap(MapTests.Device(), OpenGate.Concat(new[] { click, "wait 1" }).Concat(after).ToArray());
        // Fails if the clicked path or any later one did not exist in the second run.
        Assert.DoesNotContain("no object at", output);
        return output;
    }

    [Fact]
    public void MissionsButtonGoesToTheMapAndGuestsSeeNoCheats()
    {
        // Runs straight from the title without OnMap, so the main menu's Missions button is what
        // reaches the map.
        string output = HostRun.Run(MapTests.Device(), "show UI Root", "click UI Root/MainMenu/MissionButton", "wait 1", "scene");
        Assert.DoesNotContain("DevCheatsBtn", HostRun.After(output, "show UI Root"));
        Assert.Equal("LevelSelection", HostRun.After(output, "scene").Trim());
    }

    [Fact]
    public void MusicToggleHoldsAcrossScenes()
    {
        // The mute button on the options panel and the map's music button are toggled in turn,
        // each read back after its click.
        string output = MapTests.OnMap(MapTests.Device(), "click UI Root/Options/MuteButton", "show UI Root/Options/MuteButton",
            "click UI Root/MusicButton", "show UI Root/MusicButton", "click UI Root/Options/MuteButton", "show UI Root/Options/MuteButton");
        Assert.Contains("sprite=MusicIconOff", HostRun.After(output, "show UI Root/Options/MuteButton"));
        Assert.Contains("sprite=MusicIconOff", HostRun.After(output, "show UI Root/MusicButton"));
        // The trailing space matches the on sprite and not "MusicIconOff".
        Assert.Contains("sprite=MusicIcon ", HostRun.After(output, "show UI Root/Options/MuteButton", 2));
    }

    [Fact]
    public void LanguageButtonCyclesThroughTheLanguagesAndWraps()
    {
        // A fresh device with no saved prefs; each press changes the saved language.
        string output = HostRun.Run(HostRun.NewData(), "click UI Root/Options/LanguageButton", "prefs",
            "click UI Root/Options/LanguageButton", "prefs");
        Assert.Contains("Language = Spanish", HostRun.After(output, "prefs"));
        // The second press returns to English.
        Assert.Contains("Language = English", HostRun.After(output, "prefs", 2));
    }

    [Fact]
    public void GateClosesOnAWrongAnswer()
    {
        // A wrong answer closes the gate without opening the popup or logging the gate open.
        string output = AnswerGate(false, "show UI Root");
        string ui = HostRun.After(output, "show UI Root");
        Assert.DoesNotContain("ParentGate", ui);
        Assert.DoesNotContain("ParentPopup", ui);
        Assert.DoesNotContain("ParentalGateOpen", output);
    }

    [Fact]
    public void GateOpensTheParentPopupWithItsTabsAndLinks()
    {
        // The popup opens on its Info tab; then the Settings tab and the Info tab's About button
        // are tried.
        string output = AnswerGate(true, "show " + Popup, "click " + Popup + "/SettingsTab", "show " + Popup,
            "click " + Popup + "/InfoTab", "click " + Popup + "/InfoContainer/AboutButton", "wait 0.1", "show UI Root");
        Assert.Contains("[analytics] ParentalGateOpen", output);
        string info = HostRun.After(output, "show " + Popup);
        Assert.Contains("InfoContainer", info);
        // The Info tab shows only its own container and no Account tab.
        Assert.DoesNotContain("SettingsContainer", info);
        Assert.DoesNotContain("AccountTab", info);
        string settings = HostRun.After(output, "show " + Popup, 2);
        Assert.DoesNotContain("InfoContainer", settings);
        // The Settings tab shows a version label beginning with "Build" and a digit.
        Assert.Matches(@"VersionLabel label=""Build \d", settings);
        // About opens a link, logged by the host, and closes the popup.
        Assert.Contains("[url] http://learnapp.example/about/", output);
        Assert.DoesNotContain("ParentPopup", HostRun.After(output, "show UI Root"));
    }

    [Fact]
    public void ConfirmPopupCancelsOnCloseAndRunsItsActionOnOk()
    {
        string reset = "click " + Popup + "/SettingsContainer/ResetButton";
        // Reset is tried twice: first cancelled with Close, then confirmed with Accept, and a
        // second Accept dismisses the "Reset Complete!" popup.
        string output = AnswerGate(true, "click " + Popup + "/SettingsTab", reset, "wait 0.5", "show " + Generic,
            "click " + Generic + "/Panel/CloseButton", "wait 0.5", "show UI Root", reset, "wait 0.5",
            "click " + Generic + "/Panel/AcceptButton", "wait 0.5", "show " + Generic, "click " + Generic + "/Panel/AcceptButton", "wait 0.5", "show UI Root");
        Assert.Contains("TitleLabel label=\"Reset Progress?\"", HostRun.After(output, "show " + Generic));
        Assert.DoesNotContain("PopupPrefab", HostRun.After(output, "show UI Root"));
        // Only the confirmed reset logs the event, once.
        Assert.Equal(1, MapTests.Count(output, "[analytics] ResetProgress"));
        // IndexOf finds the first Accept click, the confirm, so the event is logged only after it.
        Assert.True(output.IndexOf("[analytics] ResetProgress") > output.IndexOf("> click " + Generic + "/Panel/AcceptButton"));
        Assert.Contains("TitleLabel label=\"Reset Complete!\"", HostRun.After(output, "show " + Generic, 2));
        Assert.DoesNotContain("PopupPrefab", HostRun.After(output, "show UI Root", 2));
    }

    [Fact]
    public void ResetProgressLocksTheMapAgainAndAsksTheSurveyAgain()
    {
        // Unlock chapter 2 with the cheat, reset progress, go back to the title through the corner
        // shortcut, then press Play.
        string output = AnswerGate(true, "hold " + MapTests.Grid + "Chapter2/UnlockCheatButton 2", "click " + Generic + "/Panel/AcceptButton",
            "click " + Popup + "/SettingsTab", "click " + Popup + "/SettingsContainer/ResetButton", "wait 0.5",
            "click " + Generic + "/Panel/AcceptButton", "wait 0.5", "click " + Generic + "/Panel/AcceptButton",
            "hold UI Root/HomeShortcut 2", "click UI Root/Title/PlayButton", "wait 1", "scene",
            "click UI Root/GenderAgePanel/SkipButton", "wait 1", "show UI Root");
        // After the reset, Play goes to the survey again instead of the map.
        Assert.Equal("GenderAgeMenu", HostRun.After(output, "scene").Trim());
        string map = HostRun.After(output, "show UI Root");
        MapTests.Star(map, "1.1", "StarEmpty");
        // The reset removed the chapter 2 unlock, so mission 1.1 is once more the only open
        // mission.
        Assert.Equal(1, MapTests.Count(map, "sprite=StarEmpty"));
    }
}
