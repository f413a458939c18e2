/// <summary>
/// Cooking form of the appliance command. Before deferring to the base StartExecution, it maps the
/// model's ingredient to an appliance object name: CookingPot for spaghetti and tomato, Blender for
/// ice cream and strawberry, and CookingPan for bread, cheese and egg. Any other ingredient leaves
/// mApplianceGameObjectName unchanged.
/// </summary>
public class CSCookController : CSUseApplianceController
{
    public CSCookController(CSCookModel model,
                           CSScriptableView view,
                           CSEventLinkController eventLinkController)
        : base(model, view, eventLinkController)
    {

    }

    public override void StartExecution()
    {
        CSCookModel cookModel = model as CSCookModel;
        CSKitchenIngredientType ingredientChoice = cookModel.ingredient;

        switch (ingredientChoice)
        {
            case CSKitchenIngredientType.Spaghetti:
            case CSKitchenIngredientType.Tomato:
                mApplianceGameObjectName = "CookingPot";
                break;
            case CSKitchenIngredientType.IceCream:
            case CSKitchenIngredientType.Strawberry:
                mApplianceGameObjectName = "Blender";
                break;
            case CSKitchenIngredientType.Bread:
            case CSKitchenIngredientType.Cheese:
            case CSKitchenIngredientType.Egg:
                mApplianceGameObjectName = "CookingPan";
                break;
        }

        base.StartExecution();
    }
}
