/*
 * Describes the Bomb command: it takes no parameter, has an empty parameter icon name, and names
 * the controller and view types that run and show it.
 */
using UnityEngine;

public class CSBombModel : CSCommandModel {
	public CSBombModel() {
    parameterType = CSParameterType.None;
    commandType = CSCommandType.Bomb;
  }

  public override string name {
    get { return "Bomb"; }   
  }

  public override string parameterIconName {
    get { return string.Empty; }   
  }

  public override System.Type controllerType {
    get { return typeof(CSBombController); }
  }

  public override System.Type viewType {
    get { return typeof(CSBombView); }
  }
}
