/*
 * Happy state: each frame it may turn the foo Hungry or Sad, checked in that order.
 */
using UnityEngine;
using System;


[System.Serializable]
public class CSFooStateHappy : FSMState<CSFooStateMachine, CSFooStateMachine.EmotionalState>
{

	public override CSFooStateMachine.EmotionalState StateID
	{
		get { return CSFooStateMachine.EmotionalState.Happy; }
	}
	
	public override void Enter()
	{
  	}
	public override void Execute()
  	{
		// With a nonzero delay, a hungry roll restarts the shared timer, so the sad roll right
		// after it returns false that frame.
		if ( this.entity.fooData.hungryRoll() )
		{
			this.entity.ChangeState(CSFooStateMachine.EmotionalState.Hungry);
			return;
		}
		if ( this.entity.fooData.sadRoll() )
		{
			this.entity.ChangeState(CSFooStateMachine.EmotionalState.Sad);
			return;
		}
	}

	public override void Exit()
	{
  	}

	
}
