/*
 * Describes the Arrest command, which takes no parameter, holds an optional runtime suspect, and
 * names the controller and view types that run and draw it.
 */
using UnityEngine;
using Newtonsoft.Json;

public class CSArrestModel : CSCommandModel {
  /// <summary>
  /// The suspect is skipped when serialized, so it exists only at runtime.
  /// </summary>
  [JsonIgnore]
  public CSScriptableController suspect;

  public CSArrestModel() : this(null) {}

  public CSArrestModel(CSScriptableController suspect) {
    this.suspect = suspect;

    parameterType = CSParameterType.None;
    commandType = CSCommandType.Arrest;
  }

  public override string name {
    get { return "Arrest"; }
  }

  public override string parameterIconName {
    get { return "button_parameter_glitch"; }   
  }

  public override System.Type controllerType {
    get { return typeof(CSArrestController); }
  }

  public override System.Type viewType {
    get { return typeof(CSArrestView); }
  }
}
