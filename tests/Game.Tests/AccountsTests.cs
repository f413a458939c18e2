/*
 * Drives the game end to end through HostRun: each Run replays a list of text steps (click, type,
 * drag, wait, show, prefs, scene, offline, online) against a data folder from NewData, and returns
 * output that the asserts search after a chosen step. The folder keeps the stored classes,
 * session.json and playerprefs.json between runs. A test can therefore play several sessions in
 * turn, editing or deleting those files in between to log a user out, mimic a second device or
 * grant a role. The Register, Login and CreateChild helpers build step lists that Script combines
 * into one script.
 */
using static HostRun;
using System.IO;
using Xunit;

/// <summary>Parent accounts and child profiles on the Parse stand-in.</summary>
public class AccountsTests
{
    /// <summary>
    /// Prefixes for the popups' panels. Each names the clone that a popup adds under UI Root, so
    /// steps built on one work only while that popup is open.
    /// </summary>
    const string Reg = "UI Root/RegisterPrefab(Clone)/Panel/";
    const string Log = "UI Root/LoginPrefab(Clone)/Panel/";
    const string Choose = "UI Root/ChooseChildPrefab(Clone)/Panel/";
    const string Create = "UI Root/CreateChildPrefab(Clone)/Panel/";

    /// <summary>
    /// Clicks open (the title's register button unless a caller passes another, as the badge test
    /// does with the guest panel's), fills user name, password and email, then submits.
    /// </summary>
    static string[] Register(string name, string password, string email, string open = "UI Root/Title/RegisterButton")
    {
        return new[] { "click " + open, "type " + Reg + "UsernameInput " + name,
            "type " + Reg + "PasswordInput " + password, "type " + Reg + "EmailInput " + email, "click " + Reg + "RegisterButton" };
    }

    /// <summary>
    /// Expects the login popup to be open already, so every caller clicks the title's LoginButton
    /// first.
    /// </summary>
    static string[] Login(string name, string password)
    {
        return new[] { "type " + Log + "UsernameInput " + name, "type " + Log + "PasswordInput " + password, "click " + Log + "LoginButton" };
    }

    /// <summary>
    /// Clicks that slot in the open child chooser, so callers run it right after Register or the
    /// Profiles button. It then names the child, changes the icon once, creates the child and waits
    /// one second before later steps.
    /// </summary>
    static string[] CreateChild(int slot, string name)
    {
        return new[] { "click " + Choose + "Child" + slot, "type " + Create + "DisplayNameInput " + name,
            "click " + Create + "ChildProfilePanel/ChangeIconButton", "click " + Create + "CreateButton", "wait 1" };
    }

    /// <summary>The server's keeper gives every user the developer's role (UserRole roleId 10).</summary>
    static void MakeDevelopers(string data)
    {
        string parse = Path.Combine(data, "parse");
        // Overwrites the whole UserRole class with one record, dev1, which the pointer spliced in
        // below refers to.
        File.WriteAllText(Path.Combine(parse, "UserRole.json"), "{\"dev1\": {\"objectId\": \"dev1\", \"name\": \"developer\", \"roleId\": 10}}");
        string users = File.ReadAllText(Path.Combine(parse, "_User.json"));
        // String.Replace hits every "isDevice" key, so each user gets a role pointer ahead of it:
        // "isDevice": false becomes "role": {...dev1}, "isDevice": false. This needs the file an
        // earlier run wrote, with that exact key text.
        users = users.Replace("\"isDevice\"", "\"role\": {\"__type\": \"Pointer\", \"className\": \"UserRole\", \"objectId\": \"dev1\"}, \"isDevice\"");
        File.WriteAllText(Path.Combine(parse, "_User.json"), users);
    }

