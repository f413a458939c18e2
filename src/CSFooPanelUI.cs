/*
 * Slides the foo panel between a closed and an open local y with iTween, and mClosed tracks which
 * end it is heading for. Opening broadcasts FooPanelOpenNotification so that buttons and templates
 * refresh.
 */
using UnityEngine;

public class CSFooPanelUI : MonoBehaviour
{
    private float mCloseY;
    private bool mClosed = true;
    private float mOpenY = 128;

    public GameObject FooButton
    {
        get
        {
            return transform.Find("FooButton").gameObject;
        }
    }

    public void RefreshInventory()
    {

    }

    public void Close()
    {
        // Snaps to the closed position without animation, stopping any slide in progress.
        iTween.Stop( gameObject );
        Vector3 pos = transform.localPosition;
        pos.y = mCloseY;
        transform.localPosition = pos;
        mClosed = true;
        gameObject.SetActive( true );
    }

    public void CloseAndHide()
    {
        Close();
        gameObject.SetActive( false );
    }

    public void ToggleOpen()
    {
        // Stopping first lets a second press reverse a slide from wherever it currently is.
        iTween.Stop( gameObject );

        if( mClosed )
        {
            Messenger.Broadcast( CSFacade.FooPanelOpenNotification );
            iTween.MoveTo( gameObject, iTween.Hash( "y", mOpenY, "time", 0.4f, "easeType", "easeOutBack", "isLocal", true ) );
            mClosed = false;
            CSFacade.Global.PlayOneShot( CSFacade.Global.fxSpawner.PopupOpen );
        }
        else
        {
            iTween.MoveTo( gameObject, iTween.Hash( "y", mCloseY, "time", 0.4f, "easeType", "easeInBack", "isLocal", true ) );
            mClosed = true;
            Messenger.Broadcast( CSFacade.FooPanelCloseNotification );
            CSFacade.Global.PlayOneShot( CSFacade.Global.fxSpawner.PopupClose );
        }
    }
}
