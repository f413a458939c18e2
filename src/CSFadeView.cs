/// <summary>
/// Command tile view whose default model, built by reflection, is CSFadeModel.
/// </summary>
public class CSFadeView : CSCommandView
{
    public override System.Type modelType { get { return typeof(CSFadeModel); } }
}