    [Fact]
    public void RegisteredParentsChildKeepsItsStarsOnANewDevice()
    {
        // Every later run in this test reuses the folder, which carries the session, prefs and
        // store across runs.
        string data = HostRun.NewData();
        // First session: register, create the child in slot 0, skip the gender/age panel and
        // comic, drag the Walk tile into the Tap event's command slot between two clicks on
        // Scene/Foo, wait five seconds, then dump the prefs.
        string first = HostRun.Run(data, Script(Register("parent1", "secret1", "p1@example.org"), CreateChild(0, "Ada"),
            new[] { "show UI Root", "click UI Root/MainMenu/MissionButton", "wait 1", "click UI Root/GenderAgePanel/SkipButton", "wait 1",
                "click UI Root/Comic/SkipButton", "wait 1", "click Scene/Foo",
                "drag \"UI Root/CodeLibrary/Scroll View/Grid/Tile_Walk\" \"UI Root/CodeEditor/Scroll View/Grid/EventLink(Tap)/CommandSlot\"",
                "click Scene/Foo", "wait 5", "prefs" }));
        Assert.Contains("DisplayName label=\"Ada\"", HostRun.After(first, "show UI Root"));
        // A freshly registered parent has no role yet, so the cheats button must be absent.
        Assert.DoesNotContain("DevCheatsBtn", HostRun.After(first, "show UI Root"));
        // Prefs print as compact JSON ("Tutorial_1_1":3) while the store files are indented
        // ("Tutorial_1_1": 3), which is why the spacing differs from the assert on the store
        // below.
        Assert.Contains("\"Tutorial_1_1\":3", HostRun.After(first, "prefs"));
        // The registered parent is a full account. The offline guest test is where the store gets
        // "isDevice": true instead.
        Assert.Contains("\"isDevice\": false", Store(data, "_User").ToString());
        Assert.Contains("\"displayName\": \"Ada\"", Store(data, "ChildProfile").ToString());

        // Choosing Ada again syncs her stars to the store; a developer (the role set in the store) logs out.
        MakeDevelopers(data);
        // No login steps: the session.json left by the first run keeps the parent signed in. With
        // the role now granted, DevCheatsBtn appears, and its logout ends the session.
        string second = HostRun.Run(data, "click UI Root/Title/ProfilesButton", "wait 1", "show UI Root",
            "click UI Root/DevCheatsBtn", "click UI Root/DevCheatPanel/LogoutParseUserButton");
        Assert.Contains("DevCheatsBtn [button]", HostRun.After(second, "show UI Root"));
        Assert.Contains("\"Tutorial_1_1\": 3", Store(data, "ChildProfile").ToString());
        Assert.False(File.Exists(Path.Combine(data, "parse", "session.json")));

        // Another device: the login rules, then Ada's stars come from the store.
        File.Delete(Path.Combine(data, "playerprefs.json"));
        // Three logins in one run. "par" has 3 characters and breaks the 4-to-32 rule, the wrong
        // password gets the generic failure, and only the third reaches the chooser.
        string third = HostRun.Run(data, Script(new[] { "click UI Root/Title/LoginButton" },
            Login("par", "secret1"), new[] { "show " + Log + "ErrorLabel" },
            Login("parent1", "wrong12"), new[] { "show " + Log + "ErrorLabel" },
            Login("parent1", "secret1"), new[] { "show " + Choose + "Child0", "click " + Choose + "Child0", "wait 1", "scene", "prefs" }));
        Assert.Contains("Usernames must be 4 to 32 characters long.", HostRun.After(third, "show " + Log + "ErrorLabel"));
        // The 2 selects the second ErrorLabel display, the one after the wrong password.
        Assert.Contains("Login failed. Please check your username and password.", HostRun.After(third, "show " + Log + "ErrorLabel", 2));
        Assert.Contains("NameLabel label=\"Ada\"", third);
        // Choosing a child loads the title again (J04): its scene objects wake anew.
        Assert.Contains("LoginController Awake", HostRun.After(third, "wait 1"));
        Assert.Equal("GameTitle", HostRun.After(third, "scene").Trim());
        string prefs = HostRun.After(third, "prefs");
        // The prefs file was deleted before this run, so these values were rebuilt from the store
        // after the child was chosen.
        Assert.Contains("\"Tutorial_1_1\":3", prefs);
        Assert.Contains("\"displayName\":\"Ada\"", prefs);
    }

