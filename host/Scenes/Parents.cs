// The parent area that the options panel opens: the parental gate and the parent popup.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>The options panel: parent area, language, music and the offline indicator.</summary>
    static OptionsController Options(GameObject ui)
    {
        GameObject go = Build.Go("Options", ui);
        OptionsController options = go.AddComponent<OptionsController>();
        options.parentButton = Build.Button(go, "ParentButton", options, "ParentCallback", "Parents");
        options.languageButton = Build.Button(go, "LanguageButton", options, "LanguageCallback", "Language");
        options.muteButton = Build.Button(go, "MuteButton", options, "MuteCallback", "Music");
        options.offlineButton = Build.Button(go, "OfflineButton", options, "OfflineCallback", "Offline");
        // The gate and popup prefabs are loaded by the same paths that ParentGate and ParentPopup
        // below carry in their Prefab attributes, so a path changed in one place must be changed
        // in the other.
        options.ParentGatePrefab = Resources.Load<GameObject>("Prefabs/ParentGate");
        options.ParentPopupPrefab = Resources.Load<GameObject>("Prefabs/ParentPopup");
        return options;
    }

    [Prefab("Prefabs/ParentGate")]
    static GameObject ParentGate()
    {
        CSParentalGate gate;
        // Build.Popup returns the gate's root object and hands back, through its out parameters,
        // the gate component and the panel that the question and buttons are placed on.
        GameObject go = Build.Popup("ParentGate", out gate, out GameObject panel);
        gate.QuestionLabel = Build.Label(panel, "QuestionLabel");
        // Five unlabelled answer buttons are made. Button i is wired by name to "Button" + i +
        // "Pressed", so Answer3 calls Button3Pressed, and the gate needs one such method for each
        // index below the array's length.
        gate.AnswerButtons = new GameObject[5];
        for (int i = 0; i < gate.AnswerButtons.Length; i++)
        {
            gate.AnswerButtons[i] = Build.Button(panel, "Answer" + i, gate, "Button" + i + "Pressed", "").gameObject;
        }
        Build.Button(panel, "CloseButton", gate, "CloseButtonCallback", "X");
        return go;
    }

    [Prefab("Prefabs/ParentPopup")]
    static GameObject ParentPopup()
    {
        GameObject go = Build.Go("ParentPopup");
        go.AddComponent<AudioSource>();
        CSParentPopup popup = go.AddComponent<CSParentPopup>();
        // Each pair is a tab's object name and the callback on the popup it calls. For example,
        // "SettingsTab" calls SettingsTabCallback, and each tab's button object gets an "Icon"
        // sprite.
        foreach (string[] tab in new[] { new[] { "InfoTab", "InformationTabCallback" }, new[] { "SettingsTab", "SettingsTabCallback" }, new[] { "AccountTab", "AccountTabCallback" } })
        {
            Build.Sprite(Build.Button(go, tab[0], popup, tab[1]).gameObject, "Icon");
        }
        Build.Button(go, "CloseButton", popup, "CloseButtonCallback", "X");

        GameObject info = Build.Go("InfoContainer", go);
        popup.emailInput = Build.Input(info, "EmailTextInput");
        // The wait icon starts inactive, and it is the only object in this popup built inactive.
        Build.Go("WaitIcon", info).SetActive(false);
        // The error label is assigned to the popup with its message already set.
        popup.errorLabel = Build.Label(info, "ErrorLabel", "Please enter a valid e-mail address.");
        Build.Button(info, "SubmitButton", popup, "SubmitEmail", "Subscribe");
        Build.Button(info, "AboutButton", popup, "AboutButtonCallback", "About");
        Build.Button(info, "CurriculumButton", popup, "CurriculumButtonCallback", "Curriculum");
        Build.Button(info, "ParentButton", popup, "ParentButtonCallback", "Parents");
        Build.Button(info, "ContactButton", popup, "ContactButtonCallback", "Contact");
        Build.Button(info, "FacebookButton", popup, "FacebookCallback", "Facebook");
        Build.Button(info, "TwitterButton", popup, "TwitterCallback", "Twitter");
        Build.Button(info, "GoogleButton", popup, "GoogleCallback", "Google");

        // The settings and account containers sit beside the info container directly under the
        // popup's root, and all three are left active as built.
        GameObject settings = Build.Go("SettingsContainer", go);
        Build.Label(settings, "VersionLabel");
        Build.Button(settings, "ResetButton", popup, "ResetButtonCallback", "Reset Progress");

        GameObject account = Build.Go("AccountContainer", go);
        Build.Button(account, "LoginButton", popup, "LoginButtonCallback", "Login");
        Build.Button(account, "LogoutButton", popup, "LogoutButtonCallback", "Logout");
        Build.Button(account, "RegisterButton", popup, "RegisterButtonCallback", "Register");
        return go;
    }
}
