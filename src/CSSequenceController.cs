/*
 * Runs a list of child executable controllers one after another and keeps that list in step with a
 * CSSequenceModel. AddChild, InsertChild, RemoveChild and ReorderChildTo change only the model.
 * The controller list is changed by the matching UpdateController methods, which the constructor
 * subscribes to Messenger events named by a prefix plus the model id, and which Destroy
 * unsubscribes. mIndex points at the child now running, and each list edit shifts it so the same
 * child stays current. Execute is called again and again and resumes at mIndex until a child
 * reports it is not done.
 */
using System.Collections.Generic;

public class CSSequenceController : CSBlockController
{
	/// <summary>
	/// Event name prefixes; the model id is appended so each sequence hears only the changes to its
	/// own model.
	/// </summary>
	public const string SequenceChangeRemoveEvent = "SequenceChangeRemove-";
	public const string SequenceChangeAddEvent = "SequenceChangeAdd-";
	public const string SequenceChangeInsertEvent = "SequenceChangeInsert-";
	public const string SequenceChangeReorderEvent = "SequenceChangeReorder-";
	/// <summary>
	/// The limit checked by isFull; a full sequence refuses AddChild and InsertChild.
	/// </summary>
	public const int MAX_EXECUTABLES = 7;

	/// <summary>
	/// Position of the child currently executing; equal to mExecutables.Count once every child has
	/// finished.
	/// </summary>
	protected int mIndex;
	protected List<CSExecutableController> mExecutables;

	protected CSSequenceModel mModel;
	public override CSExecutableModel model { get { return mModel; } }

	public override void Destroy()
	{
		// Children are destroyed before the listeners are removed; the names must match the ones
		// built in the constructor, or the handlers stay subscribed.
		foreach (CSExecutableController ec in mExecutables)
		{
			ec.Destroy();
		}
		mExecutables.Clear();

		Messenger.RemoveListener<CSExecutableModel>(SequenceChangeRemoveEvent + mModel.id, RemoveChildUpdateController);
		Messenger.RemoveListener<CSExecutableModel>(SequenceChangeAddEvent + mModel.id, AddChildUpdateController);
		Messenger.RemoveListener<int,CSExecutableModel>(SequenceChangeInsertEvent + mModel.id, InsertChildUpdateController);
		Messenger.RemoveListener<int,CSExecutableModel>(SequenceChangeReorderEvent + mModel.id, ReorderChildToUpdateController);

		base.Destroy();
	}

	public bool isFull()
	{
		return mExecutables.Count >= MAX_EXECUTABLES;
	}

	public override bool RemoveChild(CSExecutableModel childModel)
	{
		return mModel.RemoveChild(childModel);
	}

	public void RemoveChildUpdateController(CSExecutableModel childModel)
	{
		int idx = 0;
		foreach (CSExecutableController ec in mExecutables) {
			if(ec.model == childModel)
			{
				// Breaking right after Remove matters, because going on with the foreach after the
				// list has changed would throw.
				mExecutables.Remove(ec);
				ec.Destroy();
				// Decrement mIndex if we need to
				if(idx < mIndex) {
					mIndex--;
				}
				break;
			}
			idx++;
		}
	}

	public override bool AddChild(CSExecutableModel childModel)
	{
		// Checks against the controller count, since the model is only changed after this test
		// passes.
		if(isFull()) {
			UnityEngine.Debug.LogWarning("Tried to AddChild but sequence is full");
			return false;
		}
		mModel.AddChild(childModel);
		return true;
	}

	void AddChildUpdateController(CSExecutableModel childModel)
	{
		// The new controller gets the same view and event link as its siblings and is appended,
		// matching an add at the end of the model.
		CSExecutableController newController = childModel.CreateController(mScriptableView, mEventLinkController);
		newController.parent = this;
		mExecutables.Add(newController);
	}

	public override bool InsertChild(int index, CSExecutableModel childModel)
	{
		if(isFull()) {
			UnityEngine.Debug.LogWarning("Tried to InsertChild but sequence is full");
			return false;
		}
		mModel.InsertChild(index, childModel);
		return true;
	}

	void InsertChildUpdateController(int index, CSExecutableModel childModel)
	{
		CSExecutableController newController = childModel.CreateController(mScriptableView, mEventLinkController);
		newController.parent = this;
		mExecutables.Insert(index, newController);

		// Increment mIndex if we need to
		if(index <= mIndex) {
			mIndex++;
		}
	}

	public override void ReorderChildTo(int index, CSExecutableModel childModel)
	{
		mModel.ReorderChildTo(index, childModel);
	}

	void ReorderChildToUpdateController(int index, CSExecutableModel childModel)
	{
		int idx = 0;
		foreach (CSExecutableController ec in mExecutables) {
			if(ec.model == childModel)
			{
				mExecutables.Remove(ec);
				mExecutables.Insert(index, ec);

				// Update the count for mIndex
				if(idx == mIndex) {
					mIndex = index;
				}
				else if(idx > mIndex && index <= mIndex) {
					mIndex++;
				}
				else if(idx < mIndex && index >= mIndex) {
					mIndex--;
				}

				break;
			}
			idx++;
		}
	}

	public bool HasChildModel(CSExecutableModel childModel)
	{
		return mModel.HasChild(childModel);
	}

	public override bool IsDone()
	{
		// An empty sequence counts as done at once.
		return mIndex >= mExecutables.Count;
	}



	public override void Reset()
	{
		base.Reset();
		// Ensure that next children haven't run.
		mIndex = 0;
		foreach (CSExecutableController ec in mExecutables)
		{
			ec.Reset();
		}
	}

	public override void Stop()
	{
		base.Stop();
		// Ensure that next children won't run.
		mIndex = 0;
		foreach (CSExecutableController ec in mExecutables)
		{
			ec.Stop();
		}
	}

	public override void Execute()
	{
		// Children that finish within one call are chained in the same frame; the loop returns at
		// the first child still running and picks it up on the next call.
		while (mIndex < mExecutables.Count) {
			CSExecutableController thisCommand = mExecutables[mIndex];
			// hasExecuted makes StartExecution run once per child, not on every call that resumes
			// it.
			if (thisCommand.hasExecuted == false) {
				// Start this command if we havent started
				thisCommand.StartExecution();
				thisCommand.hasExecuted = true;
			}
			// Execute it
			thisCommand.Execute();
			if (thisCommand.IsDone()) {
				// Advance to next command if we are done with this one
				thisCommand.FinishExecution();
				mIndex++;
			}
			else {
				return;
			}
		}
	}


	public CSSequenceController(CSSequenceModel model, CSScriptableView view, CSEventLinkController eventLinkController) : base(model, view, eventLinkController)
	{
		mModel = model;
		mExecutables = new List<CSExecutableController>();

		//Instantiate executable controllers
		foreach (CSExecutableModel emodel in mModel.executables)
		{
			CSExecutableController ec = emodel.CreateController(mScriptableView, eventLinkController);
			ec.parent = this;
			mExecutables.Add(ec);
		}

		// Listen for add, delete and insert
		Messenger.AddListener<CSExecutableModel>(SequenceChangeRemoveEvent + mModel.id, RemoveChildUpdateController);
		Messenger.AddListener<CSExecutableModel>(SequenceChangeAddEvent + mModel.id, AddChildUpdateController);
		Messenger.AddListener<int,CSExecutableModel>(SequenceChangeInsertEvent + mModel.id, InsertChildUpdateController);
		Messenger.AddListener<int,CSExecutableModel>(SequenceChangeReorderEvent + mModel.id, ReorderChildToUpdateController);
	}

}
