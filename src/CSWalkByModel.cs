/*
 * Walk-by command whose index picks a distance from the distance choices and stores it along x,
 * with index 1 and speed 1 by default. The constructor passes its index to the code editor's
 * GetParameterDefault for Walk and applies the result without storing it. SetParameterByIndex
 * records the index with the code editor first.
 */
using System;
using UnityEngine;
using Newtonsoft.Json;

public class CSWalkByModel : CSCommandModel
{
    [JsonIgnore]
    public Vector3 distVector;
    [JsonIgnore]
    public float desiredSpeed;

    public CSWalkByModel() : this(1) { }

    public CSWalkByModel(int distanceIndex, float desiredSpeed = 1f)
    {
        parameterType = CSParameterType.Distance;
        // Must be set before the GetParameterDefault call, which uses it as the key.
        commandType = CSCommandType.Walk;
        this.desiredSpeed = desiredSpeed;

		distanceIndex = CSFacade.Global.codeEditor.GetParameterDefault(commandType, distanceIndex);
		SetParameterByIndexInternal(distanceIndex);
    }

    public override string name { get { return "WalkBy"; } }

    public override string parameterIconName
    {
        get
        {
            return CSParameterChoices.DistanceChoices[parameterIndex].Value;
        }
    }

    public override Type controllerType { get { return typeof(CSWalkByController); } }
    public override Type viewType { get { return typeof(CSWalkByView); } }

    public override void SetParameterByIndex(int index)
    {
		CSFacade.Global.codeEditor.SetParameterDefault(commandType, index);
		SetParameterByIndexInternal(index);
	}

	/// <summary>
	/// Public, so other code can apply an index without changing the stored default.
	/// </summary>
	public void SetParameterByIndexInternal(int index)
	{
        base.SetParameterByIndex(index);
        // Only x is set; for example, a choice key of 2 gives (2, 0, 0).
        distVector = new Vector3(CSParameterChoices.DistanceChoices[mParameterIndex].Key, 0, 0);
    }

}
