/*
 * A Parse object of class CoinActivity whose only mapped field is the string type.
 */
using UnityEngine;
using Parse;

[ParseClassName("CoinActivity")]
public class CoinActivity : ParseObject 
{
    [ParseFieldName("type")]
    public string type
    {
        get { return GetProperty<string>("type"); }
        set { SetProperty<string>(value, "type"); }
    }
}
