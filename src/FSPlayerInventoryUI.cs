/*
 * Runs the studio inventory drawer, which slides open when the editor enters draw state and closes
 * for erase, move and play. Its three tabs switch between the character, object and setting
 * categories. Choosing a category swaps the background and tab sprites, then destroys and rebuilds
 * one section per subcategory, stacked downward by each section's height. A purchase in the shown
 * category rebuilds it so the new item appears. Awake records the open position before Start
 * builds the default category and registers the listeners.
 */
using UnityEngine;
using System.Collections.Generic;

using DG.Tweening;

public class FSPlayerInventoryUI : MonoBehaviour 
{
	public UISprite backgroundCharacters;
	public UISprite backgroundObjects;
	public UISprite backgroundSettings;
	public UIPanel subcategoriesPanel;
	public float showHideDuration = 0.5f;

	public UISprite characterButton;
	public UISprite objectsButton;
	public UISprite settingsButton;

	private ItemCategoryType mCurrentCategory = ItemCategoryType.None;

	private Vector3 mOpenPos;
	private Vector3 mClosedPos;

	/// <summary>
	/// Index 0 of each pair is the tab's sprite when inactive, and index 1 is its sprite when it is
	/// the current category.
	/// </summary>
	private Dictionary<ItemCategoryType, List<string> > mCategoryIconSprites = new Dictionary<ItemCategoryType, List<string>> ()
	{
		{ItemCategoryType.Characters,
			new List<string>() { "inventory_char_normal", "inventory_char_selected"} },
		{ItemCategoryType.Objects,
			new List<string>() { "inventory_objects_normal", "inventory_objects_selected"} },
		{ItemCategoryType.Settings,
			new List<string>() { "inventory_settings_normal", "inventory_settings_selected"} }
	};

	public ItemCategoryType defaultCategory;
	
	private List<FSPlayerInventorySubcategoryUI> mSubcategories;

	void Awake()
	{
		Debug.Log("Player inventory awake");
		
		mOpenPos = transform.localPosition;
		// The closed position is 900 units below the open one, and the drawer starts closed.
		mClosedPos = new Vector3(mOpenPos.x, mOpenPos.y-900, mOpenPos.z);
		
		transform.localPosition = mClosedPos;
	}

	void Start()
	{
		Debug.Log("Player inventory start");
		
		Messenger.AddListener<InventoryItemModel>(InventoryItemController.EventOnItemPurchased, OnItemPurchased);
		
		InventoryItemController inventoryController = InventoryItemController.Instance;

		mSubcategories = new List<FSPlayerInventorySubcategoryUI>();
		
		// mCurrentCategory starts as None, so this builds the default category unless
		// defaultCategory is also None, in which case nothing is built.
		SetCategory(defaultCategory);

		Messenger.AddListener(StudioEditorController.EventChangeToDrawState, OpenEditor);
		Messenger.AddListener(StudioEditorController.EventChangeToEraseState, CloseEditor);
		Messenger.AddListener(StudioEditorController.EventChangeToMoveState, CloseEditor);
		Messenger.AddListener(StudioEditorController.EventChangeToPlayState, CloseEditor);
	}
	
	void OnDestroy()
	{
		Debug.Log("player inventory destroyed");
	}


	private void OnItemPurchased(InventoryItemModel inventoryItem)
	{
		ItemModel itemModel = inventoryItem.item;

		// Purchases in another category are ignored here; they show up the next time that tab is
		// selected, because switching tabs rebuilds the sections.
		if (itemModel.category == mCurrentCategory)
		{
			RefreshCurrentCategory();
		}
	}
	
