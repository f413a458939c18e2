/*
 * Links an owning ChildProfile to an ItemModel as one Parse InventoryItem row;
 * InventoryItemController queries these rows by owner and by item.
 */
using UnityEngine;

using Parse;

[ParseClassName("InventoryItem")]
public class InventoryItemModel : ParseObject
{
    [ParseFieldName("owner")]
    public ChildProfile owner
    {
        get { return GetProperty<ChildProfile>("owner"); }
        set { SetProperty<ChildProfile>(value, "owner"); }
    }

    [ParseFieldName("item")]
    public ItemModel item
    {
        get { return GetProperty<ItemModel>("item"); }
        set { SetProperty<ItemModel>(value, "item"); }
    }
}
