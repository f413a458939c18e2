/*
 * Fills one inventory subcategory section with an icon for each owned item in a four-column grid.
 * It reports the section's height so sections can be stacked, and it opens the shop for its
 * category and subcategory. Each icon is set up as a draggable prop tile that carries the item's
 * prefab.
 */
using UnityEngine;
using System.Collections.Generic;

public class FSPlayerInventorySubcategoryUI : MonoBehaviour 
{
	public UIGrid grid;
	public UIButton shopButton;
	public UISprite subcategoryIcon;

	[HideInInspector]
	public ItemCategoryType category;

	[HideInInspector]
	public ItemSubcategoryType subcategory;

	private List<GameObject> mIconSprites;

	private float mIconSize;
	
	private int mColumnLimit = 4;
	public float height
	{
		get { 
			// Height is the 60 padding plus one cell height per started row: five items with
			// 100-high cells give two rows and 260, and no items give 60.
			float f = (float)mIconSprites.Count / mColumnLimit;
			int numRows = Mathf.CeilToInt(f);
			float gridHeight = numRows * mIconSize;
			return mPadding + gridHeight;
		}
	}

	private static int mPadding = 60;

	void Awake()
	{
		mIconSprites = new List<GameObject>();
		// Cell height is read once here, so grid must already be assigned when Awake runs.
		mIconSize = grid.cellHeight;
	}

	public void SetIcon(string value)
	{
		subcategoryIcon.spriteName = value;
	}

	public void SetItems(List<InventoryItemModel> items)
	{
		// Old icon objects are destroyed before the list is replaced.
		foreach (GameObject oldIcon in mIconSprites)
		{
			NGUITools.Destroy(oldIcon);
		}
		mIconSprites = new List<GameObject>();
		
		// A null list only clears the old icons and skips the grid reposition.
		if (items != null)
		{
			foreach (InventoryItemModel inventoryItem in items)
			{
				ItemModel itemModel = inventoryItem.item;
				
				GameObject newObj = NGUITools.AddChild(grid.gameObject, Resources.Load<GameObject>("FSInventoryIcon") );
				mIconSprites.Add(newObj);
	
				GameObject prefab = CSItemtoPrefabUtility.GetPrefab(itemModel.itemId);
				FSPropTileView tileView = newObj.GetComponent<FSPropTileView>();
				tileView.PropPrefab = prefab;

				UISprite sprite = newObj.GetComponent<UISprite>();
				sprite.spriteName = itemModel.icon;
			}

			grid.Reposition();
		}
	}

	public void OpenShop()
	{
		CSShopPanel.Open(category, subcategory);
	}
}