	public void SetCategory(ItemCategoryType categoryType, bool forceRefresh=false)
	{
		// Selecting the tab that is already current does nothing unless forceRefresh is set, which
		// RefreshCurrentCategory uses to rebuild in place.
		if (mCurrentCategory != categoryType || forceRefresh)
		{
			mCurrentCategory = categoryType;

			// A category other than the three listed leaves the backgrounds and tab sprites as
			// they were, but still rebuilds the subcategories.
			switch (mCurrentCategory)
			{
				case ItemCategoryType.Characters:
					backgroundCharacters.gameObject.SetActive(true);
					backgroundObjects.gameObject.SetActive(false);
					backgroundSettings.gameObject.SetActive(false);

					characterButton.spriteName = mCategoryIconSprites[ItemCategoryType.Characters][1];
					objectsButton.spriteName = mCategoryIconSprites[ItemCategoryType.Objects][0];
					settingsButton.spriteName = mCategoryIconSprites[ItemCategoryType.Settings][0];
					break;

				case ItemCategoryType.Objects:
					backgroundObjects.gameObject.SetActive(true);
					backgroundSettings.gameObject.SetActive(false);
					backgroundCharacters.gameObject.SetActive(false);
					
					characterButton.spriteName = mCategoryIconSprites[ItemCategoryType.Characters][0];
					objectsButton.spriteName = mCategoryIconSprites[ItemCategoryType.Objects][1];
					settingsButton.spriteName = mCategoryIconSprites[ItemCategoryType.Settings][0];
					break;

				case ItemCategoryType.Settings:
					backgroundSettings.gameObject.SetActive(true);
					backgroundObjects.gameObject.SetActive(false);
					backgroundCharacters.gameObject.SetActive(false);
					
					characterButton.spriteName = mCategoryIconSprites[ItemCategoryType.Characters][0];
					objectsButton.spriteName = mCategoryIconSprites[ItemCategoryType.Objects][0];
					settingsButton.spriteName = mCategoryIconSprites[ItemCategoryType.Settings][1];
					break;
			}
			
			ClearSubcategories();
			
			List<ItemSubcategoryType> subcategoriesInCategory = InventoryItemController.GetSubcategories(categoryType);
			Debug.Log("# items: " + subcategoriesInCategory.Count);
			
			if(subcategoriesInCategory != null)
			{
				// Sections stack down from y 0: if the first section is 260 high, the second
				// starts at y -260, and both sit at x -12.
				Vector3 currY = new Vector3(-12f, 0, 0);

				foreach(ItemSubcategoryType subcategoryType in subcategoriesInCategory)
				{
					GameObject subcategoryGO = NGUITools.AddChild(subcategoriesPanel.gameObject, Resources.Load<GameObject>("Studio/GUI/FSInventorySubcategoryUI") );

					FSPlayerInventorySubcategoryUI newSubcategory = subcategoryGO.GetComponent<FSPlayerInventorySubcategoryUI>();
					newSubcategory.category = mCurrentCategory;
					newSubcategory.subcategory = subcategoryType;

					string icon = CSItemType.SubcategoryTabIcons[subcategoryType];
					newSubcategory.SetIcon(icon);
					
					newSubcategory.transform.localPosition = currY;

					List<InventoryItemModel> inventoryItems = InventoryItemController.GetSubcategoryItems(subcategoryType);
					newSubcategory.SetItems(inventoryItems);

					mSubcategories.Add(newSubcategory);
					// height is read after SetItems, so it counts this section's items.
					currY.y -= newSubcategory.height;
				}
			}
			
			UIScrollView gridScroll = subcategoriesPanel.GetComponent<UIScrollView>();
			// Scrolls the list back to its start after every rebuild.
			gridScroll.ResetPosition();
		}
	}

	private void RefreshCurrentCategory()
	{
		SetCategory(mCurrentCategory, true);
	}

	private void ClearSubcategories()
	{
		if (mSubcategories.Count > 0)
		{

			foreach(FSPlayerInventorySubcategoryUI subcat in mSubcategories)
			{
				NGUITools.Destroy (subcat.gameObject);
			}
		}
		
		// A new list replaces the old one, so the destroyed sections are not kept.
		mSubcategories = new List<FSPlayerInventorySubcategoryUI>();
	}

	public void OnCharactersClick()
	{
		SetCategory(ItemCategoryType.Characters);
	}

	public void OnObjectsClick()
	{
		SetCategory(ItemCategoryType.Objects);
	}
	
	public void OnSettingsClick()
	{
		SetCategory(ItemCategoryType.Settings);
	}
	

	// when they are done editing in the inventory
	public void OnCloseButtonClick()
	{
		// Switches the studio editor into move state instead of moving the drawer here.
		StudioEditorController studioEditor = CSFacade.Global.editorController as StudioEditorController;
		studioEditor.ChangeToMoveState();
	}

	public void OpenEditor()
	{
		// DOTween moves the drawer's local position to the open position over showHideDuration
		// seconds.
		transform.DOLocalMove(mOpenPos, showHideDuration);
	}
	
	public void CloseEditor()
	{
		transform.DOLocalMove(mClosedPos, showHideDuration);
	}

}
