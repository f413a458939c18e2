/*
 * A command that spawns a prop at the view's position and launches it with a physics impulse. A
 * view without an animator spawns at once with a mostly upward push. A view with an animator plays
 * a cooking animation and throws the prop sideways based on its heading. mSpawnProping keeps
 * IsDone false until the coroutine for the chosen path clears it. The static helpers pick a random
 * prop type, instantiate a prop under the scene, and launch a prop with its collisions briefly
 * off.
 */
using UnityEngine;
using System.Collections;

public class CSSpawnPropController : CSCommandController
{
	private CSSpawnPropModel mModel;
	private bool mSpawnProping;
	private float mSpawnForce = 5.0f;

	private static Vector3 mPropOffset = new Vector3(0f, 1f, 0f);

	public static CSPropType RandomPropType()
	{
		CSPropType propType = CSPropType.Any;
		// Draws from PropChoices until the key is a concrete type, since Any is not a spawnable
		// prefab.
		while (propType == CSPropType.Any) {
			propType = CSParameterChoices.PropChoices[UnityEngine.Random.Range(0, CSParameterChoices.PropChoices.Count)].Key;
		}

		return propType;
	}

	public static GameObject InstantiateProp(CSPropType propType, Vector3 location)
	{
		GameObject go = GameObject.Instantiate(CSPropConsts.propData[propType].propPrefab, location, Quaternion.identity) as GameObject;

		var scriptableModel = go.GetComponent<CSScriptableModel>();
		if (scriptableModel != null) {
			// Flags the new object's CSScriptableModel as spawned, when it has one.
			scriptableModel.Spawned = true;
		}

        go.transform.parent = CSFacade.Global.processor.scene.transform;
        return go;
	}

	public override CSExecutableModel model { get { return mModel; } }

	public Vector3 propPosition
	{
		get {
			return mScriptableView.transform.position + mPropOffset;
		}
	}

	private static IEnumerator EnablePropCollisions(GameObject prop)
	{
		yield return new WaitForSeconds(0.15f);
		// Re-enabled after 0.15 s, so the prop can leave the spawner before it starts colliding.
		prop.GetComponent<Rigidbody>().detectCollisions = true;
	}

	public static void EmitProp(GameObject go, Vector3 force)
	{
		// Props without a Rigidbody are left where they were created. Those with one need a
		// CSPropView to run the delayed re-enable.
		if (go.GetComponent<Rigidbody>()) {
			go.GetComponent<Rigidbody>().detectCollisions = false;
			go.GetComponent<Rigidbody>().AddForce(force, ForceMode.VelocityChange);
			var propView = go.GetComponent<CSPropView>();
			propView.StartCoroutine(EnablePropCollisions(go));
		}
	}

	public override void StartExecution()
	{
		base.StartExecution();
		mSpawnProping = true;

		if (mScriptableView.animator) {
			StartManagedCoroutine(Cook());
		} else {
			// X is picked in [-0.1, 0.1] and then scaled by 5, so the velocity is between -0.5 and
			// 0.5 across and 10 up.
			var force = new Vector3(Random.Range(-0.1f, 0.1f), 2f, 0f) * mSpawnForce;
			StartManagedCoroutine(BasicSpawn(force));
		}
	}

	public override void Reset()
	{
		base.Reset();
		mSpawnProping = false;
	}

	IEnumerator BasicSpawn(Vector3 force)
	{
        // Any is turned into a random concrete type for each spawn.
        var selectedPropType = mModel.propType;

        if (selectedPropType == CSPropType.Any) {
            selectedPropType = RandomPropType();
        }

		var prop = InstantiateProp(selectedPropType, propPosition);
		CSFacade.Global.PlayOneShot(CSFacade.Global.fxSpawner.ClickPopClip);
		EmitProp(prop,force);
        // The spawned prop is stored in the event link context, so later links can refer to it.
        eventLinkController.context.spawnedProp = prop.GetComponent<CSPropController>();
		CSFacade.Global.processor.scene.AddProp(prop);
		yield return new WaitForSeconds(0.5f);
		// When cooking, Cook ends the command once the cooking is over.
		if (!mScriptableView.animator) {
			mSpawnProping = false;
		}
	}

	IEnumerator Cook()
	{
		CSFacade.Global.PlayOneShot(CSFacade.Global.fxSpawner.Cook);
		mScriptableView.animator.SetTrigger("startCooking");
		mScriptableView.animator.SetBool("cooking", true);
		yield return new WaitForSeconds(6.0f);
		float heading = mScriptableView.transform.rotation.eulerAngles.y;
		// Determine which way to throw the prop based off current heading
		var xForce = (heading <= 180f) ? 1f : -1f;
		var force = new Vector3(xForce, 1.5f, 0f) * mSpawnForce;

		// BasicSpawn runs on its own coroutine, so Cook's 2 s wait overlaps the 0.5 s one in
		// BasicSpawn.
		StartManagedCoroutine(BasicSpawn(force));
		yield return new WaitForSeconds(2f);
		mScriptableView.animator.SetBool("cooking", false);
		yield return new WaitForSeconds(2f);
		mSpawnProping = false;
	}

	public override void FinishExecution()
	{
		// Clears the cooking animator state, so an interrupted cook does not leave the animation
		// running.
		if (mScriptableView.animator) {
			mScriptableView.animator.ResetTrigger("startCooking");
			mScriptableView.animator.SetBool("cooking", false);
		}
		base.FinishExecution();
	}

	public override void Destroy()
	{
		if (mScriptableView.animator) {
			mScriptableView.animator.ResetTrigger("startCooking");
			mScriptableView.animator.SetBool("cooking", false);
		}
		base.Destroy();
	}

	public override bool IsDone()
	{
		return !mSpawnProping;
	}

	public CSSpawnPropController(CSSpawnPropModel model, CSScriptableView view, CSEventLinkController eventLinkController) : base(model, view, eventLinkController)
	{
		mModel = model;
	}




}
