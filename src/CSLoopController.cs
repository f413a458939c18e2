/*
 * Sequence that repeats its children numLoops times, or forever when numLoops is 0. Each Execute
 * call starts, steps and finishes the children in order. It moves on at once past any child that
 * is done and returns at the first that is not. After the last child, all children are reset and
 * the pass counter increases. While the loop runs, it publishes on the scriptable's controller the
 * command types just before and after the current one, so commands such as Move can see their
 * neighbours across pass boundaries.
 */
using UnityEngine;

public class CSLoopController : CSSequenceController {
	protected int mCurrentLoop = 0;

	public CSLoopController(CSLoopModel model, CSScriptableView view, CSEventLinkController eventLinkController): base(model, view, eventLinkController) {
	}

	public override bool IsDone() {
		if ((model as CSLoopModel).numLoops == 0) {
			// loop forever
			return false;
		}

		return mCurrentLoop >= (model as CSLoopModel).numLoops;
	}

	public override void Reset() {
		mCurrentLoop = 0;
		base.Reset();
	}

	public override void StartExecution() {
		base.StartExecution();
		mScriptableView.controller.isExecutingLoop = true;
		mScriptableView.controller.previousLoopCommandType = CSCommandType.None;
		mScriptableView.controller.nextLoopCommandType = CSCommandType.None;
	}

	public override void FinishExecution() {
		base.FinishExecution();
		mScriptableView.controller.isExecutingLoop = false;
		mScriptableView.controller.previousLoopCommandType = CSCommandType.None;
		mScriptableView.controller.nextLoopCommandType = CSCommandType.None;
	}

	private void SetNextExecutable() {
		// need to check if this is going to be the last command in the loop
		CSExecutableController nextCommand = null;

		if (mIndex + 1 < mExecutables.Count) {
			nextCommand = mExecutables[mIndex + 1];
		} else {
			// Wraps to the first child only if another pass follows. Example: with numLoops 2 and
			// two children, on the last child of pass 0 the check 0 + 1 < 2 picks child 0. On pass
			// 1, 2 < 2 fails and the next type is None.
			if ((model as CSLoopModel).numLoops == 0 || mCurrentLoop + 1 < (model as CSLoopModel).numLoops) {
				nextCommand = mExecutables[0];
			} else {
				nextCommand = null;
			}
		}

		// Children whose model is not a CSCommandModel report None.
		if (nextCommand != null && typeof(CSCommandModel).IsAssignableFrom(nextCommand.model.GetType())) {
			mScriptableView.controller.nextLoopCommandType = (nextCommand.model as CSCommandModel).commandType;
		} else {
			mScriptableView.controller.nextLoopCommandType = CSCommandType.None;
		}
	}

	private void SetPreviousExecutable() {
		CSExecutableController prevCommand = mExecutables[mIndex];
		if (typeof(CSCommandModel).IsAssignableFrom(prevCommand.model.GetType())) {
			mScriptableView.controller.previousLoopCommandType = (prevCommand.model as CSCommandModel).commandType;
		} else {
			mScriptableView.controller.previousLoopCommandType = CSCommandType.None;
		}
	}

	public override void Execute() {
		while (mIndex < mExecutables.Count) {
			CSExecutableController command = mExecutables[mIndex];

			if (!command.hasExecuted) {
				// Set before StartExecution so the child can already see its successor.
				SetNextExecutable();
				command.StartExecution();
				command.hasExecuted = true;
			}
			
			command.Execute();
			
			if (command.IsDone()) {
				command.FinishExecution();
				SetPreviousExecutable();
				mIndex++;
			} else {
				return;
			}
		}

		// At this point we have completed one loop:
		foreach (CSExecutableController command in mExecutables) {
			command.Reset();
		}

		mIndex = 0;
		mCurrentLoop++;
	}

	public override bool RemoveChild(CSExecutableModel childModel) {
		return base.RemoveChild(childModel);
	}
}
