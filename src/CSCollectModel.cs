/*
 * Describes the Collect command: it takes no parameter, has an empty parameter icon name, and
 * names the controller and view types that run and show it.
 */
using UnityEngine;

public class CSCollectModel : CSCommandModel {
  public CSCollectModel() {
    parameterType = CSParameterType.None;
    commandType = CSCommandType.Collect;
  }

  public override string name {
    get { return "Collect"; }   
  }

  public override string parameterIconName {
    get { return string.Empty; }   
  }

  public override System.Type controllerType {
    get { return typeof(CSCollectController); }
  }

  public override System.Type viewType {
    get { return typeof(CSCollectView); }
  }
}
