/*
 * Holds a child's profile as a Parse object, along with static state for the one active child.
 * Each persisted property reads and writes the Parse field named by its string key, while isGuest
 * lives only in memory. Setting CurrentChild broadcasts SetChildProfileEvent, and
 * InventoryItemController listens for it to reload that child's inventory. CreateLocalGuestProfile
 * builds a guest with a fresh uid and passes it to LoginController, and GetIcon turns the int icon
 * field into a name from Icons.
 */
using UnityEngine;
using System.Collections.Generic;
using Parse;

[ParseClassName("ChildProfile")]
public class ChildProfile : ParseObject {

    // - fields ------------------------------------------------

    [ParseFieldName("parent")]
    public CSParseUser parent
    {
        // The string key must match the ParseFieldName above; every property in this class follows
        // this get and set pattern.
        get { return GetProperty<CSParseUser>("parent"); }
        set { SetProperty<CSParseUser>(value, "parent"); }
    }

    [ParseFieldName("displayName")]
    public string displayName
    {
        get { return GetProperty<string>("displayName"); }
        set { SetProperty<string>(value, "displayName"); }
    }

    [ParseFieldName("icon")]
    public int icon
    {
        get { return GetProperty<int>("icon"); }
        set { SetProperty<int>(value, "icon"); }
    }

    [ParseFieldName("slot")]
    public int slot
    {
        get { return GetProperty<int>("slot"); }
        set { SetProperty<int>(value, "slot"); }
    }

    [ParseFieldName("coins")]
    public int coins
    {
        get { return GetProperty<int>("coins"); }
        set { SetProperty<int>(value, "coins"); }
    }

    [ParseFieldName("missionsCompleted")]
    public Dictionary<string, int> missionsCompleted
    {
        get { return GetProperty<Dictionary<string, int>>("missionsCompleted"); }
        set { SetProperty<Dictionary<string, int>>(value, "missionsCompleted"); }
    }

    [ParseFieldName("age")]
    public int age
    {
        get { return GetProperty<int>("age"); }
        set { SetProperty<int>(value, "age"); }
    }

    [ParseFieldName("gender")]
    public string gender
    {
        get { return GetProperty<string>("gender"); }
        set { SetProperty<string>(value, "gender"); }
    }

    [ParseFieldName("uid")]
    public string uid
    {
        get { return GetProperty<string>("uid"); }
        set { SetProperty<string>(value, "uid"); }
    }
    
    // - non-parse fields ---------------------------------------

    public bool isGuest;


    // - statics ------------------------------------------------


    private static ChildProfile mCurrentChild = null;

    /// <summary>
    /// The int icon field indexes this list of eight names; GuestIcon 0 picks the first entry and
    /// DefaultIcon 1 the second, which GetIcon falls back to.
    /// </summary>
    public static List<string> Icons = new List<string>() { "Glitch", "FooPolice", "FooChef", "FooConstruction", "FooDoctor", 
                                                            "FooNinja", "FooSkier", "FooBaseball"};
    public static int GuestIcon = 0;
    public static int DefaultIcon = 1;

    // - statics ------------------------------------------------

    public static void CreateLocalGuestProfile()
    {
        // The guest gets age -1 and a random GUID as uid, and it is not saved here.
        LoginController.SetChildProfile(new ChildProfile()
        {
            displayName = Localization.Get("AC_Guest"),
            icon = GuestIcon,
            isGuest = true,
            age = -1,
            uid = System.Guid.NewGuid().ToString()
        });
    }

    public static bool HasActiveChildProfile()
    {
        // A profile counts as active only once it has an ObjectId, so a profile that exists only
        // in memory reports false.
        if (CurrentChild == null)
        {
            return false;
        }
        else if (CurrentChild.ObjectId == null)
        {
            return false;
        }
        
        return true;
    }

    // current active child, not saved in parse
    public static ChildProfile CurrentChild
    {
        set
        {
            // The field is stored before the broadcast, so listeners that read CurrentChild see
            // the new child.
            mCurrentChild = value;
            Messenger.Broadcast(CSAccountUtil.SetChildProfileEvent);
        }
        get { return mCurrentChild; }
    }

    
    public static string GetIcon(int index)
    {
        // An index at or past the end, say 8 with eight names, logs an error and returns
        // Icons[DefaultIcon].
        if (index >= Icons.Count)
        {
            Debug.LogError("Icon index: " + index + " out of range: " + Icons.Count);
            return Icons[DefaultIcon];
        }
        return Icons[index];       
    }
}
