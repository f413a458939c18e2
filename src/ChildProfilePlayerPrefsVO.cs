/*
 * Flattens a ChildProfile into plain public fields that Newtonsoft.Json can write as a string, and
 * rebuilds a ChildProfile from them. The constructor copies the persisted fields in,
 * ToChildProfile copies them back out, and Serialize emits the JSON.
 */
using UnityEngine;

using Newtonsoft.Json;

public class ChildProfilePlayerPrefsVO
{
    public string objectId;
    public string displayName;
    public int age;
    public string gender;
    public int coins;
    public int icon;
    public string parentObjectId;
    public int slot;
	public string uid;
    
    public ChildProfilePlayerPrefsVO(ChildProfile profile)
    {
        // A null profile leaves every field at its default.
        if (profile != null)
        {
            objectId = profile.ObjectId;
            displayName = profile.displayName;
            age = profile.age;
            gender = profile.gender;
            coins = profile.coins;
            icon = profile.icon;
			uid = profile.uid;

            if (profile.parent != null)
            {
                // Despite its name, parentObjectId stores the parent's uid, and ToChildProfile
                // compares it against the current user's uid.
                parentObjectId = profile.parent.uid;
            }
            else if (CSGameStateController.isOnline == false)  //we are offline and the parent is empty so grab the guid stored in playerprefs
            {
                // With no parent while offline, the uid saved under PARSE_GUID is used as the
                // parent's uid.
                parentObjectId = PlayerPrefs.GetString(PlayerPrefsStatics.PARSE_GUID);
                Debug.Log("offline -- use guid  " + parentObjectId);
            }

            slot = profile.slot;
        }
    }

    public ChildProfile ToChildProfile()
    {
        ChildProfile profile = new ChildProfile();

        profile.ObjectId = objectId;
        profile.displayName = displayName;
        profile.age = age;
        profile.gender = gender;
        profile.coins = coins;
        profile.icon = icon;
        profile.slot = slot;
		profile.uid = uid;

        if (CSParseUser.CurrentUser != null)
        {
            Debug.Log("user guid: " + CSParseUser.CurrentUser.uid);
            Debug.Log("parent guid: " + parentObjectId);
            // The parent link is restored only when the saved uid matches the logged-in user's
            // uid; otherwise, or when no user is logged in, parent stays unset.
            if (CSParseUser.CurrentUser.uid == parentObjectId)
            {
                profile.parent = CSParseUser.CurrentUser;
            }
        }

        return profile;
    }

    public string Serialize()
    {
        return JsonConvert.SerializeObject(this);        
    }
}
