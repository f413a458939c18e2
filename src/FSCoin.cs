/*
 * A coin whose trigger contacts, unless play is paused or the coin is already collected, go to its
 * controller as a collision at the nearest bounds point.
 */
using UnityEngine;

[RequireComponent(typeof(CSScriptableController))]
public class FSCoin : CSCoin
{
    protected override void OnTriggerEnter(Collider other)
    {
        if (CSFacade.Global.processor.paused)
            return;
        if (collected)
            return;

        var ctrl = gameObject.GetComponent<CSScriptableController>();
        ctrl.HandleCollision(other.gameObject, other.ClosestPointOnBounds(transform.position), Vector3.zero);
    }
}
