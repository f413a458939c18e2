/*
 * Lock overlay on a foo template: it shows the stars needed to unlock its type and stays visible
 * only while that type is locked, refreshing on star updates and when the foo panel opens.
 */
using UnityEngine;

public class CSFooLockBtn : MonoBehaviour
{
    public UILabel StarsToUnlockLabel;

    public CSFooTemplateUI fooTemplateUI
    {
        get
        {
            return transform.parent.gameObject.GetComponent<CSFooTemplateUI>();
        }
    }

    void Start()
    {
        Messenger.AddListener( CSFacade.StarUpdatedNotification, RefreshGUI );
        Messenger.AddListener( CSFacade.FooPanelOpenNotification, RefreshGUI );
    }

    void OnDestroy()
    {
        Messenger.RemoveListener( CSFacade.FooPanelOpenNotification, RefreshGUI );
        Messenger.RemoveListener( CSFacade.StarUpdatedNotification, RefreshGUI );
    }

    public void RefreshGUI()
    {
        // Reads availability through the parent's CSFooTemplateUI, so this button must sit
        // directly under one.
        StarsToUnlockLabel.text = fooTemplateUI.fooAvail.fooData.starsToUnlock.ToString();
        gameObject.SetActive( !fooTemplateUI.fooAvail.unlocked );
    }

    public void LockPressed()
    {

    }
}
