/*
 * Models a shout trigger whose parameter index picks a CSShoutType from ShoutChoices. A runtime
 * shout matches only an identical shout type, and assignContext records the shouting object's
 * controller as sender.
 */
using UnityEngine;
using Newtonsoft.Json;

public class CSShoutEventModel : CSEventModel {

    [JsonIgnore]
	public CSShoutType shoutType;

    [JsonIgnore]
    public GameObject objectShouting;

    /// <summary>
    /// Index 0 selects Hungry.
    /// </summary>
    public CSShoutEventModel() : this(0)
    {
    }

    public CSShoutEventModel(int shoutIndex) {
        this.eventType = CSEventType.ShoutEvent;
        this.parameterType = CSParameterType.Shout;
        this.SetParameterByIndex(shoutIndex);
	}

    public override System.Type viewType
    {
        get{
            return typeof(CSShoutEventView);
        }
    }

    public override void SetParameterByIndex(int index)
    {
        base.SetParameterByIndex(index);

        // An index outside 0–6 throws from the list indexer.
        this.shoutType = CSParameterChoices.ShoutChoices[index].Key;
    }

    public override string parameterIconName{
        get{
            return CSParameterChoices.ShoutChoices[this.parameterIndex].Value;
        }
    }

    public override void assignContext(CSEventLinkContext context){
        if(this.objectShouting){
            context.sender = objectShouting.GetComponent<CSScriptableController>();
        }
    }

    /// <summary>
    /// Has no wildcard, so shout types must be equal. A non-shout model falls back to comparing
    /// eventType.
    /// </summary>
    public override bool isQualifiedMatch(CSEventModel other){

        CSShoutEventModel sem = (other as CSShoutEventModel);

        if(sem==null){
            return base.isQualifiedMatch(other);
        }

        return this.shoutType == sem.shoutType;
    }
}
