/*
 * Defines item categories and subcategories, and a plain record of an item's atlas, category,
 * subcategory, icon name and prefab path.
 */
using UnityEngine;

public enum ItemCategoryType {
    None,
    Foos,
    Objects,
    Iaps,
    Characters,
    Settings,
    Themes,
    Sales,
    Commands
}

/// <summary>
/// Subcategories are grouped only by the comments below; the enum itself does not tie a subcategory
/// to its category.
/// </summary>
public enum ItemSubcategoryType {
    None,
    // character subcategory types
    CharacterFoo,
    CharacterPet,
    CharacterEnemy,
    // object subcategory types
    ObjectCollectible,
    ObjectHazard,
    ObjectBlock,
    ObjectProp,
    // setting subcategory types
    SettingBackground,
    SettingSign,
    SettingSticker
}

public class ItemData {
    /// <summary>
    /// Set from the constructor's atlas argument.
    /// </summary>
    public int atlasId;
    public ItemCategoryType category;
    public ItemSubcategoryType subcategory;
    public string icon;
    public string prefabPath;

    public ItemData(int atlas, ItemCategoryType category, ItemSubcategoryType subcategory, string icon, string prefabPath) {
        this.atlasId = atlas;
        this.category = category;
        this.subcategory = subcategory;
        this.icon = icon;
        this.prefabPath = prefabPath;
    }
}
