/*
 * Shows the add button only while the foo type of its parent template can take more, and opens the
 * shared purchase panel for that type when pressed.
 */
using UnityEngine;

public class CSFooAddBtn : MonoBehaviour
{
    public CSFooTemplateUI fooTemplateUI
    {
        get
        {
            return transform.parent.gameObject.GetComponent<CSFooTemplateUI>();
        }
    }

    void Start()
    {
        // Listeners stay registered while the button is inactive, so a later star, panel-open or
        // purchase notification can switch it back on.
        RefreshGUI();
        Messenger.AddListener( CSFacade.StarUpdatedNotification, RefreshGUI );
        Messenger.AddListener( CSFacade.FooPanelOpenNotification, RefreshGUI );
        Messenger.AddListener( CSFacade.BuyFooNotification, RefreshGUI );
    }

    void OnDestroy()
    {
        Messenger.RemoveListener( CSFacade.BuyFooNotification, RefreshGUI );
        Messenger.RemoveListener( CSFacade.FooPanelOpenNotification, RefreshGUI );
        Messenger.RemoveListener( CSFacade.StarUpdatedNotification, RefreshGUI );
    }

    public void RefreshGUI()
    {
        // Unity's overloaded equality reports a destroyed component as null, so a notification
        // arriving after destruction returns here.
        if( this == null || this.gameObject == null ) return;

        this.gameObject.SetActive( fooTemplateUI.fooAvail.canAddMoreFoo );
    }

    public void AddPressed()
    {
        CSFacade.Global.fooAddPanel.gameObject.SetActive( true );
        CSFacade.Global.fooAddPanel.fooType = fooTemplateUI.fooType;
    }

}
