/// <summary>
/// Describes the Cook appliance command, which takes a kitchen ingredient parameter by index,
/// starts in the Idle cooking state, and names its own controller and view types.
/// </summary>
public class CSCookModel : CSUseApplianceModel {
	public CSCookModel() : this(0) { }

	public CSCookModel(int index) {
		parameterType = CSParameterType.KitchenIngredient;
		commandType = CSCommandType.Cook;

		SetParameterByIndex(index);

		currentState = CSUseApplianceModel.CookingState.Idle;
	}

  public override string name {
    get { return "CookModel"; }
  }

  public override System.Type controllerType {
    get { return typeof(CSCookController); }
  }

  public override System.Type viewType {
    get { return typeof(CSCookView); }
  }
}
