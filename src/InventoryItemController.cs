/*
 * Keeps the current child's owned items in three static lookups: by inventory row ObjectId, by
 * item itemId, and by subcategory. When online, Start subscribes so that both the end of
 * ItemController's catalog load and any change of CurrentChild call StartQuery. StartQuery swaps
 * in empty lookups and runs QueryInventory as a coroutine. QueryInventory pairs each fetched row
 * with the catalog's ItemModel, so the catalog has to be loaded first, and the ItemQueryComplete
 * subscription arranges that. JustPurchased adds a single newly bought item without a full reload.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Parse;

public class InventoryItemController : MonoBehaviour
{
    public static string EventOnItemPurchased = "EventOnItemPurchased";

    // - vars --------------------------------------------------
    public static Dictionary<string, InventoryItemModel> ItemsByObjectId = new Dictionary<string, InventoryItemModel>();
    /// <summary>
    /// Keyed by ItemModel.itemId, so each catalog item can appear here at most once; ownsItem reads
    /// only this table.
    /// </summary>
    public static Dictionary<string, InventoryItemModel> ItemsByItemId = new Dictionary<string, InventoryItemModel>();
    /// <summary>
    /// Lists are created per subcategory on first use by AddToSubcategory, so a subcategory with no
    /// owned items has no key at all.
    /// </summary>
    private static Dictionary<ItemSubcategoryType, List<InventoryItemModel>> ItemsBySubCategory = new Dictionary<ItemSubcategoryType, List<InventoryItemModel>>();

    public static bool IsComplete = false;


    // - statics ------------------------------------------------
    public static List<InventoryItemModel> GetSubcategoryItems(ItemSubcategoryType subcategoryType)
    {
        // Returns null, not an empty list, when the child owns nothing in that subcategory.
        List<InventoryItemModel> items = null;
        ItemsBySubCategory.TryGetValue(subcategoryType, out items);
        return items;
    }

    public static InventoryItemModel GetItemByObjectId(string objectId)
    {
        InventoryItemModel item = null;
        ItemsByObjectId.TryGetValue(objectId, out item);
        return item;
    }

    public static InventoryItemModel GetItemByItemId(string itemId)
    {
        InventoryItemModel item = null;
        ItemsByItemId.TryGetValue(itemId, out item);
        return item;
    }

    
    // - singleton ------------------------------------------------

    private static InventoryItemController instance = null;
    public static InventoryItemController Instance
    {
        get { return instance; }
    }

    
    
    // - methods ------------------------------------------------

    private void Awake()
    {
        // A controller created after the first one destroys itself at once, so the first instance,
        // kept alive across scene loads, stays the only one.
        if (instance)
        {
            DestroyImmediate(gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(gameObject);        
    }

    void Start () 
    {
        // Offline, no listener is added and no inventory query ever runs.
        if (CSGameStateController.isOnline == true)
        {
            Messenger.AddListener(ItemController.ItemQueryComplete, StartQuery);

            // listen for child profile changes
            Messenger.AddListener(CSAccountUtil.SetChildProfileEvent, OnChildProfileChange);
        }
	}


    // all the item subcategories within a given category
    public static List<ItemSubcategoryType> GetSubcategories(ItemCategoryType categoryType)
    {
        List<ItemSubcategoryType> subcategories = null;
        // Returns null when the category has no entry in CSItemType.CategoryHierarchy.
        CSItemType.CategoryHierarchy.TryGetValue(categoryType, out subcategories);
        return subcategories;
    }   

    private void OnChildProfileChange()
    {
        StartQuery();    
    }

    public bool ownsItem(string itemId)
    {
        return ItemsByItemId.ContainsKey(itemId);
    }

    public void JustPurchased(ItemModel item)
    {        
        // Runs as a coroutine on this object because the Parse task is polled once per frame.
        StartCoroutine(QuerySingleItem(item));
    }

    private IEnumerator QuerySingleItem(ItemModel item)
    {
        // Query the inventory
        var query = new ParseQuery<InventoryItemModel>()
            .WhereEqualTo("owner", ChildProfile.CurrentChild)
            .WhereEqualTo("item", item);
        
        var task = query.FindAsync();
        while (!task.IsCompleted)
        {
            // Yielding null waits one frame, so the game keeps running while the Parse task
            // finishes.
            yield return null;
        }
        
        if (task.IsFaulted || task.IsCanceled)
        {
            Debug.LogError("QuerySingleItem failed.");
            yield break;    
        }
        
        IEnumerable<InventoryItemModel> inventoryItems = task.Result;
        
        foreach (InventoryItemModel inventoryItem in inventoryItems)
        {
            Debug.Log("QuerySingleItem adding item: " + inventoryItem.ObjectId);
            // The row is given the ItemModel that was passed in, which already carries its local
            // category and subcategory, in place of the item that came back from the server.
            inventoryItem.item = item;

            // Dictionary.Add needs new keys, so this path expects the item not to be indexed yet.
            ItemsByObjectId.Add(inventoryItem.ObjectId, inventoryItem);
            ItemsByItemId.Add(inventoryItem.item.itemId, inventoryItem);                
            AddToSubcategory(item.subCategory, inventoryItem);

            // Listeners get one event for each matching row, sent after that row is indexed.
            Messenger.Broadcast<InventoryItemModel>(EventOnItemPurchased, inventoryItem);
        }
    }

    
    private void StartQuery()
    {
        // New dictionaries replace the old ones rather than being cleared, so a list handed out
        // earlier by GetSubcategoryItems keeps the previous child's items.
        ItemsByObjectId = new Dictionary<string, InventoryItemModel>();
        ItemsByItemId = new Dictionary<string, InventoryItemModel>();
        ItemsBySubCategory = new Dictionary<ItemSubcategoryType, List<InventoryItemModel>>();

        StartCoroutine(QueryInventory());
    }

    private IEnumerator QueryInventory()
    {
        Debug.Log("QueryInventory start.");
        FindObjectOfType<CSGameStateController>().ShowWaiting("Loading Inventory...");        

        // Stays false after a failed query; the waiting indicator is hidden on that path too.
        IsComplete = false;

        // Query the inventory
        var query = new ParseQuery<InventoryItemModel>()
            .WhereEqualTo("owner", ChildProfile.CurrentChild);
        
        var task = query.FindAsync();
        while (!task.IsCompleted)
        {
            yield return null;
        }
        
        if (task.IsFaulted || task.IsCanceled)
        {
            Debug.LogError("QueryInventory failed.");
            FindObjectOfType<CSGameStateController>().HideWaiting();
            yield break;    
        }
        
        IEnumerable<InventoryItemModel> result = task.Result;
        
        foreach (InventoryItemModel inventoryItem in result)
        {
            Debug.Log("  adding item: " + inventoryItem.ObjectId);

            // Only the fetched item's ObjectId is used here; the entry from ItemController's
            // cache, with its local category, subcategory, icon and prefab, replaces the fetched
            // item.
            ItemModel item = ItemController.GetItemByObjectId(inventoryItem.item.ObjectId);
            inventoryItem.item = item;
            
            ItemsByObjectId.Add(inventoryItem.ObjectId, inventoryItem);
            ItemsByItemId.Add(inventoryItem.item.itemId, inventoryItem);
            
            AddToSubcategory(item.subCategory, inventoryItem);
        }
        
        Debug.Log("QueryInventory complete: found " + ItemsByObjectId.Count + " items.");

        // Set only after every row is indexed, so anyone checking IsComplete sees full lookups.
        IsComplete = true;

        FindObjectOfType<CSGameStateController>().HideWaiting();
    }


    private void AddToSubcategory(ItemSubcategoryType subcategory, InventoryItemModel inventoryItem)
    {           
        List<InventoryItemModel> items;
        // The first item in a subcategory creates and registers its list, and later items append
        // to that same list.
        if (ItemsBySubCategory.TryGetValue(subcategory, out items) == false)
        {
            items = new List<InventoryItemModel>();
            ItemsBySubCategory.Add(subcategory, items);
        }            
        items.Add(inventoryItem);        
    }

    /// <summary>
    /// Builds an unsaved item and inventory row with a random GUID as ObjectId and adds them only
    /// to ItemsBySubCategory, so ownsItem and the two ID lookups do not see them.
    /// </summary>
    private void AddFakeItem(ItemCategoryType category, ItemSubcategoryType subcategory, string icon, string itemId)
    {
        ItemModel item = new ItemModel();
        item.category = category;
        item.subCategory = subcategory;
        item.icon = icon;
        item.itemId = itemId;

        InventoryItemModel inventoryItem = new InventoryItemModel();
        inventoryItem.ObjectId = System.Guid.NewGuid().ToString();
        inventoryItem.item = item;        

        List<InventoryItemModel> items;
        
        if (ItemsBySubCategory.TryGetValue(item.subCategory, out items) == false)
        {
            items = new List<InventoryItemModel>();
            ItemsBySubCategory.Add(item.subCategory, items);
        }
        
        items.Add(inventoryItem);
    }
    
    public void FakeInventory()
    {
        // Fills the subcategory lookup with three local items, two characters and one block,
        // without running any query.
        AddFakeItem(ItemCategoryType.Characters, ItemSubcategoryType.CharacterFoo, "button_parameter_mushroom", ItemIdStatics.FOO_DOCTOR);
        AddFakeItem(ItemCategoryType.Characters, ItemSubcategoryType.CharacterFoo, "button_parameter_mushroom", ItemIdStatics.FOO_NINJA);
        AddFakeItem(ItemCategoryType.Objects, ItemSubcategoryType.ObjectBlock, "button_parameter_metalCrate", ItemIdStatics.WOOD_CRATE);
    }    
}
