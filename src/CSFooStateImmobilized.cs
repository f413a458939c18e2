/*
 * Immobilized state: its hooks do nothing, so leaving it needs an outside ChangeState call, with
 * or without a delay.
 */
using UnityEngine;

[System.Serializable]
public class CSFooStateImmobilized : FSMState<CSFooStateMachine, CSFooStateMachine.EmotionalState>
{
	public override CSFooStateMachine.EmotionalState StateID
	{
		get { return CSFooStateMachine.EmotionalState.Immobilized; }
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
