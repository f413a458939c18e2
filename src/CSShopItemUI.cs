/*
 * Drives one shop offer button. It shows the item icon, a label with either the price or an unlock
 * requirement, and badge overlays, and lets subscribers buy the item. Awake finds the child
 * objects; SetOffer must come after it to store the offer, wire the click and work out a state.
 * SetState turns each state into the button's enabled flag, background sprite, label, and the set
 * of overlays shown. A purchase moves from Available to WaitingForServer, then to JustPurchased on
 * success or back to a recomputed state on failure.
 */
using UnityEngine;

public class CSShopItemUI : MonoBehaviour
{
	/// <summary>
	/// The gray sprite is shared by the Owned, JustPurchased and WaitingForServer states.
	/// </summary>
	private const string BackgroundSpriteDefault = "Panel_Buy_Default";
	private const string BackgroundSpriteOwned = "Panel_Buy_Gray";
	private const string BackgroundSpriteUnavailable = "Panel_Buy_Red";

	private static Color LabelColorAvailable = new Color(1f, 1f, 1f, 1f);
	private static Color LabelColorTooExpensive = new Color(0.9f, 0.2f, 0.2f, 1f);
	/// <summary>
	/// This has the same value as the too-expensive colour.
	/// </summary>
	private static Color LabelColorLocked = new Color(0.9f, 0.2f, 0.2f, 1f);

	private UISprite mBackground;
	
	private ShopOfferState mState;
	
	private GameObject mCoin;
	private GameObject mLock;
	private GameObject mStar;
	private GameObject mTrophy;
	private GameObject mSale;
	
	private UILabel mLabel;
	private UISprite mIcon;
	/// <summary>
	/// Indexed by the offer item's atlas number.
	/// </summary>
	public UIAtlas[] AtlasList;
	
	private ShopOfferModel mOffer;
	
	private void Awake()
	{
		mBackground = GetComponent<UISprite>();
		
		// Child objects with these exact names must exist in the prefab, or Find returns null.
		mCoin = transform.Find("Coin").gameObject;
		mLock = transform.Find("Lock").gameObject;
		mStar = transform.Find("Star").gameObject;
		mTrophy = transform.Find("Trophy").gameObject;
		mSale = transform.Find("Sale").gameObject;
		
		mLabel = transform.Find("Label").GetComponent<UILabel>();
		mIcon = transform.Find("Icon").GetComponent<UISprite>();
	}
	
	private void Start()
	{		
	}
	
	public void SetOffer(ShopOfferModel offer)
	{
		mOffer = offer;

		// The icon changes only when a name is given and the atlas index is below the list length.
		// Otherwise the prefab's icon stays.
		if (!string.IsNullOrEmpty(offer.item.icon) && mOffer.item.atlas < AtlasList.Length)
		{
			mIcon.atlas = AtlasList[mOffer.item.atlas];
			mIcon.spriteName = mOffer.item.icon;
			Debug.Log("spriteName: " + mIcon.spriteName);
		}
		
		UIButton btn = GetComponent<UIButton>();
		// Set replaces earlier handlers, so calling SetOffer again does not stack purchase
		// callbacks.
		EventDelegate.Set(btn.onClick, PurchaseCallback);
		
		RefreshState();
	}
	
	private void RefreshState()
	{
		// The checks run in priority order. For example, an offer costing 50 whose trophy and star
		// needs are met, seen by a child with 30 coins, is TooExpensive. With no current child,
		// the cost check is skipped and the offer shows as Available.
		if (InventoryItemController.Instance.ownsItem(mOffer.item.itemId))
			SetState(ShopOfferState.Owned);
		else if (mOffer.unlockTrophies > CSFacade.inventoryController.TrophiesCollected)
			SetState(ShopOfferState.LockedByTrophies);
		else if (mOffer.unlockStars > CSFacade.inventoryController.StarsCollected)
			SetState(ShopOfferState.LockedByStars);
		else if (ChildProfile.CurrentChild != null && mOffer.finalCost > ChildProfile.CurrentChild.coins)
			SetState(ShopOfferState.TooExpensive);
		else
			SetState(ShopOfferState.Available);
	}
	
