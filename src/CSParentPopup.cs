/*
 * Runs the parent-facing popup. It has three tabs (information, settings and account), a
 * newsletter email signup, reset-progress and logout actions, and buttons that open external
 * pages. Awake caches the tab buttons and panels by child name. Start depends on that cache to
 * fill the version label and show the information tab. An email submit is validated, then sent
 * through MailChimpCore, and SubscribeCallback reads the stored client's error flag to pick a
 * result popup. Most navigation actions destroy the popup once they have opened a page or
 * broadcast a request.
 */
using System.Collections.Generic;
using System.Xml;
using DG.Tweening;
using UnityEngine;
using System;

public class CSParentPopup : MonoBehaviour {

    private enum ParentTab { Information, Settings, Account }

    /// <summary>
    /// Selected tabs get the higher sprite depth so they draw over their neighbours.
    /// </summary>
    private const int TabDepthDeselected = 2;
    private const int TabDepthSelected = 4;

    /// <summary>
    /// Deselected tabs shrink to 85% of their size; the selected tab tweens back to full size.
    /// </summary>
    private static Vector3 TabScaleDeselected = new Vector3(0.85f, 0.85f, 0.85f);
    private static Vector3 TabScaleSelected = Vector3.one;

    private static Color TabColorDeselected = new Color(0.9f, 0.9f, 0.9f, 1f);
    private static Color TabColorSelected = Color.white;

    private static string ParentURL = "http://learnapp.example/parents-educators/";
    private static string AboutURL = "http://learnapp.example/about/";
    private static string ContactURL = "http://learnapp.example/contact/";
	private static string CurriculumURL = "http://gamesite.example/hourofcode/curriculum/Teacher_Intro_to_Hour_of_Code.pdf";
    private static string FacebookURL = "https://www.facebook.com/exampleorg";
    private static string TwitterURL = "https://twitter.com/exampleaccount";
    private static string GoogleURL = "https://plus.google.com/000000000000000000000/posts";

    public UILabel errorLabel;
    public UIInput emailInput;

    /// <summary>
    /// Both maps are keyed by the same ParentTab values, so SelectTab can style a tab and toggle
    /// its matching panel with one key.
    /// </summary>
    Dictionary<ParentTab, GameObject> mTabs = new Dictionary<ParentTab, GameObject>();
    Dictionary<ParentTab, GameObject> mTabPanels = new Dictionary<ParentTab, GameObject>();

    /// <summary>
    /// Kept as a field because SubscribeCallback runs later and must read isErrored from the same
    /// client instance.
    /// </summary>
    private MailChimpCore mMailChimp;

    /// <summary>
    /// Lookups by child name return null if a child is renamed, and .gameObject then throws.
    /// </summary>
    void Awake() {
        mTabs[ParentTab.Information] = transform.Find("InfoTab").gameObject;
        mTabs[ParentTab.Settings] = transform.Find("SettingsTab").gameObject;
        mTabs[ParentTab.Account] = transform.Find("AccountTab").gameObject;
        mTabPanels[ParentTab.Information] = transform.Find("InfoContainer").gameObject;
        mTabPanels[ParentTab.Settings] = transform.Find("SettingsContainer").gameObject;
        mTabPanels[ParentTab.Account] = transform.Find("AccountContainer").gameObject;
    }

