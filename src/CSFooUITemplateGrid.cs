/*
 * On Awake, hands the inventory's foo types in order to the child templates and stops when either
 * runs out; for example, three templates and five types take the first three types.
 */
using UnityEngine;

public class CSFooUITemplateGrid : MonoBehaviour
{
    void Awake()
    {
        FooUITemplateAssignment();
    }

    void FooUITemplateAssignment()
    {
        var itemsInGrid = gameObject.GetComponentsInChildren<CSFooTemplateUI>();
        var itemCount = itemsInGrid.Length;
        var index = 0;
        foreach( var fooType in CSFacade.inventoryController.GetFooTypes )
        {
            if( index >= itemCount ) break;
            itemsInGrid[index].fooType = fooType;
            index++;
        }
    }
}
