using UnityEngine;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// Search command: spawns a random prop above the character, makes it hold the prop, and finishes
/// after the minimum runtime.
/// </summary>
public class CSSearchController : CSCommandController
{
	private CSSearchModel mModel;
	private bool mSearching;
    
    public override CSExecutableModel model
    {
        get { return mModel; }
    }
	
	public Vector3 propPosition
	{
		// Prop spawn point is 0.75 units above the character's origin.
		get { return mScriptableView.transform.position + new Vector3(0,0.75f,0); }
	}
	
	public CSSearchController(CSSearchModel model,
            CSScriptableView view, CSEventLinkController eventLinkController)
            : base(model, view, eventLinkController)
    {
        mModel = model;
    }
	
	/// <summary>
	/// Prop collisions are switched back on after half a second; nothing in this class starts this
	/// coroutine.
	/// </summary>
	static private IEnumerator EnablePropCollisions(GameObject prop)
	{
		yield return new WaitForSeconds(0.5f);
        prop.GetComponent<Rigidbody>().detectCollisions = true;
	}

    public override void StartExecution()
    {
	    base.StartExecution();
		
		mSearching = true;
		
		StartManagedCoroutine(WaitMinimumTime());
		
		Debug.Log("Search Animation");
		
		// spawn prop and hold
        GameObject propObject = CSSpawnPropController.InstantiateProp(CSSpawnPropController.RandomPropType(), propPosition);
        CSPropController prop = propObject.GetComponent<CSPropController>();
        mScriptableView.controller.holdProp(prop);
        
        // adding the ability to drop a held prop, and to get the prop to collide with the bot
        // these currently rely on CSPropControl.holdingProp and CSScriptableController.holdingProp
        // however, we also have the context field which is saved for each event
        // the context is used to break connections when an event gets interrupted
        eventLinkController.context.holdingProp = prop;
    }

	public override void Reset()
	{
		base.Reset();
		
		// The base reset stops WaitMinimumTime; clearing the flag makes IsDone true right after a
		// reset.
		mSearching = false;
	}

	IEnumerator WaitMinimumTime()
	{
		yield return new WaitForSeconds(CSCommandController.MinimumRuntime);
		
		mSearching = false;
	}
   
    public override bool IsDone()
    {
		return !mSearching;
    }
}
