/*
 * Random walk command. generateNewDistance draws an x distance between the x parts of the min and
 * max vectors, gives it a random sign, and stores the result as distVector. The defaults are zero
 * vectors and speed 1.
 */
using System;
using UnityEngine;
using Newtonsoft.Json;

public class CSWalkRandomModel : CSCommandModel
{
    [JsonIgnore]
    public Vector3 distVector;
    /// <summary>
    /// Only the x components of the min and max vectors are used.
    /// </summary>
    [JsonIgnore]
    public Vector3 minDistVector;
    [JsonIgnore]
    public Vector3 maxDistVector;
    [JsonIgnore]
    public float desiredSpeed;

    public CSWalkRandomModel() : this(new Vector3(0, 0, 0), new Vector3(0, 0, 0), 1f) { }

    public CSWalkRandomModel(Vector3 minDistVector, Vector3 maxDistVector, float desiredSpeed)
    {
        parameterType = CSParameterType.Distance;
        this.minDistVector = minDistVector;
        this.maxDistVector = maxDistVector;
        this.desiredSpeed = desiredSpeed;
        commandType = CSCommandType.Walk;
    }

    public Vector3 generateNewDistance()
    {
        // For example, with min.x 1 and max.x 3, the draw falls in [1, 3], such as 2.4. With the
        // default zero vectors it is always 0.
        float distanceX = UnityEngine.Random.Range(minDistVector.x, maxDistVector.x);
        // Each sign has an equal chance, so the example may become -2.4.
        distanceX *= (UnityEngine.Random.value < 0.5f ? -1f : 1f);
        distVector = new Vector3(distanceX, 0, 0);
        // Logs every generated vector.
        Debug.Log("new distance vector:" + distVector.ToString());
        return distVector;
    }

    public override string name { get { return "WalkRandom"; } }

    public override string parameterIconName
    {
        get
        {
            return string.Empty;
        }
    }

    public override Type controllerType { get { return typeof(CSWalkRandomController); } }
    public override Type viewType { get { return typeof(CSWalkRandomView); } }

}
