// The shop's prefabs, which CSShopPanel and CSShopCategoryUIBase load from Resources (J55, J56).
using UnityEngine;

public static partial class Scenes
{
    /// <summary>The shop: its front with a button per category, and the top bar with back, close and coins.</summary>
    [Prefab("GUI/Shop/ShopPanel")]
    static GameObject ShopPanel()
    {
        GameObject go = Build.Go("ShopPanel");
        CSShopPanel shop = go.AddComponent<CSShopPanel>();
        GameObject front = Build.Go("ShopFront", go);
        foreach (string category in new[] { "Characters", "Objects", "Themes", "Settings", "Sales", "Commands" })
        {
            Build.Button(front, category + "Button", shop, category + "Callback", category);
        }
        GameObject top = Build.Go("TopPanel", go);
        Build.Button(top, "BackButton", shop, "BackCallback", "Back").gameObject.SetActive(false);
        Build.Button(top, "CloseButton", shop, "CloseCallback", "X");
        Build.Label(Build.Sprite(top, "CoinFrame").gameObject, "CoinLabel");
        return go;
    }

    /// <summary>One category: its background; the tabs and their panels are added under it.</summary>
    [Prefab("GUI/Shop/ShopCategory")]
    static GameObject ShopCategory()
    {
        GameObject go = Build.Go("ShopCategory");
        go.AddComponent<CSShopCategoryUIBase>();
        Build.Sprite(go, "Background");
        return go;
    }

    [Prefab("GUI/Shop/ShopTab")]
    static GameObject ShopTab()
    {
        GameObject go = Build.Button(null, "ShopTab").gameObject;
        go.GetComponent<UISprite>().width = 120;
        Build.Sprite(go, "Icon");
        return go;
    }

    /// <summary>A subcategory's panel: a scroll view holding the grid of offers.</summary>
    [Prefab("GUI/Shop/ShopCategoryPanel")]
    static GameObject ShopCategoryPanel()
    {
        GameObject go = Build.Go("ShopCategoryPanel");
        GameObject view = Build.Go("ScrollView", go);
        view.AddComponent<UIPanel>();
        view.AddComponent<UIScrollView>();
        Build.Add<UIGrid>(view, "Grid");
        return go;
    }

    /// <summary>One offer: the buy button (its onClick is set by CSShopItemUI.SetOffer) with its marks.</summary>
    [Prefab("GUI/Shop/ShopOfferPanel")]
    static GameObject ShopOfferPanel()
    {
        GameObject go = Build.Button(null, "ShopOfferPanel").gameObject;
        CSShopItemUI offer = go.AddComponent<CSShopItemUI>();
        offer.AtlasList = new[] { Resources.Load<UIAtlas>("Atlas/ShopIconsAtlas_0") };
        foreach (string mark in new[] { "Coin", "Lock", "Star", "Trophy", "Sale" })
        {
            Build.Sprite(go, mark);
        }
        Build.Label(go, "Label");
        Build.Sprite(go, "Icon");
        return go;
    }
}
