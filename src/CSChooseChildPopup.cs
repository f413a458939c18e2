/*
 * Popup listing every child slot: filled slots let the player choose or delete a child, and empty
 * ones hand off to child creation through a broadcast. The panel array comes from child components
 * in hierarchy order and must hold at least LoginController.NUM_CHILDREN entries.
 */
using UnityEngine;

public class CSChooseChildPopup : CSPopupBase
{
    CSChooseChildPanel[] mChildPanels;

    private void Awake()
    {
        mChildPanels = transform.GetComponentsInChildren<CSChooseChildPanel>();
    }

    public override void Start ()
    {
        base.Start();

        DisplayChildProfiles();
    }

    public void DisplayChildProfiles()
    {
        for (int i = 0; i < LoginController.NUM_CHILDREN; ++i)
        {
            var panel = mChildPanels[i];
            var childProfile = LoginController.GetProfileInSlot(i);
            if (childProfile != null)
            {
                panel.ShowChildData(childProfile.icon, childProfile.displayName);
                panel.SetCallback(i, this.ChoseChildCallback, this.DeleteChildCallback);
            }
            else
            {
                panel.ShowAddButton();
                // Empty slots get no delete callback; ShowAddButton already hides their delete
                // button.
                panel.SetCallback(i, this.CreateChildCallback, null);
            }   
        }
    }

    void ChoseChildCallback(int slot)
    {
        Debug.Log("Chose child: " + slot);
        var child = LoginController.GetProfileInSlot(slot);

        LoginController.SetChildProfile(child);

        Destroy(this.gameObject);
    }

    void DeleteChildCallback(int slot)
    {
        LoginController.DeleteProfileInSlot(slot);

        // Redraws every slot, so the deleted one turns into an add button.
        DisplayChildProfiles();
    }

    void CreateChildCallback(int slot)
    {
        Messenger.Broadcast<int>("RequestCreateChild", slot);
        Destroy(this.gameObject);
    }
}
