/*
 * Static lookup tables from scriptable kind to item data; only ObjectDefinitions has entries here,
 * and GetObjectDefinition reads it by enum name.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemDefinitions {
    /// <summary>
    /// WoodCrate maps to FSProps/FSWoodCrate here, not to the Props/WoodCrate path used in
    /// CSScriptableTypeUtility.
    /// </summary>
    public static Dictionary<CSScriptableType, ItemData> ObjectDefinitions = new Dictionary<CSScriptableType, ItemData>{
            {CSScriptableType.WoodCrate, new ItemData(0, ItemCategoryType.Objects, ItemSubcategoryType.ObjectBlock, 
                                                      "FSWoodCrate", "FSProps/FSWoodCrate")},
            {CSScriptableType.MetalCrate, new ItemData(0, ItemCategoryType.Objects, ItemSubcategoryType.ObjectBlock, 
                                                      "FSMetalCrate", "FSProps/FSMetalCrate")},
        {CSScriptableType.FSBrownBrick, new ItemData(0, ItemCategoryType.Objects, ItemSubcategoryType.ObjectBlock, 
                                                      "FSBrownBrick", "FSProps/FSBrownBrick")}
    };

    public static Dictionary<CSScriptableType, CSFooData> FooDefinitions = new Dictionary<CSScriptableType, CSFooData>();
    public static Dictionary<CSScriptableType, BackgroundData> BackgroundDefinitions = new Dictionary<CSScriptableType, BackgroundData>();
    public static Dictionary<CSScriptableType, StickerData> StickerDefinitions = new Dictionary<CSScriptableType, StickerData>();

    public static ItemData GetObjectDefinition(string itemId) {
        // Enum.Parse is case-sensitive here and throws ArgumentException for a name that is not a
        // CSScriptableType member.
        var id = (CSScriptableType)System.Enum.Parse(typeof(CSScriptableType), itemId);
        ItemData item = null;
        // A valid kind without an entry, such as Apple, leaves item null, and null is returned.
        ObjectDefinitions.TryGetValue(id, out item);
        return item;
    }
}
