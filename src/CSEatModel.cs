/*
 * Describes the Eat command: it takes no parameter, has an empty parameter icon name, and names
 * the controller and view types that run and show it.
 */
using UnityEngine;

public class CSEatModel : CSCommandModel {
  public CSEatModel() {
    parameterType = CSParameterType.None;
    commandType = CSCommandType.Eat;
  }

  public override string name {
    get { return "Eat"; }
  }

  public override string parameterIconName {
    get { return string.Empty; }
  }

  public override System.Type controllerType {
    get { return typeof(CSEatController); }
  }

  public override System.Type viewType {
    get { return typeof(CSEatView); }
  }
}
