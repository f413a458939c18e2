/*
 * Base class for the runtime controllers of executable models. Each constructor registers its
 * instance in a static table keyed by model id, and GetController maps a model back to that
 * instance. StartExecution records the start in simulation time and broadcasts "StartExecution-"
 * plus the id, for example "StartExecution-7"; FinishExecution does the same with
 * "FinishExecution-". Coroutines started through StartManagedCoroutine run on the scriptable view
 * and are stopped by Reset, Stop and Destroy. By default a command is done at once and reports 0.5
 * progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class CSExecutableController {
	private static Dictionary<int, CSExecutableController> controllers = new Dictionary<int, CSExecutableController>();

	protected float mStartTime;
	protected List<Coroutine> mCoroutines = new List<Coroutine>();

	// This does create a loop.
	public CSBlockController parent;
	protected CSScriptableView mScriptableView;
	protected CSEventLinkController mEventLinkController;

	public bool hasExecuted;

	public CSExecutableController(CSExecutableModel model, CSScriptableView scriptableView, CSEventLinkController eventLinkController) {	
		// Uses the parameter's id because subclasses assign the field behind the model property
		// only after this base constructor returns; a second controller with the same id replaces
		// the first.
		controllers[model.id] = this;
		mScriptableView = scriptableView;
		mEventLinkController = eventLinkController;
	}

	public abstract CSExecutableModel model {
		get;
	}

	public virtual void Execute() {
	}

	public virtual float GetPercentDone() {
		return 0.5f;
	}
 
	public virtual bool IsDone() {
		return true;
	}

	public virtual void StartExecution() {
		mStartTime = CSProcessor.simTime;
		Messenger.Broadcast("StartExecution-" + model.id);
	}

	public virtual void FinishExecution() {
		Messenger.Broadcast("FinishExecution-" + model.id);
	}

	public virtual void Reset() {
		StopManagedCoroutines();
		// Clearing hasExecuted lets a loop or sequence start this command again.
		hasExecuted = false;
	}

	public virtual void Stop() {
		StopManagedCoroutines();
	}

	public CSEventLinkController eventLinkController {
		get { return mEventLinkController; }
	}

	public CSScriptableView scriptableView {
		get { return mScriptableView; }
	}

	protected Coroutine StartManagedCoroutine(IEnumerator enumerator) {
		Coroutine coroutine = mScriptableView.StartCoroutine(enumerator);
		mCoroutines.Add(coroutine);
		return coroutine;
	}

	protected void StopManagedCoroutines() {
		foreach (Coroutine coroutine in mCoroutines) {
			mScriptableView.StopCoroutine(coroutine);
		}
		mCoroutines.Clear();
	}

	public static CSExecutableController GetController(CSExecutableModel model) {
		CSExecutableController controller;

		// Returns null when no controller is registered for the id.
		controllers.TryGetValue(model.id, out controller);

		return controller;
	}

	/// <summary>
	/// Removes the registry entry so the static dictionary no longer holds this controller; an
	/// entry that a later controller for the same id replaced it with stays.
	/// </summary>
	public virtual void Destroy() {
		CSExecutableController registered;
		if (controllers.TryGetValue(model.id, out registered) && registered == this)
			controllers.Remove(model.id);
		parent = null;

		StopManagedCoroutines();
	}
	
}
