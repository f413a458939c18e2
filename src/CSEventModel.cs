/*
 * Abstract base for event triggers. Each subclass fixes eventType in its constructor, and
 * CreateModelFromType builds a default instance for a given type. parameterIndex records which
 * entry of a CSParameterChoices table is chosen. Writing parameterIndex goes through the virtual
 * SetParameterByIndex, so subclasses refresh their own typed field from that same index.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

public abstract class CSEventModel : IParameterizable 
{
    public CSEventType eventType;
    
    /**
     * IParameterizable
     */
    protected int mParameterIndex;
    protected CSParameterType mParameterType;

    protected CSEventModel() {}

    /// <summary>
    /// Types with no case, KitchenClearQueue among them, log an error and return null, so callers
    /// must check the result.
    /// </summary>
    public static CSEventModel CreateModelFromType(CSEventType eventType)
    {
        switch(eventType)
        {
            case CSEventType.BumpObject:
                return new CSBumpEventModel();
            case CSEventType.CollectCoin:
                return new CSCollectCoinEventModel();
            case CSEventType.CollectStar:
                return new CSCollectStarEventModel();
            case CSEventType.SceneStart:
                return new CSStartSceneEventModel();
            case CSEventType.SeeObject:
                return new CSSeeEventModel();
            case CSEventType.ShoutEvent:
                return new CSShoutEventModel();
            case CSEventType.Tap:
                return new CSTapEventModel();
            default:
                Debug.LogError("Need to add eventType: " + eventType);
                break;
        }
        return null;
    }

    /**
     * IParameterizable 
     */
    public int parameterIndex {
        get{
            return mParameterIndex;
        }
        // Because the setter goes through SetParameterByIndex, subclass fields stay in step,
        // including when Json.NET assigns the value during deserialization.
        set{
            SetParameterByIndex(value);
        }
    }

    [JsonIgnore]
    public CSParameterType parameterType {
        get{
            return mParameterType;
        }
        set{
            mParameterType = value;
        }
    }

    [JsonIgnore]
    public virtual string parameterIconName{
        get{
            return string.Empty;
        }
    }

    /// <summary>
    /// The default match compares eventType alone; other must not be null.
    /// </summary>
    public virtual bool isQualifiedMatch(CSEventModel other){

        return this.eventType == other.eventType;
    }

    public virtual void assignContext(CSEventLinkContext context){
        
    }

    public virtual void SetParameterByIndex(int index)
    {
        this.mParameterIndex = index;
    }

    [JsonIgnore]
    public abstract System.Type viewType {
        get;
    }

    /// <summary>
    /// Linear search that returns the first position of scriptableType in ScriptableChoices, or -1
    /// when it is absent. For example, AnyFoo gives 1 and Glitch gives 2.
    /// </summary>
    public static int GetParameterIndex(CSScriptableType scriptableType)
    {
        int index = 0;
        foreach(KeyValuePair<CSScriptableType, string> kvp in CSParameterChoices.ScriptableChoices)
        {
            if(kvp.Key == scriptableType)
            {
                return index;
            }
            index++;
        }
        return -1;
    }

}
