/*
 * Static string key names grouped in one class; SUBSCRIPTION_DATA is the only value ending with an
 * underscore.
 */
using UnityEngine;

public class PlayerPrefsStatics {
    public static string AGE_GENDER_MIGRATED = "ageGenderMigrated";
    public static string INVENTORY_MIGRATED = "inventoryMigrated";
    public static string PARSE_USERNAME = "ParseUsername";
    public static string PARSE_PASSWORD = "ParsePassword";
    public static string PARSE_GUID = "uid";
    public static string SUBSCRIPTION_DATA = "SubscriptionData_";
}
