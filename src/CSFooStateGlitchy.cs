/*
 * Glitchy state: its hooks do nothing, so a foo stays here until other code calls ChangeState.
 */
using UnityEngine;
using System;


[System.Serializable]
public class CSFooStateGlitchy : FSMState<CSFooStateMachine, CSFooStateMachine.EmotionalState>
{
	public static string EventLinkName = "GlitchyLoop";

	public override CSFooStateMachine.EmotionalState StateID
	{
		get { return CSFooStateMachine.EmotionalState.Glitchy; }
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
