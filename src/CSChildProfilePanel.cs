/*
 * Shows the logged-in child's icon and name, picks which action button is visible, and refreshes
 * whenever the profile-change event fires; its two button callbacks only broadcast requests for
 * other code to handle.
 */
using UnityEngine;

public class CSChildProfilePanel : MonoBehaviour
{
    UISprite mIcon;
    UILabel mDisplayNameLabel;
    UIButton mSwitchProfileButton;
    UIButton mRegisterGuestButton;

    private void Awake()
    {
        mIcon = this.transform.Find("Icon").GetComponent<UISprite>();
        mDisplayNameLabel = this.transform.Find("DisplayName").GetComponent<UILabel>();
        mSwitchProfileButton = this.transform.Find("SwitchProfileButton").GetComponent<UIButton>();
        mRegisterGuestButton = this.transform.Find("RegisterGuestButton").GetComponent<UIButton>();
    }

    private void Start()
    {
        // Without a current child the panel neither fills in nor subscribes, so later profile
        // changes won't refresh it.
        if (ChildProfile.CurrentChild == null)
        {
            Debug.LogError("No CurrentChild is logged in.");
            return;
        }

        HandleSetChildProfile();

        Messenger.AddListener(CSAccountUtil.SetChildProfileEvent, HandleSetChildProfile);
    }

    private void OnDestroy()
    {
        // Unsubscribes so that a later profile change doesn't call this destroyed panel's handler.
        Messenger.RemoveListener(CSAccountUtil.SetChildProfileEvent, HandleSetChildProfile);
    }

    void HandleSetChildProfile()
    {
        mIcon.spriteName = ChildProfile.GetIcon(ChildProfile.CurrentChild.icon);

        mDisplayNameLabel.text = ChildProfile.CurrentChild.displayName;

        // Guests get the register button only while online and never get the switch button;
        // registered children get only the switch button.
        if (ChildProfile.CurrentChild.isGuest)
        {
            bool enableRegister = CSGameStateController.isOnline;
            mRegisterGuestButton.gameObject.SetActive(enableRegister);
            mSwitchProfileButton.gameObject.SetActive(false);
        }
        else
        {
            mRegisterGuestButton.gameObject.SetActive(false);
            mSwitchProfileButton.gameObject.SetActive(true);
        }
    }

    public void SwitchProfileCallback()
    {
        Messenger.Broadcast("RequestChooseChild");
    }

    public void RegisterGuestCallback()
    {
        Messenger.Broadcast("RequestRegister");
    }
}
