/*
 * Persistent singleton that loads every ShopOffer from Parse once the item catalogue has loaded,
 * links each offer to its cached ItemModel and groups offers by the item's subcategory. Loading
 * starts only when the game is online and ItemController.ItemQueryComplete is sent; IsComplete
 * tells readers when the static lists are ready. Purchases call the PurchaseItem cloud function
 * with the current child's id and the offer id. Failures are shown in a popup, with JSON error
 * messages turned into localized text; on success the inventory controller is told before the
 * callback runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Parse;
using System.Threading.Tasks;
using Newtonsoft.Json;

public class ShopController : MonoBehaviour 
{
	private static ShopController instance = null;
	public static ShopController Instance
	{
		get
		{
			return instance;
		}
	}

	/// <summary>
	/// Every fetched offer, including those whose item was not found, while the subcategory map
	/// holds only offers with a resolved item.
	/// </summary>
	private static List<ShopOfferModel> ShopOffers = new List<ShopOfferModel>();
	private static Dictionary<ItemSubcategoryType, List<ShopOfferModel>>  ShopOffersBySubCategory = 
		new Dictionary<ItemSubcategoryType,List<ShopOfferModel>>();
	/// <summary>
	/// False while a query is running or after one fails.
	/// </summary>
	public static bool IsComplete = false;

	/// <summary>
	/// Returns null, not an empty list, for a category missing from the hierarchy.
	/// </summary>
	public static List<ItemSubcategoryType> GetSubcategories(ItemCategoryType categoryType)
	{
		List<ItemSubcategoryType> outList = null;
		CSItemType.CategoryHierarchy.TryGetValue(categoryType, out outList);
		return outList;
	}

	/// <summary>
	/// Returns null for a subcategory with no offers.
	/// </summary>
	public static List<ShopOfferModel> GetSubcategoryOffers(ItemSubcategoryType subcategoryType)
	{
		List<ShopOfferModel> outList = null;
		ShopOffersBySubCategory.TryGetValue(subcategoryType, out outList);
		return outList;
	}

	// Use this for initialization
	void Awake()
	{
		if(instance)
		{
			DestroyImmediate(gameObject);
		}
		else
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
	}

	void Start()
	{
		// Offline, the listener is never added, so the offer lists stay empty and IsComplete stays
		// false.
		if(CSGameStateController.isOnline)
		{
			Messenger.AddListener(ItemController.ItemQueryComplete, StartQuery);		
		}
	}

	private void StartQuery()
	{
		StartCoroutine(QueryShopOffers());
	}

	/*
	item query
	*/
	public IEnumerator QueryShopOffers()
	{
		Debug.Log("QueryShopOffers start.");

		FindObjectOfType<CSGameStateController>().ShowWaiting("Loading Shop Items...");

		// A failed query leaves IsComplete false and hides the waiting indicator.
		IsComplete = false;
		ParseQuery<ShopOfferModel> query = new ParseQuery<ShopOfferModel>();
		Task<IEnumerable<ShopOfferModel>> task = query.FindAsync();
		while(!task.IsCompleted)
		{
			yield return null;
		}

		if(task.IsFaulted || task.IsCanceled)
		{
			Debug.LogError("QueryShopOffers failed.");
			FindObjectOfType<CSGameStateController>().HideWaiting();
			yield break;
		}

		IEnumerable<ShopOfferModel> result = task.Result;

		foreach(ShopOfferModel offer in result)
		{
			ShopOffers.Add(offer);

			// Replaces the offer's item reference with ItemController's cached ItemModel that has
			// the same ObjectId, so this query has to run after the item query.
			ItemModel item = ItemController.GetItemByObjectId(offer.item.ObjectId);
			if(item != null)
			{
				offer.item = item;

				ItemSubcategoryType subCatType = item.subCategory;

				List<ShopOfferModel> subcategoryList = null;
				if(!ShopOffersBySubCategory.TryGetValue(subCatType, out subcategoryList))
				{
					subcategoryList = new List<ShopOfferModel>();
					ShopOffersBySubCategory.Add(subCatType, subcategoryList);
				}

				subcategoryList.Add(offer);
			}
			else
			{
				// Such offers stay in ShopOffers but are reachable through no subcategory list.
				Debug.LogWarning("Found offer but item does not exist: " + offer.item.ObjectId);
			}
		}

		IsComplete = true;

		FindObjectOfType<CSGameStateController>().HideWaiting();

		Debug.Log("QueryShopOffers complete: found " + ShopOffers.Count + " shop items.");
	}

	public void PurchaseItem(ShopOfferModel offer, Callback successCallback, Callback failureCallback)
	{
		// The current child is captured when the call is made, not when the cloud function
		// returns.
		StartCoroutine(PurchaseItemTask(ChildProfile.CurrentChild, offer, successCallback, failureCallback));
	}

	private IEnumerator PurchaseItemTask(ChildProfile childProfile, ShopOfferModel offer, Callback successCallback, Callback failureCallback)
	{
		Debug.Log("PurchaseItem()");

		Dictionary<string, object> requestParams = new Dictionary<string, object>();
		requestParams.Add("childObjectId", childProfile.ObjectId);
		requestParams.Add("shopOfferId", offer.ObjectId);

		Task<object> cloudTask = ParseCloud.CallFunctionAsync<object>("PurchaseItem", requestParams);
		while(!cloudTask.IsCompleted)
		{
			yield return null;
		}

		if(cloudTask.IsCanceled)
		{
			CSFacade.Global.gameStateController.ShowPopup("Purchase Cancel", "The purchase was canceled.", null);
			failureCallback();
		}
		else if(cloudTask.IsFaulted)
		{
			// Only the first inner exception is shown; with none, no popup appears but
			// failureCallback still runs.
			if(cloudTask.Exception.InnerExceptions.Count > 0)
			{
				ParseException error = (ParseException)cloudTask.Exception.InnerExceptions[0];
				Debug.LogWarning(error.Message);

				// The cloud function's error message is JSON that holds a localization key and an
				// error code; any other message (no network, say) is shown as it is.
				string formattedString = error.Message;
				try
				{
					// The localized text is used as a format string with the error code as {0}.
					// For example, text "Not enough coins ({0})" and code 3 give "Not enough coins
					// (3)".
					ErrorCodeVO errorVO = JsonConvert.DeserializeObject<ErrorCodeVO>(error.Message);
					string localizedString = Localization.Get(errorVO.messageKey);
					formattedString = string.Format(localizedString, errorVO.errorCode.ToString());
				}
				catch (JsonException)
				{
				}
				CSFacade.Global.gameStateController.ShowPopup("Purchase Error", formattedString, null);
			}
			failureCallback();
		}
		else
		{
			string result = (string)cloudTask.Result;
			Debug.Log("result " + result);

			// offer.item is the cached ItemModel wherever QueryShopOffers could resolve it.
			InventoryItemController.Instance.JustPurchased(offer.item);
			successCallback();
		}
	}
}
