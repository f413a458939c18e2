/*
 * A star that, unless play is paused, hands trigger contacts to its controller as a collision at
 * the nearest bounds point instead of collecting itself.
 */
using UnityEngine;

[RequireComponent(typeof(CSScriptableController))]
public class FSStar : CSStar
{
    protected override void OnTriggerEnter(Collider other)
    {
        if (CSFacade.Global.processor.paused)
            return;
        
        var ctrl = gameObject.GetComponent<CSScriptableController>();
        ctrl.HandleCollision(other.gameObject, other.ClosestPointOnBounds(transform.position), Vector3.zero);
    }
}
