/*
 * A Parse object of class ItemTag whose only mapped field is the string tagName.
 */
using UnityEngine;
using Parse;

[ParseClassName("ItemTag")]
public class ItemTag : ParseObject 
{
    [ParseFieldName("tagName")]
    public string tagName
    {
        get { return GetProperty<string>("tagName"); }
        set { SetProperty<string>(value, "tagName"); }
    }
}
