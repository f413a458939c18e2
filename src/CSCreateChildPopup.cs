/*
 * Popup for creating a child profile in a given slot. The player types a name and cycles through
 * icons, then HandleCreate builds the profile, saves it online when possible, and makes it the
 * current child. The opener must set Slot before CreateCallback runs. Offline, the profile is
 * added locally with no save, and closing the popup returns to the chooser.
 */
using UnityEngine;
using System.Collections;
using System;
using Parse;
using System.Collections.Generic;
using System.Threading.Tasks;


public class CSCreateChildPopup : CSPopupBase
{
    int mSlot;
    public int Slot
    {
        get { return this.mSlot; }
        set { this.mSlot = value; }
    }

    Transform mPanel;
    UIInput mDisplayNameInput;
    UISprite mIconSprite;
    /// <summary>
    /// Index into ChildProfile.Icons; it starts at the default and wraps as the player cycles.
    /// </summary>
    int mIcon = ChildProfile.DefaultIcon;

    private void Awake()
    {
        mPanel = this.transform.Find("Panel");
        mDisplayNameInput = mPanel.Find("DisplayNameInput").GetComponent<UIInput>();
        mIconSprite = mPanel.transform.Find("ChildProfilePanel/Icon").GetComponent<UISprite>();
    }

    public override void Start()
    {
        mIconSprite.spriteName = ChildProfile.GetIcon(mIcon);
        mDisplayNameInput.isSelected = true;
        base.Start();
    }

    public void CreateCallback()
    {
        StartCoroutine(HandleCreate(mDisplayNameInput.value));
    }

    public override void CloseButtonCallback()
    {
        Messenger.Broadcast("RequestChooseChild");
        Destroy(gameObject);
    }

    public void ChangeIconCallback()
    {
        // Wraps around: with 5 icons, index 4 steps to 0.
        mIcon = (mIcon + 1) % ChildProfile.Icons.Count;
        string iconName = ChildProfile.GetIcon(mIcon);
        mIconSprite.spriteName = iconName;
    }
    
    IEnumerator HandleCreate(string displayName)
    {
        var gameState = GameObject.FindObjectOfType<CSGameStateController>();
        gameState.ShowWaiting("Creating Child Profile...");

        bool isOnline = CSGameStateController.isOnline;

        var profile = new ChildProfile();
        profile.displayName = displayName;
        profile.slot = mSlot;
        profile.icon = mIcon;
        // -1 means no age bracket, unless the saved values below are migrated.
        profile.age = -1;
        profile.parent = CSParseUser.CurrentUser;
        Debug.Log("user? " + CSParseUser.CurrentUser);
        profile.uid = Guid.NewGuid().ToString();

        // Migrate age and gender from PlayerPrefs.
        if (PlayerPrefs.GetInt(PlayerPrefsStatics.AGE_GENDER_MIGRATED) != 1)
        {
            // Runs once per device: the flag is set here, so only the first child created
            // afterwards picks up the saved gender and age.
            profile.gender = CSGenderAgePanel.GetSavedGender();
            profile.age = CSGenderAgePanel.GetSavedAgeBracket();
            PlayerPrefs.SetInt(PlayerPrefsStatics.AGE_GENDER_MIGRATED, 1);

            if (isOnline)
            {
                // This first save happens before the ACL is set; a failure is only logged and
                // creation continues.
                var childSaveTask = profile.SaveAsync();
                while (!childSaveTask.IsCompleted)
                {
                    yield return null;
                }

                if (childSaveTask.IsCanceled || childSaveTask.IsFaulted)
                {
                    Debug.Log("child not saved.");
                }
            }
        }

        if (isOnline)
        {
            // Anyone can read the profile, and only the creating user can write it.
            profile.ACL = new ParseACL(CSParseUser.CurrentUser)
            {
                PublicReadAccess = true,
                PublicWriteAccess = false
            };

            Task task = profile.SaveAsync();
            while (!task.IsCompleted)
                yield return null;

            gameState.HideWaiting();
            // On failure the popup stays open and nothing is registered, so the player can press
            // create again.
            if (task.IsFaulted || task.IsCanceled)
            {
                Debug.LogError("HandleCreate failed.");
            }
            else
            {
                LoginController.AddProfileInSlot(mSlot, profile);
                LoginController.SetChildProfile(profile);

                Destroy(this.gameObject);
            }
        }
        else
        {
            gameState.HideWaiting();

            LoginController.AddProfileInSlot(mSlot, profile);
            LoginController.SetChildProfile(profile);

            Destroy(this.gameObject);
        }
    }
}
