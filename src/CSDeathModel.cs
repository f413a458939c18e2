/*
 * Describes the Death command: it takes no parameter, has an empty parameter icon name, and names
 * the controller and view types that run and show it.
 */
using UnityEngine;

public class CSDeathModel : CSCommandModel {
  public CSDeathModel() {
    parameterType = CSParameterType.None;
    commandType = CSCommandType.Death;
  }

  public override string name {
    get { return "Death"; }   
  }

  public override string parameterIconName {
    get { return string.Empty; }   
  }

  public override System.Type controllerType {
    get { return typeof(CSDeathController); }
  }

  public override System.Type viewType {
    get { return typeof(CSDeathView); }
  }
}
