/*
 * Describes the BuildCrate command: it takes no parameter, has an empty parameter icon name, and
 * names the controller and view types that run and show it.
 */
using UnityEngine;

public class CSBuildCrateModel : CSCommandModel {
  public CSBuildCrateModel() {
    parameterType = CSParameterType.None;
    commandType = CSCommandType.BuildCrate;
	}

  public override string name {
    get { return "BuildCrate"; }   
  }

  public override string parameterIconName {
    get { return string.Empty; }   
  }

  public override System.Type controllerType {
    get { return typeof(CSBuildCrateController); }
  }

  public override System.Type viewType {
    get { return typeof(CSBuildCrateView); }
  }
}
