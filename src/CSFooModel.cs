/*
 * Scriptable model that starts with 5 health out of 5 and exposes its scriptable type as a
 * CSFooType through casts both ways.
 */
using Newtonsoft.Json;

public class CSFooModel : CSScriptableModel
{
    public CSFooModel()
        : base()
    {
        Health = 5;
        MaxHealth = 5;
    }

    [JsonIgnore]
    public CSFooType fooType
    {
        get { return (CSFooType)scriptableType; }
        set { scriptableType = (CSScriptableType)value; }
    }

}
