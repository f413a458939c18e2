/*
 * Models a "see object" trigger that reuses the bump parameter list. An index into BumpChoices
 * picks the scriptable type to watch for, and the runtime fields record the seen object, the
 * looking object and the time. isQualifiedMatch applies the same wildcard order as the bump model.
 * assignContext fills only target, sender and eventTime.
 */
using UnityEngine;
using Newtonsoft.Json;

public class CSSeeEventModel : CSEventModel {

    [JsonIgnore]
    public CSScriptableType scriptableType;

    [JsonIgnore]
    public GameObject objectSeen;

    [JsonIgnore]
    public GameObject objectLooking;

    [JsonIgnore]
    public System.DateTime objectSeenTime;


    /// <summary>
    /// Index 0 selects CSScriptableType.Any; with Json.NET's defaults, the stored parameterIndex is
    /// applied afterwards through the setter.
    /// </summary>
    public CSSeeEventModel() : this(0){

    }


    public CSSeeEventModel(CSScriptableType scriptableType)
    {
        this.eventType = CSEventType.SeeObject;
        // The Bump parameter type makes the offered icons come from BumpChoices, the same list
        // that SetParameterByIndex indexes.
        this.parameterType = CSParameterType.Bump;
        this.scriptableType = scriptableType;
    }

    public CSSeeEventModel(int index)
    {
        this.eventType = CSEventType.SeeObject;
        this.parameterType = CSParameterType.Bump;
        this.SetParameterByIndex(index);
    }

    public override System.Type viewType
    {
        get{
            return typeof(CSSeeEventView);
        }
    }
    public override void SetParameterByIndex(int index)
    {
        base.SetParameterByIndex(index);

        // An index outside 0–13 throws from the list indexer.
        scriptableType = CSParameterChoices.BumpChoices[index].Key;
    }

    public override string parameterIconName{
        get{
            return CSParameterChoices.BumpChoices[this.parameterIndex].Value;
        }
    }

    /// <summary>
    /// Uses GetComponent rather than GetComponentInParent, so the controller must be on the seen or
    /// looking object itself. A null or destroyed object leaves its field unchanged. direction and
    /// position keep whatever the context already held.
    /// </summary>
    public override void assignContext(CSEventLinkContext context){
        if(objectSeen){
            context.target = objectSeen.GetComponent<CSScriptableController>();
        }

        if(objectLooking){
            context.sender = objectLooking.GetComponent<CSScriptableController>();
        }

        context.eventTime = objectSeenTime;

    }

     /// <summary>
     /// Any on either side wins first, then AnyFoo, then AnyProp. Two specific types must be equal,
     /// and a non-see model falls back to comparing eventType.
     /// </summary>
     public override bool isQualifiedMatch(CSEventModel other){

        CSSeeEventModel sem = (other as CSSeeEventModel);
        if(sem==null){
            return base.isQualifiedMatch(other);
        }

        if(this.scriptableType == CSScriptableType.Any){
            return true;
        }

        if(sem.scriptableType == CSScriptableType.Any){
            return true;
        }

        if(this.scriptableType == CSScriptableType.AnyFoo){
            // The other type's underlying number is cast to CSFooType, so the result depends on
            // whether that number names a CSFooType member.
            return System.Enum.IsDefined(typeof(CSFooType), (CSFooType)sem.scriptableType);
        }

        if(sem.scriptableType == CSScriptableType.AnyFoo){
            return System.Enum.IsDefined(typeof(CSFooType), (CSFooType)this.scriptableType);
        }

        if(this.scriptableType == CSScriptableType.AnyProp){
            return System.Enum.IsDefined(typeof(CSPropType), (CSPropType)sem.scriptableType);
        }

        if(sem.scriptableType == CSScriptableType.AnyProp){
            return System.Enum.IsDefined(typeof(CSPropType), (CSPropType)this.scriptableType);
        }


        return this.scriptableType == sem.scriptableType;
    }

}
