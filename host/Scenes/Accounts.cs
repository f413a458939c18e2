// Parent accounts and child profiles: LoginController's popups, and the developer cheat panel.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>The five popups that the title's LoginController adds under "UI Root".</summary>
    static void LoginPopups(LoginController login)
    {
        // Each path is the same string as a [Prefab] attribute on a builder below.
        login.LoginPrefab = Resources.Load<GameObject>("Prefabs/LoginPrefab");
        login.RegisterPrefab = Resources.Load<GameObject>("Prefabs/RegisterPrefab");
        login.ResetPasswordPrefab = Resources.Load<GameObject>("Prefabs/ResetPasswordPrefab");
        login.ChooseChildPrefab = Resources.Load<GameObject>("Prefabs/ChooseChildPrefab");
        login.CreateChildPrefab = Resources.Load<GameObject>("Prefabs/CreateChildPrefab");
    }

    [Prefab("Prefabs/LoginPrefab")]
    static GameObject LoginPrefab()
    {
        CSLoginPopup popup;
        // The popup component sits on the root object and the widgets go under "Panel". Each
        // button's onClick calls the named method on the popup by name, so a renamed method leaves
        // that button calling nothing that matches.
        GameObject go = Build.Popup("LoginPrefab", out popup, out GameObject panel);
        // Commands reach these children by path, so renaming a child changes the path that scripts
        // must use.
        Build.Input(panel, "UsernameInput");
        Build.Input(panel, "PasswordInput");
        Build.Label(panel, "ErrorLabel");
        Build.Button(panel, "LoginButton", popup, "LoginCallback", "Login");
        Build.Button(panel, "FacebookButton", popup, "FacebookCallback", "Facebook");
        Build.Button(panel, "ForgotPasswordButton", popup, "ForgotPasswordCallback", "Forgot password");
        Build.Button(panel, "CreateAccountButton", popup, "CreateAccountCallback", "Create account");
        Build.Button(panel, "CloseButton", popup, "CloseButtonCallback", "X");
        return go;
    }

    [Prefab("Prefabs/RegisterPrefab")]
    static GameObject RegisterPrefab()
    {
        CSRegisterPopup popup;
        GameObject go = Build.Popup("RegisterPrefab", out popup, out GameObject panel);
        Build.Input(panel, "UsernameInput");
        Build.Input(panel, "PasswordInput");
        Build.Input(panel, "EmailInput");
        Build.Label(panel, "ErrorLabel");
        Build.Button(panel, "RegisterButton", popup, "RegisterCallback", "Register");
        // This LoginButton calls GotoLoginCallback, unlike the LoginPrefab's button of the same
        // name.
        Build.Button(panel, "LoginButton", popup, "GotoLoginCallback", "Login");
        Build.Button(panel, "CloseButton", popup, "CloseButtonCallback", "X");
        return go;
    }

    [Prefab("Prefabs/ResetPasswordPrefab")]
    static GameObject ResetPasswordPrefab()
    {
        CSResetPasswordPopup popup;
        GameObject go = Build.Popup("ResetPasswordPrefab", out popup, out GameObject panel);
        Build.Input(panel, "EmailInput");
        Build.Label(panel, "ErrorLabel");
        Build.Button(panel, "ResetButton", popup, "ResetPasswordCallback", "Reset");
        Build.Button(panel, "CloseButton", popup, "CloseButtonCallback", "X");
        return go;
    }

    /// <summary>The chooser: three slots Child0..Child2, each a button with its icon, name and delete button.</summary>
    [Prefab("Prefabs/ChooseChildPrefab")]
    static GameObject ChooseChildPrefab()
    {
        CSChooseChildPopup popup;
        GameObject go = Build.Popup("ChooseChildPrefab", out popup, out GameObject panel);
        for (int i = 0; i < LoginController.NUM_CHILDREN; i++)
        {
            // The slot is built with no target because the CSChooseChildPanel it should call is
            // added to the slot's own object only afterwards. It is wired one line later.
            UIButton slot = Build.Button(panel, "Child" + i);
            CSChooseChildPanel child = slot.gameObject.AddComponent<CSChooseChildPanel>();
            slot.onClick.Add(new EventDelegate(child, "ButtonCallback"));
            Build.Sprite(slot.gameObject, "Icon");
            Build.Sprite(slot.gameObject, "WaitIcon");
            Build.Label(slot.gameObject, "NameLabel");
            // The delete button is nested inside the slot and calls the slot's CSChooseChildPanel,
            // not the popup.
            Build.Button(slot.gameObject, "DeleteButton", child, "DeleteCallback", "Delete");
        }
        Build.Button(panel, "CloseButton", popup, "CloseButtonCallback", "X");
        return go;
    }

    [Prefab("Prefabs/CreateChildPrefab")]
    static GameObject CreateChildPrefab()
    {
        CSCreateChildPopup popup;
        GameObject go = Build.Popup("CreateChildPrefab", out popup, out GameObject panel);
        Build.Input(panel, "DisplayNameInput");
        // "ChildProfilePanel" groups the icon with its change button, but that button's target is
        // still the popup.
        GameObject icon = Build.Go("ChildProfilePanel", panel);
        Build.Sprite(icon, "Icon");
        Build.Button(icon, "ChangeIconButton", popup, "ChangeIconCallback", "Change");
        Build.Button(panel, "CreateButton", popup, "CreateCallback", "Create");
        Build.Button(panel, "CloseButton", popup, "CloseButtonCallback", "X");
        return go;
    }

    /// <summary>The developer cheat panel; it registers into CSFacade.Global.devCheatPanel and hides.</summary>
    static void DevCheatPanel(GameObject ui)
    {
        GameObject go = Build.Go("DevCheatPanel", ui);
        CSDevCheatUI cheats = go.AddComponent<CSDevCheatUI>();
        Build.Input(go, "CoinsPanelBg");
        // Each name serves three times: as the button name with "Button" appended, as the
        // CSDevCheatUI method it calls, and as its label. For example, "GiveCoins" gives
        // "GiveCoinsButton" calling GiveCoins.
        foreach (string method in new[] { "ClearPlayerPrefs", "ClearMisionProgress", "GiveCoins", "UnlockAllMissions",
            "ThreeStarAllMissions", "SaveLegacyPlayerPrefs", "LogoutParseUser", "DeleteParseUser", "Close" })
        {
            Build.Button(go, method + "Button", cheats, method, method);
        }
    }
}
