/*
 * Describes the Chase command, which holds a runtime target and a desired speed and names the
 * controller and view types that run and show it.
 */
using UnityEngine;
using Newtonsoft.Json;

public class CSChaseModel : CSCommandModel {
  /// <summary>
  /// Target and speed are skipped when serialized; the default constructor gives no target and a
  /// speed of 1.0.
  /// </summary>
  [JsonIgnore]
  public CSScriptableController targetScriptable;
  [JsonIgnore]
  public float desiredSpeed;

  public CSChaseModel() : this(null, 1.0f) { }

  public CSChaseModel(CSScriptableController targetScriptable, float desiredSpeed) {
    this.targetScriptable = targetScriptable;
    this.desiredSpeed = desiredSpeed;

    parameterType = CSParameterType.None;
    commandType = CSCommandType.Chase;
  }

  public override string name {
    get { return "Chase"; }
  }

  public override string parameterIconName {
    // The icon name is the target's own name, or empty when there is no target.
    get { return targetScriptable ? targetScriptable.name : string.Empty; }
  }

  public override System.Type controllerType {
    get { return typeof(CSChaseController); }
  }

  public override System.Type viewType {
    get { return typeof(CSChaseView); }
  }
}
