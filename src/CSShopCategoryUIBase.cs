/*
 * Builds one shop category screen. It sets a background colour for the category, then adds a tab
 * and a panel for each subcategory. Each panel's grid is filled with items for the offers marked
 * available, and the first tab is selected. Tabs are laid out left to right from a running x
 * position. Selecting a subcategory raises and enlarges its tab, tints the others, and shows only
 * its panel with the scroll reset.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;


public class CSShopCategoryUIBase : MonoBehaviour
{
	// constants
	private const int TabDepthDeselected = 2;
	/// <summary>
	/// The selected tab is drawn at a higher depth, so it appears above its neighbours where they
	/// overlap.
	/// </summary>
	private const int TabDepthSelected = 4;
	
	private static Vector3 TabScaleDeselected = new Vector3(0.85f, 0.85f, 0.85f);
	private static Vector3 TabScaleSelected = Vector3.one;

	private static Color TabColorDeselected = new Color(0.9f, 0.9f, 0.9f, 1f);
	private static Color TabColorSelected = Color.white;

	/// <summary>
	/// Maps each category to its background sprite. AddTab appends "_Tab" to the same name for the
	/// tab sprite.
	/// </summary>
	private static Dictionary<ItemCategoryType, string> CategoryPanelNames = new Dictionary<ItemCategoryType, string>() {
		{ ItemCategoryType.Characters, "Panel_yellow" },
		{ ItemCategoryType.Objects, "Panel_red" },
		{ ItemCategoryType.Settings, "Panel_purple" },
		{ ItemCategoryType.Themes, "Panel_orange" },
		{ ItemCategoryType.Sales, "Panel_green" },
		{ ItemCategoryType.Commands, "Panel_blue" },
	};
		
	// properties
	private UISprite mBackground;

	/// <summary>
	/// The next tab's x position advances after each tab is added and is never reset.
	/// </summary>
	private float mTabX = -412f;
    
    private Dictionary<ItemSubcategoryType, GameObject> mTabs = new Dictionary<ItemSubcategoryType, GameObject>();
	private Dictionary<ItemSubcategoryType, GameObject> mTabPanels = new Dictionary<ItemSubcategoryType, GameObject>();
	/// <summary>
	/// A subcategory gets an entry only when at least one of its offers is available.
	/// </summary>
	private Dictionary<ItemSubcategoryType, List<GameObject>> mOfferPanels = new Dictionary<ItemSubcategoryType, List<GameObject>>();
	
	
	private void Awake()
	{
		mBackground = transform.Find("Background").GetComponent<UISprite>();
	}
	
	/// <summary>
	/// This runs after Awake has found mBackground. The background is anchored to the shop root
	/// with 32-unit margins left, bottom and right, and sits 200 units below the root's top.
	/// </summary>
	private void Start()
	{
		GameObject shopRoot = transform.parent.gameObject;
		mBackground.SetAnchor(shopRoot, -32, -32, 32, -200);
	}
    
	public void SetCategory(ItemCategoryType categoryType)
	{
		mBackground.spriteName = CategoryPanelNames[categoryType];

		// When there are no subcategories, no tabs or panels are built and no tab is selected.
		List<ItemSubcategoryType> subcategories = ShopController.GetSubcategories(categoryType);
		if (subcategories != null)
		{
			foreach(ItemSubcategoryType subcatType in subcategories)
			{
				AddTab(categoryType, subcatType);

				GameObject tabPanel = mTabPanels[subcatType];
				// The panel prefab must contain a UIGrid; offers are added under it.
				GameObject offerGrid = tabPanel.GetComponentInChildren<UIGrid>().gameObject;
				List<ShopOfferModel> offers = ShopController.GetSubcategoryOffers(subcatType);
				if (offers != null)
				{
					List<GameObject> offerPanelList = new List<GameObject>();
					foreach (ShopOfferModel offer in offers) 
					{
						// Unavailable offers get no panel at all.
						if (!offer.isAvailable)
						{
							//do not display offer
							continue;
						}
						mOfferPanels[subcatType] = offerPanelList;
						AddOffer(offer, offerPanelList, offerGrid);
					}
				}
			}

			// The first subcategory in the list starts selected.
			SelectTab(subcategories[0]);
		}
	}
	
	private void AddTab(ItemCategoryType categoryType, ItemSubcategoryType subcategoryType)
	{
		string tabIconSpriteName = CSItemType.SubcategoryTabIcons[subcategoryType];

		GameObject tabPrefab = Resources.Load<GameObject>("GUI/Shop/ShopTab");
		GameObject tab = NGUITools.AddChild(gameObject, tabPrefab);
		// Dictionary.Add throws on a repeated subcategory, so each subcategory can be added only
		// once per instance.
		mTabs.Add(subcategoryType, tab);

		tab.transform.localPosition = new Vector3(mTabX, 159f, 0f);
		// Each tab moves over by 90% of its width, so neighbours overlap by 10%. For example, with
		// a width of 200, tabs sit at -412, -232, -52.
		mTabX += tab.GetComponent<UISprite>().width * 0.9f;
		
		UISprite tabBg = tab.GetComponent<UISprite>();
		tabBg.spriteName = CategoryPanelNames[categoryType] + "_Tab";
		
		UISprite tabIcon = tab.transform.Find("Icon").GetComponent<UISprite>();
		tabIcon.spriteName = tabIconSpriteName;
		
		UIButton tabBtn = tab.GetComponent<UIButton>();
		// The closure captures this call's subcategoryType, so each tab selects its own
		// subcategory. EventDelegate.Set replaces any earlier click handler.
		EventDelegate.Set(tabBtn.onClick, delegate { SelectTab(subcategoryType); });

		GameObject tabPanelPrefab = Resources.Load<GameObject>("GUI/Shop/ShopCategoryPanel");
		GameObject tabPanel = NGUITools.AddChild(gameObject, tabPanelPrefab);
		mTabPanels.Add(subcategoryType, tabPanel);
	}

	private void AddOffer(ShopOfferModel offer, List<GameObject> offerPanels, GameObject parent)
	{
		GameObject offerPrefab = Resources.Load<GameObject>("GUI/Shop/ShopOfferPanel");
		GameObject newOfferPanel = NGUITools.AddChild(parent, offerPrefab);

		CSShopItemUI shopItem = newOfferPanel.GetComponent<CSShopItemUI>();
		// The item UI reads the offer and sets its own state; the panel is then recorded in the
		// caller's list.
		shopItem.SetOffer(offer);

		offerPanels.Add(newOfferPanel);
	}

	private void SelectTab(ItemSubcategoryType subcategoryType)
	{
		SetSubcategory(subcategoryType);
	}

	public void SetSubcategory(ItemSubcategoryType subcategoryType)
	{
		// Every tab is updated on each call, not just the old and new selections.
		foreach (KeyValuePair<ItemSubcategoryType, GameObject> kvp in mTabs)
		{
			GameObject tab = kvp.Value;
			UISprite tabBg = tab.GetComponent<UISprite>();
			UIButton tabBtn = tab.GetComponent<UIButton>();
			UISprite tabIcon = tab.transform.Find("Icon").GetComponent<UISprite>();

			bool isSelected = (subcategoryType == kvp.Key);
			int localDepth = (isSelected) ? TabDepthSelected : TabDepthDeselected;

			tabBg.depth = localDepth;

			Vector3 tabScale = (isSelected) ? TabScaleSelected : TabScaleDeselected;
			// The scale tween runs on every tab, including tabs that are already at the target
			// scale.
			tab.transform.DOScale(tabScale, .4f).SetEase(Ease.OutBack);

			Color tabColor = (isSelected) ? TabColorSelected : TabColorDeselected;
			// The tint goes on the button's default colour and on the icon, so the hover and press
			// colours are unaffected.
			tabBtn.defaultColor = tabColor;
			tabIcon.color = tabColor;
		}
		
		foreach (KeyValuePair<ItemSubcategoryType, GameObject> kvp in mTabPanels)
		{
			bool isSelected = (subcategoryType == kvp.Key);
			GameObject tabPanel = kvp.Value;
			
			// Only the selected subcategory's panel stays active.
			tabPanel.SetActive(isSelected);
			
			if (isSelected)
			{
				UIScrollView offerScrollView = tabPanel.GetComponentInChildren<UIScrollView>();
				// The scroll view goes back to its start each time its tab is chosen.
				offerScrollView.ResetPosition();
			}
		}
	}
	
	/// <summary>
	/// The screen is only deactivated, so its tabs and panels remain for the next time it is shown.
	/// </summary>
	public void BackCallback()
	{
		gameObject.SetActive(false);
	}
}
