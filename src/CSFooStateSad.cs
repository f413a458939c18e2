/*
 * Sad state: logs on entry and exit, and each frame may turn the foo Happy or else Hungry.
 */
using UnityEngine;
using System;

[System.Serializable]
public class CSFooStateSad : FSMState<CSFooStateMachine, CSFooStateMachine.EmotionalState>
{
	public override CSFooStateMachine.EmotionalState StateID
	{
		get { return CSFooStateMachine.EmotionalState.Sad; }
	}
	
	public override void Enter()
	{	
		Debug.Log ("Sad State Enter");
	}
	public override void Execute()
  	{
    	// A failed happy roll has already restarted the shared timer, so the hungry roll after it
    	// returns false unless that delay is zero.
    	if( this.entity.fooData.happyRoll() )
      	{
	    	this.entity.ChangeState(CSFooStateMachine.EmotionalState.Happy);
      	}
    	else if( this.entity.fooData.hungryRoll() )
      	{
	     	this.entity.ChangeState(CSFooStateMachine.EmotionalState.Hungry);
    	}
	}

	public override void Exit()
	{
		Debug.Log ("Sad State Exit");
  	}

}
