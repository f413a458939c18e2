/*
 * CSScriptableModelData is the serialized record of a scriptable: its type, player number, a float
 * list and max health. The MonoBehaviour CSScriptableModel wraps one record and adds inspector
 * flags and current health. scriptableType and MaxHealth read and write through to the record;
 * Health does not, so it is not part of the saved data.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

[System.Serializable]
public class CSScriptableModelData
{
    /// <summary>
    /// The converter writes the enum's name instead of its number.
    /// </summary>
    [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
    public CSScriptableType scriptableType;
    public int PlayerNumber;
    [HideInInspector]
    public List<float> posHprScale;
    public int MaxHealth = 1;
}

public class CSScriptableModel : MonoBehaviour
{
    [SerializeField]
    private CSScriptableModelData mData;
    [Tooltip("Does this Scriptable react to bombs?")]
    public bool IgnoreBombs = false;
    public bool BreaksCrates = false;
    [HideInInspector]
    public bool Spawned = false;
    [Tooltip("Can this Scriptable be destroyed by bombs?")]
    public bool DestroyOnBombed = true;
    [HideInInspector]
    public bool isBoredAllowed =  true;
    public  CSScriptableModel()
    {
        // Creates a record so the pass-through properties have one to read before any data is
        // assigned.
        mData = new CSScriptableModelData();
    }

    public CSScriptableModelData data
    {
        get { return mData; }
        // Replacing the record changes scriptableType and MaxHealth with it, but not Health.
        set { mData = value; }
    }

    public CSScriptableType scriptableType
    {
        get { return mData.scriptableType; }
        set { mData.scriptableType = value; }
    }

    /// <summary>
    /// Starts at 1 whatever MaxHealth is; subclasses such as CSFooModel set both.
    /// </summary>
    private int mHealth = 1;

    public int Health
    {
        get { return mHealth; }
        set { mHealth = value; }
    }

    public int MaxHealth
    {
        get { return mData.MaxHealth; }
        set { mData.MaxHealth = value; }
    }
}