    /// <summary>
    /// Runs after Awake, so mTabPanels is filled by the time the settings panel is looked up for
    /// the version label.
    /// </summary>
    void Start() {
        // play sfx
        GetComponent<AudioSource>().PlayOneShot(Resources.Load<AudioClip>(CSFacade.Global.fxSpawner.PopupOpen));

        // error label
        errorLabel.gameObject.SetActive(false);

        // clear text
        emailInput.value = null;

        // account buttons
        UIButton loginButton = transform.Find("AccountContainer/LoginButton").GetComponent<UIButton>();
        UIButton logoutButton = transform.Find("AccountContainer/LogoutButton").GetComponent<UIButton>();
        UIButton registerButton = transform.Find("AccountContainer/RegisterButton").GetComponent<UIButton>();
        UILabel registerLabel = registerButton.GetComponentInChildren<UILabel>();

        // version number
        UILabel versionLabel = mTabPanels[ParentTab.Settings].transform.Find("VersionLabel").GetComponent<UILabel>();
        versionLabel.text = "Build "+CSGameStateController.AppVersion;

        // Login and logout start disabled, and the account tab button is hidden, so the account
        // panel can only be reached through AccountTabCallback.
        loginButton.isEnabled = false;
        logoutButton.isEnabled = false;
        mTabs[ParentTab.Account].gameObject.SetActive(false);

        // Sets the initial visual state of every tab and leaves only the information panel active.
        SelectTab(ParentTab.Information);
    }