	/// <summary>
	/// Every case sets all five overlays, so no badge is left over from a previous state.
	/// </summary>
	private void SetState(ShopOfferState state)
	{
		mState = state;
		
		UIButton button = GetComponent<UIButton>();
		
		switch (mState)
		{
			// This is the only state that enables the button, so purchases can start only from
			// here.
			case ShopOfferState.Available:
				button.isEnabled = true;
				button.normalSprite = BackgroundSpriteDefault;
				
				mLabel.gameObject.SetActive(true);
				mLabel.color = LabelColorAvailable;
				mLabel.text = mOffer.finalCost.ToString();

				mCoin.SetActive(true);
				// The sale badge shows only if the offer is on sale. The locked and too-expensive
				// states follow the same rule.
				mSale.SetActive(mOffer.isOnSale);
				mLock.SetActive(false);
				mStar.SetActive(false);
				mTrophy.SetActive(false);
				break;
			// The owned-type states hide the label and every badge.
			case ShopOfferState.Owned:
				button.isEnabled = false;
				button.disabledSprite = BackgroundSpriteOwned;

				mLabel.gameObject.SetActive(false);

				mCoin.SetActive(false);
				mSale.SetActive(false);
				mLock.SetActive(false);
				mStar.SetActive(false);
				mTrophy.SetActive(false);
				break;
			case ShopOfferState.JustPurchased:
				button.isEnabled = false;
				button.disabledSprite = BackgroundSpriteOwned;

				mLabel.gameObject.SetActive(false);
							
				mCoin.SetActive(false);
				mSale.SetActive(false);
				mLock.SetActive(false);
				mStar.SetActive(false);
				mTrophy.SetActive(false);
				break;
			case ShopOfferState.LockedByTrophies:
				button.isEnabled = false;
				button.disabledSprite = BackgroundSpriteUnavailable;

				mLabel.gameObject.SetActive(true);
				// The label shows the number of trophies needed instead of a price.
				mLabel.text = mOffer.unlockTrophies.ToString();
				mLabel.color = LabelColorLocked;

				mCoin.SetActive(false);
				mSale.SetActive(mOffer.isOnSale);
				mLock.SetActive(true);
				mStar.SetActive(false);
				mTrophy.SetActive(true);
				break;
			case ShopOfferState.LockedByStars:
				button.isEnabled = false;
				button.disabledSprite = BackgroundSpriteUnavailable;

				mLabel.gameObject.SetActive(true);
				// The label shows the number of stars needed instead of a price.
				mLabel.text = mOffer.unlockStars.ToString();
				mLabel.color = LabelColorLocked;

				mCoin.SetActive(false);
				mSale.SetActive(mOffer.isOnSale);
				mLock.SetActive(true);
				mStar.SetActive(true);
				mTrophy.SetActive(false);
				break;
			case ShopOfferState.TooExpensive:
				button.isEnabled = false;
				button.disabledSprite = BackgroundSpriteUnavailable;

				mLabel.gameObject.SetActive(true);
				mLabel.color = LabelColorTooExpensive;
				// The price is still shown, but in the red too-expensive colour.
				mLabel.text = mOffer.finalCost.ToString();

				mCoin.SetActive(true);
				mSale.SetActive(mOffer.isOnSale);
				mLock.SetActive(false);
				mStar.SetActive(false);
				mTrophy.SetActive(false);
				break;
			case ShopOfferState.WaitingForServer:
				button.isEnabled = false;
				button.disabledSprite = BackgroundSpriteOwned;

				mLabel.gameObject.SetActive(false);

				mCoin.SetActive(false);
				mSale.SetActive(false);
				mLock.SetActive(false);
				mStar.SetActive(false);
				mTrophy.SetActive(false);
				break;
		}
	}
	
	private void PurchaseCallback()
	{
		Debug.Log("Purchase: " + mOffer.item.itemId);
		// The sound plays before the subscriber check, so non-subscribers hear it too.
		CSFacade.Global.PlayOneShot(CSFacade.Global.fxSpawner.StarAwardClip);
		
		// Only subscribers may buy. Others, and a player with no account, get an error popup and the
		// state does not change.
		if (CSParseUser.CurrentUser != null && CSParseUser.CurrentUser.isSubscriber)
		{
			var rewardeffect = CFX_SpawnSystem.GetNextObject(CSFacade.Global.fxSpawner.RewardStarFxPrefab, true);					
			
			NGUITools.SetLayer(rewardeffect.gameObject, LayerMask.NameToLayer("NGUI"));
			
			Vector3 rewardEffectPosition = transform.position;
			// Setting z to -1 places the effect in front of the panel.
			rewardEffectPosition.z = -1;
			rewardeffect.transform.position = rewardEffectPosition;
			
			// The button is disabled before the request, so repeated taps cannot start a second
			// purchase.
			SetState(ShopOfferState.WaitingForServer);
			ShopController.Instance.PurchaseItem(mOffer, new Callback(PurchaseSuccess), new Callback(PurchaseFailure));
		}
		else
		{
			Debug.Log("not a subscriber");
			CSFacade.Global.gameStateController.ShowPopup("Error", "You must be a subscriber to purchase items.", null);
		}
	}
	
	private void PurchaseSuccess()
	{
		// The final state is set without re-reading the inventory; it looks the same as Owned.
		SetState(ShopOfferState.JustPurchased);
	}
	
	private void PurchaseFailure()
	{
		// Failure re-derives the state from ownership, trophies, stars and coins.
		RefreshState();
	}
	
	private enum ShopOfferState
	{
		Available,
		Owned,
		JustPurchased,
		TooExpensive,
		LockedByTrophies,
		LockedByStars,
		WaitingForServer,
	}
}
