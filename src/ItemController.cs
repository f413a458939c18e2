/*
 * Loads the whole Item catalog from Parse and indexes it by ObjectId and by itemId in static
 * dictionaries. Awake keeps a single instance alive across scene loads and, when online, starts
 * QueryItems as a coroutine. QueryItems merges each item's local definition into the model, sets
 * IsComplete and broadcasts ItemQueryComplete. InventoryItemController waits for that broadcast
 * before it queries the child's inventory.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Parse;

public class ItemController : MonoBehaviour 
{
    // - vars ------------------------------------------------
    public static Dictionary<string, ItemModel> ItemsByObjectId = new Dictionary<string, ItemModel>();
    public static Dictionary<string, ItemModel> ItemsByItemId = new Dictionary<string, ItemModel>();

    public static bool IsComplete = false;

    /// <summary>
    /// The event name other classes subscribe to through Messenger; it is sent only after a
    /// successful catalog load.
    /// </summary>
    public static string ItemQueryComplete = "ItemQueryComplete";

    // - statics ------------------------------------------------
    public static ItemModel GetItemByObjectId(string objectId)
    {
        // Returns null for an unknown ObjectId instead of throwing.
        ItemModel item = null;
        ItemsByObjectId.TryGetValue(objectId, out item);
        return item;
    }

    public static ItemModel GetItemByItemId(string itemId)
    {
        ItemModel item = null;
        ItemsByItemId.TryGetValue(itemId, out item);
        return item;
    }

    private static ItemController instance = null;
    public static ItemController Instance
    {
        get { return instance; }
    }


    // - methods ------------------------------------------------
    
    private void Awake()
    {
        if(instance)
        {
            DestroyImmediate(gameObject);
            return;
        }
        
        instance = this;
        DontDestroyOnLoad(gameObject);
 
        // Offline, the catalog is never queried, so both dictionaries stay empty and IsComplete
        // stays false.
        if(CSGameStateController.isOnline == true)
        {
            StartCoroutine(QueryItems());   
        }        
    }
   
    public IEnumerator QueryItems()
    {
        Debug.Log("QueryItems start.");

        FindObjectOfType<CSGameStateController>().ShowWaiting("Loading Items...");

        IsComplete = false;

        // The query has no constraints, so it asks for every Item row.
        var query = new ParseQuery<ItemModel>();

        var task = query.FindAsync();  
        while (!task.IsCompleted)
        {
            yield return null;    
        }
        
        // On failure the waiting indicator is hidden and no completion event is sent.
        if (task.IsFaulted || task.IsCanceled)
        {
            Debug.LogError("QueryItems failed.");
            FindObjectOfType<CSGameStateController>().HideWaiting();
            yield break;    
        }

        IEnumerable<ItemModel> result = task.Result;
        
        foreach (ItemModel item in result)
        {
            // Category, atlas, icon and prefab come from local definitions keyed by itemId; an itemId
            // with no local definition (a character, say) makes data null and keeps the defaults.
            ItemData data = ItemDefinitions.GetObjectDefinition(item.itemId);          
            if (data != null)
            {
                item.category = data.category;
                item.subCategory = data.subcategory;
                item.atlas = data.atlasId;
                item.icon = data.icon;
                item.prefabPath = data.prefabPath;
            }

            Debug.Log("  adding item: " + item);
            
            // Both keys must be unique across the result, because Dictionary.Add does not accept a
            // repeated key.
            ItemsByObjectId.Add(item.ObjectId, item);
            ItemsByItemId.Add(item.itemId, item);
        }

        Debug.Log("QueryItems complete: found " + ItemsByObjectId.Count + " items.");

        IsComplete = true;

        FindObjectOfType<CSGameStateController>().HideWaiting();

        // Sent last, after both dictionaries are filled and IsComplete is true, so listeners can
        // look items up right away.
        Messenger.Broadcast(ItemQueryComplete);
    }
}