    /// <summary>A device that remembers its child picks that child at once, from the login and from Profiles: no chooser opens.</summary>
    [Fact]
    public void TheRememberedChildIsPickedWithoutTheChooser()
    {
        string data = HostRun.NewData();
        HostRun.Run(data, Script(Register("parent5", "secret5", "p5@example.org"), CreateChild(0, "Di")));
        // Only the session is dropped and playerprefs stay, so the device still remembers the
        // child when the parent logs in again.
        File.Delete(Path.Combine(data, "parse", "session.json"));
        string login = HostRun.Run(data, Script(new[] { "click UI Root/Title/LoginButton" }, Login("parent5", "secret5"),
            new[] { "show UI Root", "wait 1", "show UI Root/ChildProfilePanel" }));
        // This show runs straight after login, before any wait, so the chooser must never have
        // opened.
        Assert.DoesNotContain("ChooseChildPrefab(Clone)", HostRun.After(login, "show UI Root"));
        Assert.Contains("DisplayName label=\"Di\"", HostRun.After(login, "show UI Root/ChildProfilePanel"));
        // No login steps here: the session saved by the previous run is still in the folder.
        string profiles = HostRun.Run(data, "click UI Root/Title/ProfilesButton", "show UI Root");
        Assert.DoesNotContain("ChooseChildPrefab(Clone)", HostRun.After(profiles, "show UI Root"));
        Assert.DoesNotContain("WaitingPrefab", HostRun.After(profiles, "show UI Root"));
    }

    [Fact]
    public void RegisterRefusesBadInputAndATakenName()
    {
        string data = HostRun.NewData();
        // Registers taken1 in a run of its own, so the store already holds that name for the last
        // attempt.
        HostRun.Run(data, Register("taken1", "secret1", "t@example.org"));
        // Each list edits a field and submits again. A type step replaces the field's text, which
        // is why abcdefg as the password turns the first error into the second. In order: short
        // has 5 characters, below 6; abcdefg equals the user name, and although the email is still
        // empty the error names the password, so that rule runs first; a@b fails the email check;
        // taken1 with valid fields fails only on the taken name.
        string[] steps = Script(new[] { "click UI Root/Title/RegisterButton" },
            new[] { "type " + Reg + "UsernameInput abcdefg", "type " + Reg + "PasswordInput short", "click " + Reg + "RegisterButton", "show " + Reg + "ErrorLabel" },
            new[] { "type " + Reg + "PasswordInput abcdefg", "click " + Reg + "RegisterButton", "show " + Reg + "ErrorLabel" },
            new[] { "type " + Reg + "PasswordInput secret1", "type " + Reg + "EmailInput a@b", "click " + Reg + "RegisterButton", "show " + Reg + "ErrorLabel" },
            new[] { "type " + Reg + "UsernameInput taken1", "type " + Reg + "EmailInput new@example.org", "click " + Reg + "RegisterButton", "show " + Reg + "ErrorLabel" });
        string output = HostRun.Run(data, steps);
        string show = "show " + Reg + "ErrorLabel";
        // The index selects which ErrorLabel display to search, counting from 1.
        Assert.Contains("Passwords must be 6 to 32 characters long.", HostRun.After(output, show, 1));
        Assert.Contains("Your password cannot be the same as your username.", HostRun.After(output, show, 2));
        Assert.Contains("Please enter a valid email address.", HostRun.After(output, show, 3));
        Assert.Contains("Registration failed.", HostRun.After(output, show, 4));
    }

    [Fact]
    public void LoginPopupLeadsToFacebookResetAndRegister()
    {
        string data = HostRun.NewData();
        HostRun.Run(data, Register("parent2", "secret2", "p2@example.org"));
        const string Reset = "UI Root/ResetPasswordPrefab(Clone)/Panel/";
        // One run tries the login popup's three ways out: Facebook, forgot password and create
        // account. The reset first gets an unregistered address, then the one registered above.
        // Accepting the popup and waiting a second clears it before the login popup opens again.
        string output = HostRun.Run(data, "click UI Root/Title/LoginButton", "click " + Log + "FacebookButton", "wait 0.5", "show UI Root",
            "click " + Log + "ForgotPasswordButton", "type " + Reset + "EmailInput nobody@example.org", "click " + Reset + "ResetButton",
            "show " + Reset + "ErrorLabel", "type " + Reset + "EmailInput p2@example.org", "click " + Reset + "ResetButton", "show UI Root/PopupPrefab(Clone)",
            "click UI Root/PopupPrefab(Clone)/Panel/AcceptButton", "wait 1", "click UI Root/Title/LoginButton", "click " + Log + "CreateAccountButton", "show UI Root");
        // The sign-in stand-in is not available: the login popup stays, no chooser opens.
        Assert.Contains("LoginPrefab(Clone)", HostRun.After(output, "show UI Root"));
        Assert.DoesNotContain("ChooseChildPrefab(Clone)", HostRun.After(output, "show UI Root"));
        Assert.Contains("We could not send a reset email to that address.", HostRun.After(output, "show " + Reset + "ErrorLabel"));
        Assert.Contains("Check your email at p2@example.org", HostRun.After(output, "show UI Root/PopupPrefab(Clone)"));
        // The second UI Root dump, taken after Create account, must hold only the register popup:
        // it replaced login, and the reset popup is gone.
        string last = HostRun.After(output, "show UI Root", 2);
        Assert.Contains("RegisterPrefab(Clone)", last);
        Assert.DoesNotContain("ResetPasswordPrefab(Clone)", last);
        Assert.DoesNotContain("LoginPrefab(Clone)", last);
    }

