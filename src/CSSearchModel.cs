/*
 * Search command with no parameter choices and an empty icon. Only the parameterless constructor
 * sets its parameter type and command type.
 */
using System;
using UnityEngine;
using Newtonsoft.Json;

public class CSSearchModel : CSCommandModel
{
    public CSPropType propType;

    public CSSearchModel(CSPropType propType) { }
    public CSSearchModel() : this(CSPropType.Any)
    {
        parameterType = CSParameterType.None;
        commandType = CSCommandType.Search;
    }

    public override string name { get { return "Search"; } }

    public override string parameterIconName
    {
        get
        {
            return string.Empty;
        }
    }

    public override Type controllerType { get { return typeof(CSSearchController); } }
    public override Type viewType { get { return typeof(CSSearchView); } }
}
