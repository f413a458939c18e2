/*
 * Move command whose index picks a distance vector from the move choices. It defaults to direction
 * index 3 and time 0.5, and only the constructor sets time.
 */
using System;
using UnityEngine;
using Newtonsoft.Json;

public class CSMoveModel : CSCommandModel
{
    private const float defaultTime = 0.5f;
    private const int defaultDirection = 3;
    [JsonIgnore]
    public Vector3 distVector;
    [JsonIgnore]
    public float time;

    public CSMoveModel() : this(defaultDirection, defaultTime) { }
    public CSMoveModel(int moveIndex, float time = defaultTime)
    {
        this.time = time;

        // Both types are set before SetParameterByIndex, so the allowed check uses the move
        // choices.
        parameterType = CSParameterType.Move;
        commandType = CSCommandType.Move;
        SetParameterByIndex(moveIndex);
    }

    public override string name { get { return "Move"; } }

    public override string parameterIconName
    {
        get
        {
            return CSParameterChoices.MoveChoices[parameterIndex].Value;
        }
    }

    public override void SetParameterByIndex(int index)
    {
        base.SetParameterByIndex(index);
        // Reads the index after the base call has applied the allowed check, so the vector matches
        // the icon.
        distVector = CSParameterChoices.MoveChoices[mParameterIndex].Key;
    }

    public override Type controllerType { get { return typeof(CSMoveController); } }
    public override Type viewType { get { return typeof(CSMoveView); } }

}
