/*
 * Walk command to a destination vector fixed at construction, with a desired speed. The defaults
 * are the zero vector and speed 1. No choice index is applied, and the icon name is the vector's
 * text.
 */
using System;
using UnityEngine;
using Newtonsoft.Json;

public class CSWalkModel : CSCommandModel
{
    [JsonIgnore]
    public Vector3 destVector;
    [JsonIgnore]
    public float desiredSpeed;

    public CSWalkModel() : this(new Vector3(0, 0, 0), 1f) { }

    public CSWalkModel(Vector3 destVector, float desiredSpeed)
    {
        // Distance is only a label here, since no index is set and the base check is never run.
        parameterType = CSParameterType.Distance;
        this.destVector = destVector;
        this.desiredSpeed = desiredSpeed;
        commandType = CSCommandType.Walk;
    }

    public override string name { get { return "Walk"; } }

    public override string parameterIconName
    {
        get
        {
            return destVector.ToString();
        }
    }

    public override Type controllerType { get { return typeof(CSWalkController); } }
    public override Type viewType { get { return typeof(CSWalkView); } }

}
