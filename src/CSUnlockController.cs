/*
 * A command that uses a key on a treasure chest near the view. If closestProp finds no chest, it
 * plays a confused animation for 1 s. Otherwise it plays a give animation, creates a key, tweens
 * it into the chest's lock, turns it, destroys it and opens the chest for the view's controller.
 * mUnlocking keeps IsDone false until the chosen branch has finished waiting.
 */
using UnityEngine;
using System.Collections;

public class CSUnlockController : CSCommandController
{
	private CSUnlockModel mModel;
	public override CSExecutableModel model { get { return mModel; } }

	/// <summary>
	/// Equals the chest branch's total wait: 1.4 + 0.7 + 0.8 + 0.6 + 0.7 + 2 = 6.2 s. When no chest
	/// is found the command ends after 1 s, and GetPercentDone reaches only about 0.16.
	/// </summary>
	float mAnimTime = 6.2f;
	private bool mUnlocking;


	public static GameObject InstantiateKey(Vector3 location)
	{
		// Loads the key prefab from Resources at the path "Props/Key" and parents the copy under
		// the scene.
		GameObject go = GameObject.Instantiate(Resources.Load("Props/Key", typeof(GameObject))as GameObject, location, Quaternion.identity);
        go.transform.parent = CSFacade.Global.processor.scene.transform;
        return go;
	}

	public override void StartExecution()
	{
		base.StartExecution();
		mUnlocking = true;

		// Reset rotation
		mScriptableView.transform.rotation = Quaternion.Euler(0, 180, 0);
		mScriptableView.StartCoroutine(UnlockSequence());
	}


	public override void Reset()
	{
		base.Reset();
		mUnlocking = false;
	}

	IEnumerator UnlockSequence()
	{
		// Do we have a chest
		CSPropController chestProp = CSFacade.Global.processor.scene.closestProp(mScriptableView.controller, CSPropType.TreasureChest, 2f);
		if ( chestProp == null) {
			mScriptableView.animator.SetTrigger("confused");
			yield return new WaitForSeconds(1f);
		} else {
			// Start Anim
			mScriptableView.animator.SetTrigger("give");
			yield return new WaitForSeconds(1.4f);
			// Create Key
			GameObject key = InstantiateKey(mScriptableView.transform.position + new Vector3(0f, 0.2f, -0.5f));
			CSFacade.Global.PlayOneShot(CSFacade.Global.fxSpawner.GiveKey);
			// The key starts almost invisible and grows to 0.4 over 0.3 s.
			key.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
			// ScaleTo new scale
			iTween.ScaleTo(key, iTween.Hash("name", mTweenName, "time", 0.3f, "easeType", "easeOutQuad", "scale", new Vector3(0.4f, 0.4f, 0.4f)));
			yield return new WaitForSeconds(0.7f);
			// Define lock position relative to chest
			Vector3 lockPosOut = chestProp.transform.position + new Vector3(0f, 0.5f, -0.9f);
			Vector3 lockPosIn = chestProp.transform.position + new Vector3(0f, 0.5f, -0.5f);
			// Move to unlock position
			iTween.MoveTo(key, iTween.Hash("name", mTweenName, "time", 0.7f, "easeType", "easeInOutQuad", "position", lockPosOut));
			// Spin key a bit
			iTween.RotateBy(key, iTween.Hash("name", mTweenName, "time", 0.5f, "easeType", "easeInOutQuad", "amount", new Vector3(0f, 0.25f, 0f)));
			// The 0.8 s wait covers the 0.7 s move and the 0.5 s spin started together above.
			yield return new WaitForSeconds(0.8f);
			// Push direction of key into lock
			iTween.MoveTo(key, iTween.Hash("name", mTweenName, "time", 0.6f, "easeType", "easeInOutQuad", "position", lockPosIn));
			yield return new WaitForSeconds(0.6f);
			CSFacade.Global.PlayOneShot(CSFacade.Global.fxSpawner.ChestUnlock);
			// Half rotate push direction of key for that unlock feeling
			iTween.RotateBy(key, iTween.Hash("name", mTweenName, "time", 0.7f, "easeType", "easeInOutBounce", "amount", new Vector3(-0.5f, 0f, 0f)));
			yield return new WaitForSeconds(0.7f);
			// Destroy Key
			GameObject.Destroy(key);
			// Open Chest!
			CSTreasureChest chest = chestProp.GetComponent<CSTreasureChest>();
			// The chest opens only after the key has been destroyed, and the command waits 2 s
			// more before it is done.
			chest.Open(mScriptableView.controller as CSFooController);
			yield return new WaitForSeconds(2f);
		}
		mUnlocking = false;
	}

	public override bool IsDone()
	{
		return !mUnlocking;
	}

	public override float GetPercentDone()
	{
		return Mathf.Clamp01( (CSProcessor.simTime - mStartTime) / mAnimTime);
	}

	public CSUnlockController(CSUnlockModel model, CSScriptableView view, CSEventLinkController eventLinkController) : base(model, view, eventLinkController)
	{
		mModel = model;
	}
}
