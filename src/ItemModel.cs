/*
 * Represents one catalog item. Only itemId is stored in Parse; category, subcategory, atlas, icon
 * and prefab path are plain fields that ItemController fills from local definitions after loading.
 */
using UnityEngine;

using Parse;

[ParseClassName("Item")]
public class ItemModel : ParseObject 
{
    [ParseFieldName("itemId")]
    public string itemId
    {
        get { return GetProperty<string>("itemId"); }
        set { SetProperty<string>(value, "itemId"); }
    } 

    /// <summary>
    /// These are not Parse fields, so they are never saved and start at their defaults on each
    /// load.
    /// </summary>
    public ItemCategoryType category;
    public ItemSubcategoryType subCategory;
    public int atlas;
    public string icon;
    public string prefabPath;

    public override string ToString()
    {
        string strRepresentation = "ItemModel:";
        strRepresentation += "ObjectId: " + base.ObjectId;
        strRepresentation += ", itemId: " + itemId.ToString();
        strRepresentation += ", category: " + category.ToString();
        strRepresentation += ", subcategory: " + subCategory.ToString();
        strRepresentation += ", atlas: " + atlas.ToString();
        strRepresentation += ", icon: " + icon;
        strRepresentation += ", prefabPath: " + prefabPath;

        return strRepresentation;
    }   
}
