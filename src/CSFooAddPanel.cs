/*
 * Purchase popup for one foo type. Setting fooType redraws the price, the owned-and-maximum text
 * and the sprite. Buying spends coins, raises the owned count, closes the popup and broadcasts
 * BuyFooNotification, which the matching template answers by placing a foo in the scene.
 */
using UnityEngine;

public class CSFooAddPanel : MonoBehaviour
{
    private CSFooType _fooType;

    public UILabel coinCost;
    public UILabel ownAndMax;
    public UISprite foo;
    public UIButton buyBtn;

    public CSFooType fooType
    {
        get { return _fooType; }
        set
        {
            _fooType = value;
            RefreshUI();
        }
    }

    public CSFooAvailability fooAvail
    {
        get
        {
            // Null until an inventory controller exists; RefreshUI then leaves the labels as they
            // are.
            if( CSFacade.inventoryController == null ) return null;
            return CSFacade.inventoryController.GetFooAvail( fooType );
        }
    }

    void Start()
    {
        Messenger.AddListener( CSFacade.CoinUpdatedNotification, RefreshUI );
        CSFacade.Global.PlayOneShot( CSFacade.Global.fxSpawner.PopupOpen );
    }

    void OnDestroy()
    {
        Messenger.RemoveListener( CSFacade.CoinUpdatedNotification, RefreshUI );
    }

    public void RefreshUI()
    {
        if( fooAvail == null ) return;

        coinCost.color = fooAvail.fooData.isAffordable ? Color.white : Color.red;

        // The buy button is disabled when the maximum is already owned or the price can't be paid;
        // both its visual state and isEnabled are set.
        if( fooAvail.maximumOwnReached || !fooAvail.fooData.isAffordable )
        {
            buyBtn.SetState( UIButtonColor.State.Disabled, true );
            buyBtn.isEnabled = false;
        }
        else
        {
            buyBtn.SetState( UIButtonColor.State.Normal, true );
            buyBtn.isEnabled = true;
        }

        foo.spriteName = fooAvail.fooSprite;
        coinCost.text = fooAvail.fooData.fooPrice.ToString();
        ownAndMax.text = fooAvail.ownAndMaxText;
    }

    public void CancelPressed()
    {
        gameObject.SetActive( false );
        CSFacade.Global.PlayOneShot( CSFacade.Global.fxSpawner.PopupClose );
    }

    public void BuyPressed()
    {
        // Passing the negated price spends coins; own is raised before the broadcast so listeners
        // read the new count.
        CSFacade.inventoryController.CoinCollected( -fooAvail.fooData.fooPrice );
        fooAvail.own++;
        ownAndMax.text = fooAvail.ownAndMaxText;

        RefreshUI();
        CancelPressed();
        Messenger.Broadcast( CSFacade.BuyFooNotification );
    }
}