    // Email submit textbox
    public void SubmitEmail() {
        // On success the input is cleared and any earlier error is hidden. On failure the typed
        // text stays so the user can correct it.
        string emailString = emailInput.value;
        var isEmailValid = CSAccountUtil.ValidateEmail(emailString);
        if(isEmailValid) {
            emailInput.value = null;
            SubscribeWithEmail(emailString);
            errorLabel.gameObject.SetActive(false);
        }
        else {
            errorLabel.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Sends the analytics event, configures the client, starts the asynchronous subscribe, and
    /// then swaps the input for the wait icon until SubscribeCallback runs.
    /// </summary>
    private void SubscribeWithEmail(string emailAddress) {
        CSAnalytics.SendEvent("EmailSubscribe");

        mMailChimp = MailChimpCore.Instance();
        mMailChimp.dataCenter = "us8";
        mMailChimp.apiKey = "YOUR_MAILCHIMP_API_KEY";
        mMailChimp.listId = "YOUR_MAILCHIMP_LIST_ID";

        mMailChimp.Subscribe(emailAddress, SubscribeCallback);

        // toggle wait/input icons
        ShowWait(true);
    }

    /// <summary>
    /// The input and the wait icon are always shown in opposite states.
    /// </summary>
    private void ShowWait(bool show) {
        transform.Find("InfoContainer/EmailTextInput").gameObject.SetActive(!show);
        transform.Find("InfoContainer/WaitIcon").gameObject.SetActive(show);
    }

    /// <summary>
    /// Restores the input first, whatever the outcome. Then it picks one of three popups from the
    /// client's error flag and the response document.
    /// </summary>
    private void SubscribeCallback(XmlDocument doc) {
        // toggle wait/input icons
        ShowWait(false);

        CSGameStateController gameStateController = CSFacade.Global.gameStateController;
        if(mMailChimp.isErrored) {
            XmlNodeList nodes = doc.GetElementsByTagName("code");
            // Stays 0 when the response has no code element, so the generic error popup shows
            // "Error: 0".
            int errCode = 0;
            if(nodes.Count > 0) {
                errCode = int.Parse(nodes[0].InnerText );
            }

            switch(errCode) {
                case 214:  // already subscribed
                gameStateController.ShowPopup("Email Subscription", "You are already subscribed to this list.");
                break;
                default:   // all others (500 server error, unknown, 212 bad domain etc)
                gameStateController.ShowPopup("Subscription Error", "Please try again later. Error: " + errCode.ToString());
                break;
            }
        }
        else {
            gameStateController.ShowPopup("Success!", "Please check your email to confirm subscription.");
        }
    }

    // Close Button
    public void CloseButtonCallback() {
        Destroy(gameObject);
    }

    // Reset Button
    public void ResetButtonCallback() {
        // Nothing is reset here. ResetProgress is passed as the popup's callback, to run only on
        // confirmation.
        CSFacade.Global.gameStateController.ShowPopup("Reset Progress?", "Are you sure you want to reset all progress, stars, coins, and missions?", CSFacade.Global.gameStateController.ResetProgress);
    }

    // About Button
    public void AboutButtonCallback() {
        OpenURL(AboutURL);
    }

    // Lesson Plan Button
    public void CurriculumButtonCallback() {
        OpenURL(CurriculumURL);
    }
	
	// Parent Button
	public void ParentButtonCallback() {
        OpenURL(ParentURL);
    }

    // Contact Button
    public void ContactButtonCallback() {
        OpenURL(ContactURL);
    }

    /// <summary>
    /// Every external-link button goes through here, so opening any page also closes the popup.
    /// </summary>
    private void OpenURL(string url) {
        Application.OpenURL(url);
        Destroy(gameObject);
    }

    // Upgrade/Save Button
    public void RegisterButtonCallback() {
        // With no signed-in user the request is to register; otherwise it is to upgrade the
        // existing account. The popup closes either way.
        if (CSParseUser.CurrentUser == null) {
            Messenger.Broadcast("RequestRegister");
        }
        else {
            Messenger.Broadcast("RequestUpgrade");
        }
        Destroy(gameObject);
    }

    // Login Button
    public void LoginButtonCallback() {
        // When a user is already signed in nothing happens, and the popup stays open.
        if (CSParseUser.CurrentUser == null) {
            Messenger.Broadcast("RequestLogin");
            Destroy(gameObject);
        }
    }

    // Logout Button
    public void LogoutButtonCallback() {
        // Device accounts get a confirmation popup, with HandleLogout as its callback; other
        // accounts log out at once and return to the title.
        if(CSParseUser.CurrentUser.isDevice)
            CSFacade.Global.gameStateController.ShowPopup("Delete Account?", "This will delete all progress made on this device. Are you sure?", HandleLogout);
        else
            HandleLogout();
    }

    private void HandleLogout() {
        LoginController.Logout();
        CSFacade.Global.gameStateController.LoadTitle();
    }

    // Information Tab Button
    public void InformationTabCallback() {
        SelectTab(ParentTab.Information);
    }

    // Settings Tab Button
    public void SettingsTabCallback() {
        SelectTab(ParentTab.Settings);
    }

    public void AccountTabCallback() {
        SelectTab(ParentTab.Account);
        // The account tab is still selected when offline; the error popup only reports the missing
        // connection.
        if (!CSGameStateController.isOnline) {
            CSFacade.Global.gameStateController.ShowPopup("Error", "No internet connection. Please connect to the internet to continue.");
        }
    }

    // Select Tab
    private void SelectTab(ParentTab selectedTab) {
        // Example: selecting Settings gives the settings tab depth 4, scale 1 and white, and gives
        // the other two depth 2, scale 0.85 and light grey.
        foreach (var keyValuePair in mTabs) {
            var tab = keyValuePair.Value;
            var spr = tab.GetComponent<UISprite>();
            var btn = tab.GetComponent<UIButton>();
            var icon = tab.transform.Find("Icon").GetComponent<UIBasicSprite>();
            var selected = (selectedTab == keyValuePair.Key);
            var depth = selected ? TabDepthSelected : TabDepthDeselected;
            spr.depth = depth;
            
            var scale = selected ? TabScaleSelected : TabScaleDeselected;
            // Eases over 0.4 seconds with a slight overshoot.
            tab.transform.DOScale(scale, 0.4f).SetEase(Ease.OutBack);
            
            var color = selected ? TabColorSelected : TabColorDeselected;
            btn.defaultColor = color;
            icon.color = color;
        }
        
        // Exactly one panel stays active: the one whose key matches selectedTab.
        foreach (var keyValuePair in mTabPanels) {
            var selected = (selectedTab == keyValuePair.Key);
            GameObject panel = keyValuePair.Value;
            panel.SetActive(selected);
        }
    }

    public void FacebookCallback() {
        OpenURL(FacebookURL);
    }

    public void TwitterCallback() {
        OpenURL(TwitterURL);
    }

    public void GoogleCallback() {
        OpenURL(GoogleURL);
    }



}