    [Fact]
    public void OfflineTheServerIsNotReachedSoARightPasswordFails()
    {
        string data = HostRun.NewData();
        HostRun.Run(data, Register("parent4", "secret4", "p4@example.org"));
        // Dropping the session makes the next run log in by name.
        File.Delete(Path.Combine(data, "parse", "session.json"));
        // The offline step comes before any click, so even the correct password gets the generic
        // failure and no session file is written.
        string output = HostRun.Run(data, Script(new[] { "offline", "click UI Root/Title/LoginButton" }, Login("parent4", "secret4"), new[] { "show " + Log + "ErrorLabel" }));
        Assert.Contains("Login failed. Please check your username and password.", HostRun.After(output, "show " + Log + "ErrorLabel"));
        Assert.False(File.Exists(Path.Combine(data, "parse", "session.json")));
    }

    [Fact]
    public void OfflineGuestGetsALocalChildThatGoesToTheStoreOnceOnline()
    {
        string data = HostRun.NewData();
        string offline = HostRun.Run(data, Script(new[] { "offline", "click UI Root/Title/ProfilesButton" }, CreateChild(1, "Bo"),
            new[] { "show UI Root/ChildProfilePanel", "prefs" }));
        Assert.Contains("Icon sprite=FooChef", offline);
        Assert.Contains("DisplayName label=\"Bo\"", offline);
        // A null objectId marks a child kept only on the device, which is why the store's
        // ChildProfile class is still empty.
        Assert.Contains("\"objectId\":null,\"displayName\":\"Bo\"", HostRun.After(offline, "prefs"));
        Assert.Empty(Store(data, "ChildProfile"));

        // The offline profile cache brings Bo back on the next start; online, a device account takes him up.
        string again = HostRun.Run(data, "offline", "click UI Root/Title/ProfilesButton", "show " + Choose + "Child1",
            "online", "click " + Choose + "CloseButton", "wait 1", "click UI Root/Title/ProfilesButton", "wait 0.5");
        Assert.Contains("NameLabel label=\"Bo\"", HostRun.After(again, "show " + Choose + "Child1"));
        Assert.Contains("\"isDevice\": true", Store(data, "_User").ToString());
        Assert.Contains("\"displayName\": \"Bo\"", Store(data, "ChildProfile").ToString());
    }

    [Fact]
    public void ProfileBadgeSwitchesAndTheChooserDeletes()
    {
        string data = HostRun.NewData();
        // Registers through the guest panel's RegisterGuestButton instead of the title, then
        // creates the child in slot 2.
        string output = HostRun.Run(data, Script(Register("parent3", "secret3", "p3@example.org", "UI Root/ChildProfilePanel/RegisterGuestButton"), CreateChild(2, "Cy"),
            new[] { "click UI Root/ChildProfilePanel/SwitchProfileButton", "show " + Choose + "Child2",
                "click " + Choose + "Child2/DeleteButton", "click UI Root/PopupPrefab(Clone)/Panel/AcceptButton", "wait 1", "show " + Choose + "Child2" }));
        // Index 1 is the chooser opened by the badge's switch button. Index 2 is the same slot
        // after deleting it and accepting the popup.
        Assert.Contains("NameLabel label=\"Cy\"", HostRun.After(output, "show " + Choose + "Child2", 1));
        Assert.Contains("Icon sprite=PlusButton", HostRun.After(output, "show " + Choose + "Child2", 2));
        // The deletion reaches the store, not only the device.
        Assert.DoesNotContain("Cy", Store(data, "ChildProfile").ToString());
    }
}
