/*
 * Describes the Damage command: it takes no parameter, has an empty parameter icon name, and names
 * the controller and view types that run and show it.
 */
using UnityEngine;

public class CSDamageModel : CSCommandModel {
  public CSDamageModel() {
    parameterType = CSParameterType.None;
    commandType = CSCommandType.Damage;
  }

  public override string name {
    get { return "Damage"; }   
  }

  public override string parameterIconName {
    get { return string.Empty; }   
  }

  public override System.Type controllerType {
    get { return typeof(CSDamageController); }
  }

  public override System.Type viewType {
    get { return typeof(CSDamageView); }
  }
}
