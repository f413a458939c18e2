using UnityEngine;

using Parse;

/// <summary>
/// Sits on the Parse setup object of the first scene and registers the game's ParseObject
/// subclasses before anything queries them, so CSParseUser.CurrentUser is a CSParseUser.
/// </summary>
public class ParseSetup : MonoBehaviour
{
	void Awake()
	{
		ParseObject.RegisterSubclass<CSParseUser>();
		ParseObject.RegisterSubclass<ChildProfile>();
		ParseObject.RegisterSubclass<UserRole>();
		ParseObject.RegisterSubclass<SubscriptionData>();
		ParseObject.RegisterSubclass<StudioLevel>();
		ParseObject.RegisterSubclass<ItemModel>();
		ParseObject.RegisterSubclass<ShopOfferModel>();
		ParseObject.RegisterSubclass<InventoryItemModel>();
		ParseObject.RegisterSubclass<ItemTag>();
		ParseObject.RegisterSubclass<CoinActivity>();
	}
}
