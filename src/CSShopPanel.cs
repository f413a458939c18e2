using UnityEngine;
using System.Collections.Generic;


#if UNITY_EDITOR
using UnityEditor;
#endif


public class CSShopPanel : MonoBehaviour {

	private GameObject		mShopFront;
	private GameObject		mTopPanel;
	private GameObject		mCurrentCategory;
	private UIButton		mBackButton;
	private UILabel			mCoinLabel;

	private Dictionary<ItemCategoryType, GameObject> mShopCategoryPanels = 
		new Dictionary<ItemCategoryType, GameObject>();


	protected void Awake()
	{
		ResolutionSwitchController.SetAtlas(
			"ShopAtlas", "ShopAtlasHD", "ShopAtlasSD");
		ResolutionSwitchController.SetAtlas(
			"ShopIconsAtlas_0", "ShopIconsAtlas_0HD", "ShopIconsAtlas_0SD");
		
		mShopFront	 	= transform.Find("ShopFront").gameObject;
		mTopPanel	 	= transform.Find("TopPanel").gameObject;
		mBackButton		= mTopPanel.transform.Find("BackButton").GetComponent<UIButton>();
		mCoinLabel		= mTopPanel.transform.Find("CoinFrame").GetComponentInChildren<UILabel>();
    }

    protected void Start()
    {
		UpdateCoinLabel();
		Messenger.AddListener(CSFacade.CoinUpdatedNotification, UpdateCoinLabel);
	}

	protected void OnDestroy()
	{
		Messenger.RemoveListener(CSFacade.CoinUpdatedNotification, UpdateCoinLabel);
	}

	private void UpdateCoinLabel()
	{
		if (ChildProfile.CurrentChild != null)
		{
			string coinString = ChildProfile.CurrentChild.coins.ToString();
			mCoinLabel.text = coinString;
			DG.Tweening.ShortcutExtensions.DOPunchScale(mCoinLabel.transform.parent, 
			new Vector3(0.1f, 0.1f, 0.1f), 0.4f);	
		}
	}
	
	public static void Open(ItemCategoryType category = ItemCategoryType.None,
		ItemSubcategoryType subcategory = ItemSubcategoryType.None)
	{
		GameObject parent = FindObjectOfType<UIRoot>().gameObject;
		GameObject shopPanel = NGUITools.AddChild(parent, 
			Resources.Load<GameObject>("GUI/Shop/ShopPanel"));
		CSShopPanel cscShopPanel = shopPanel.GetComponent<CSShopPanel>();
		if (category != ItemCategoryType.None)
		{
			cscShopPanel.CategoryCallback(category);
			if (subcategory != ItemSubcategoryType.None)
			{
				cscShopPanel.SetSubcategory(subcategory);
			}
		}
	}

	public void BackCallback()
	{
		if (mCurrentCategory != null)
		{
			mCurrentCategory.SetActive(false);
			mCurrentCategory = null;
		}
		
		mShopFront.SetActive(true);
		mBackButton.gameObject.SetActive(false);
	}

	public void CharactersCallback()
	{
		CategoryCallback(ItemCategoryType.Characters);
	}

	public void ObjectsCallback()
	{
		CategoryCallback(ItemCategoryType.Objects);
	}

	public void ThemesCallback()
	{
		CategoryCallback(ItemCategoryType.Themes);
	}

	public void SettingsCallback()
	{
		CategoryCallback(ItemCategoryType.Settings);
	}
	
	public void SalesCallback()
	{
		CategoryCallback(ItemCategoryType.Sales);
	}

	public void CommandsCallback()
	{
		CategoryCallback(ItemCategoryType.Commands);
	}

	public void CategoryCallback(ItemCategoryType category)
	{
		GameObject panel;
		if (!mShopCategoryPanels.TryGetValue(category, 
			out panel))
		{			
			GameObject prefab = Resources.Load<GameObject>("GUI/Shop/ShopCategory");
			panel = NGUITools.AddChild(gameObject, prefab);
			panel.name = "ShopCategory[" + category + "]";
			CSShopCategoryUIBase ui = panel.GetComponent<CSShopCategoryUIBase>();
			ui.SetCategory(category);
			mShopCategoryPanels[category] = panel;
		}
		mCurrentCategory = panel;		
		mCurrentCategory.SetActive(true);
		
		mShopFront.SetActive(false);
		mBackButton.gameObject.SetActive(true);
	}
	
	public void SetSubcategory(ItemSubcategoryType subcategory)
	{
		CSShopCategoryUIBase ui = mCurrentCategory.GetComponent<CSShopCategoryUIBase>();
		ui.SetSubcategory(subcategory);
	}

	public void CloseCallback()
	{
		Destroy(gameObject);
	}

}
