/*
 * Scriptable model that views its scriptable type as a CSPropType through casts both ways.
 */
using Newtonsoft.Json;

public class CSPropModel : CSScriptableModel
{
    [JsonIgnore]
    public CSPropType propType
    {
        get { return (CSPropType)scriptableType; }
        set { scriptableType = (CSScriptableType)value; }
    }
}
