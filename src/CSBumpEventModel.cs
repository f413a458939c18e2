/*
 * Models a bump trigger. An index into CSParameterChoices.BumpChoices picks the scriptable type to
 * listen for, and the runtime fields record one actual bump. isQualifiedMatch tests a configured
 * trigger against a runtime bump, and assignContext copies that bump's data into a
 * CSEventLinkContext. Under Json.NET's default member rules, only eventType and parameterIndex are
 * serialized, and scriptableType is rebuilt from the index.
 */
using UnityEngine;
using Newtonsoft.Json;


public class CSBumpEventModel : CSEventModel {

    [JsonIgnore]
    public CSScriptableType scriptableType;

    [JsonIgnore]
    public GameObject objectBumped;
    [JsonIgnore]
    public GameObject objectBumping;
    [JsonIgnore]
    public Vector3 direction;

    [JsonIgnore]
    public Vector3 position;

    [JsonIgnore]
    public System.DateTime bumpedTime;

    /// <summary>
    /// Index 0 is CSScriptableType.Any in BumpChoices. Json.NET can use this parameterless
    /// constructor before it assigns the stored parameterIndex.
    /// </summary>
    public CSBumpEventModel() : this(0){
    }

    public CSBumpEventModel(CSScriptableType scriptableType)
    {
        this.eventType = CSEventType.BumpObject;
        this.parameterType = CSParameterType.Bump;
        this.scriptableType = scriptableType;
    }

    public CSBumpEventModel(int index)
    {
        this.eventType = CSEventType.BumpObject;
        this.parameterType = CSParameterType.Bump;
        this.SetParameterByIndex(index);
    }

    public override System.Type viewType
    {
        get{
            return typeof(CSBumpEventView);
        }
    }

    public override void SetParameterByIndex(int index)
    {
        base.SetParameterByIndex(index);

        // An index outside 0–13 throws from the list indexer. Index 2 gives AnyFoo and 3 gives
        // AnyProp.
        this.scriptableType = CSParameterChoices.BumpChoices[index].Key;
    }

    public override string parameterIconName{
        get{
            return CSParameterChoices.BumpChoices[this.parameterIndex].Value;
        }
    }

    /// <summary>
    /// GetComponentInParent also searches ancestors, so a child collider still resolves to its
    /// controller. A null or destroyed object leaves that context field unchanged, but eventTime,
    /// direction and position are always overwritten.
    /// </summary>
    public override void assignContext(CSEventLinkContext context){
        if(objectBumped){
            context.target = objectBumped.GetComponentInParent<CSScriptableController>();
        }

        if(objectBumping){
            context.sender = objectBumping.GetComponentInParent<CSScriptableController>();
        }

        context.eventTime = bumpedTime;
        context.direction = direction;

        context.position = position;
    }


    /// <summary>
    /// The checks run in order: Any on either side, then AnyFoo, then AnyProp, then exact equality.
    /// A non-bump model falls back to comparing eventType.
    /// </summary>
    public override bool isQualifiedMatch(CSEventModel other){

        CSBumpEventModel bem = (other as CSBumpEventModel);
        if(bem==null){
            return base.isQualifiedMatch(other);
        }

        if(this.scriptableType == CSScriptableType.Any){
            return true;
        }

        if(bem.scriptableType == CSScriptableType.Any){
            return true;
        }

        if(this.scriptableType == CSScriptableType.AnyFoo){
            // The other type's underlying number is cast to CSFooType, so the result depends on
            // whether that number names a CSFooType member.
            return System.Enum.IsDefined(typeof(CSFooType), (CSFooType)bem.scriptableType);
        }

        if(bem.scriptableType == CSScriptableType.AnyFoo){
            return System.Enum.IsDefined(typeof(CSFooType), (CSFooType)this.scriptableType);
        }

        if(this.scriptableType == CSScriptableType.AnyProp){
            return System.Enum.IsDefined(typeof(CSPropType), (CSPropType)bem.scriptableType);
        }

        if(bem.scriptableType == CSScriptableType.AnyProp){
            return System.Enum.IsDefined(typeof(CSPropType), (CSPropType)this.scriptableType);
        }


        return this.scriptableType == bem.scriptableType;
    }

}
