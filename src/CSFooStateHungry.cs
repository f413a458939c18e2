/*
 * Hungry state: all three hooks are empty, so the foo stays hungry until other code calls
 * ChangeState.
 */
using UnityEngine;
using System;

[System.Serializable]
public class CSFooStateHungry : FSMState<CSFooStateMachine, CSFooStateMachine.EmotionalState>
{
	public override CSFooStateMachine.EmotionalState StateID
	{
		get { return CSFooStateMachine.EmotionalState.Hungry; }
	}
	
	public override void Enter()
	{
  	}
	public override void Execute()
  	{
	}

	public override void Exit()
	{
  	}

}
