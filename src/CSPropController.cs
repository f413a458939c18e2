/*
 * Component on props that a scriptable can carry. Attach parents the prop above the holder and
 * turns off its physics. Detach turns physics back on, clears the holder link on both sides and
 * reparents the prop to the processor's scene. It then passes the prop to
 * CSSpawnPropController.EmitProp with the given force and wakes its rigidbody.
 */
using UnityEngine;

[RequireComponent(typeof(CSPropView))]
public class CSPropController : CSScriptableController {
    
    private CSScriptableController heldByScriptable;
    
    public CSPropModel propModel {
        get {
            return (CSPropModel)model;
        }
    }
    
    public override bool editable {
        get {
            return false;
        }
    }
    
    public bool isHeld() {
        return heldByScriptable != null;
    }
    
    public void attach(CSScriptableController scriptable) {
        // Placed 1.25 units above the holder before parenting, so that offset is kept as the
        // holder moves.
        gameObject.transform.position = scriptable.gameObject.transform.position + new Vector3(0.0f, 1.25f, 0.0f);
        gameObject.transform.parent = scriptable.gameObject.transform;
        scriptable.holdingProp = this;
        heldByScriptable = scriptable;
        // Kinematic and without collisions while held, so physics neither pulls it from the holder
        // nor pushes against it.
        gameObject.GetComponent<Rigidbody>().isKinematic = true;
        gameObject.GetComponent<Rigidbody>().detectCollisions = false;
    }
    
    public void detach(Vector3 force) {
        gameObject.GetComponent<Rigidbody>().isKinematic = false;
        gameObject.GetComponent<Rigidbody>().detectCollisions = true;
        
        if (isHeld()) {
            heldByScriptable.holdingProp = null;
            heldByScriptable = null;
        }
        
        gameObject.transform.parent = CSFacade.Global.processor.scene.transform;
        
        CSSpawnPropController.EmitProp(gameObject, force);

        Rigidbody body = gameObject.GetComponent<Rigidbody>();
        body.WakeUp();
    }

	public void BreakAndDestroy() {
		gameObject.SetActive(false);
	}
}
