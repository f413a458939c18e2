/// <summary>
/// Abstract base for controllers that hold child executable models. It declares add,
/// insert-at-index, remove and reorder operations for subclasses to define, and passes model, view
/// and event link to the executable base unchanged.
/// </summary>
public abstract class CSBlockController : CSExecutableController
{
    public CSBlockController(CSBlockModel model, 
                             CSScriptableView view, 
                             CSEventLinkController eventLinkController) 
        : base(model, view, eventLinkController)
    {
    }

    public abstract bool RemoveChild(CSExecutableModel childModel);
    public abstract bool AddChild(CSExecutableModel childModel);
    public abstract bool InsertChild(int index, CSExecutableModel childModel);
    public abstract void ReorderChildTo(int index, CSExecutableModel childModel);
}
