/*
 * Abstract base for block models. Each instance takes the next number from a static counter as its
 * id. Subclasses supply the controller type, and CreateController builds that controller by
 * reflection. Setting parameterIndex goes through the virtual SetParameterByIndex, which stores
 * the index and then moves it to the first choice the current scene allows. Subclass overrides
 * call the base first and then read their own value from a choice table at mParameterIndex, so
 * that value follows any corrected index.
 */
using System;
using Newtonsoft.Json;

public abstract class CSExecutableModel : IParameterizable
{
    /// <summary>
    /// Shared by all instances and never reset here, so ids run 1, 2, 3 and so on in order of
    /// construction.
    /// </summary>
    private static int MasterId = 1;
    /// <summary>
    /// Not written to JSON, so a deserialized model gets a fresh id from the constructor.
    /// </summary>
    [JsonIgnore]
    public int id;

    protected int mParameterIndex;
    protected CSParameterType mParameterType;

    public int parameterIndex
    {
        get { return mParameterIndex; }
        // Assignment goes through the virtual method, so JSON deserialization of parameterIndex
        // also runs the allowed check and the subclass value lookup.
        set { SetParameterByIndex(value); }
    }

    [JsonIgnore]
    public CSParameterType parameterType
    {
        get { return mParameterType; }
        set { mParameterType = value; }
    }

    public CSExecutableModel()
    {
        id = MasterId++;
    }

    public CSExecutableController CreateController(CSScriptableView scriptableView, CSEventLinkController eventLinkController)
    {
        // Looks for a constructor taking exactly the runtime types of this model, the view and the
        // link controller; GetConstructor returns null when controllerType has none.
        var controllerConstructor = controllerType.GetConstructor(new Type[] { GetType(), scriptableView.GetType(), eventLinkController.GetType() });
        // The 'as' cast yields null if the built object is not a CSExecutableController.
        return controllerConstructor.Invoke(new object[] { this, scriptableView, eventLinkController }) as CSExecutableController;
    }

    [JsonIgnore]
    public abstract string name { get; }

    [JsonIgnore]
    public abstract Type controllerType { get; }

    [JsonIgnore]
    public abstract Type viewType { get; }

    [JsonIgnore]
    public abstract string parameterIconName { get; }

    public virtual void SetParameterByIndex(int index)
    {
        mParameterIndex = index;
        SetIndexBasedOnParamsAllowed();
    }

    public void SetIndexBasedOnParamsAllowed()
    {

        int index = parameterIndex;

        // A parameterless block has no choice list, so the stored index is left unchecked.
        if (mParameterType == CSParameterType.None)
        {
            return;
        }

        var choiceIconNames = CSParameterChoices.GetChoiceIconNames(mParameterType);

        // The index must lie within the choice list for this parameter type; an out-of-range index
        // throws.
        var iconName = choiceIconNames[index];
        bool isParamAllowed = CSFacade.Global.processor.scene.IsParameterAllowed(iconName, mParameterType);

        // If this parameter is not allowed in the current level, try the choices in order
        if (!isParamAllowed)
        {
            // Scans from the first choice and keeps the first allowed one. For example, with three
            // choices where index 2 is requested and refused, choice 0 is refused and choice 1 is
            // allowed, mParameterIndex becomes 1. If no choice is allowed, the requested index
            // stays.
            index = 0;
            for (var i = 0; i < choiceIconNames.Count; i++)
            {
                iconName = choiceIconNames[index];
                isParamAllowed = CSFacade.Global.processor.scene.IsParameterAllowed(iconName, mParameterType);
                if (isParamAllowed == true)
                {
                    mParameterIndex = index;
                    break;
                }
                index++;
            }
        }
    }

}
