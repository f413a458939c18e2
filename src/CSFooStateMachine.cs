/*
 * Drives a foo's mood. On Start it registers the five state objects with a FiniteStateMachine,
 * enters the start state from the foo's type settings, and then runs the machine each frame. The
 * states read their settings through fooData and switch moods by calling back into ChangeState.
 */
using UnityEngine;
using System.Collections;


public class CSFooStateMachine : MonoBehaviour {
	
	public enum EmotionalState {Happy, Sad, Hungry, Glitchy, Immobilized};

	private FiniteStateMachine<CSFooStateMachine, EmotionalState> FSM;
	
	public CSFooStateHappy stateHappy = new CSFooStateHappy();
	public CSFooStateSad stateSad = new CSFooStateSad();
	public CSFooStateHungry stateHungry = new CSFooStateHungry();
	public CSFooStateGlitchy stateGlitchy = new CSFooStateGlitchy();
	public CSFooStateImmobilized stateImmobilized = new CSFooStateImmobilized();
	
	public CSFooData fooData	{
		// Casts the model's scriptable type to CSFooType to find the shared settings; a type
		// missing from the table throws KeyNotFoundException.
		get { return CSFooConsts.fooData[(CSFooType)fooModel.scriptableType]; }
	}
	
	public CSScriptableController scriptableController
	{
		get  { return this.GetComponent<CSScriptableController>(); }
	}
	
	public CSFooModel fooModel{
		get { return this.GetComponent<CSFooModel>(); }
	}

	void Start()
	{
		this.FSM = new FiniteStateMachine<CSFooStateMachine, EmotionalState>(this);
		this.FSM.RegisterState(stateHappy);
		this.FSM.RegisterState(stateSad);
		this.FSM.RegisterState(stateHungry);
		this.FSM.RegisterState(stateGlitchy);
		this.FSM.RegisterState(stateImmobilized);
		this.ChangeState(fooData.startState);
	}
	void Update()
	{
		this.FSM.Update();
	}
	
	public void ChangeState(EmotionalState newState)
	{
		FSM.ChangeState(newState);
	}

	public void ChangeState(EmotionalState newState, float delay)
	{
		// The switch happens after the delay in seconds, on a coroutine, and still runs even if
		// another change came first.
		StartCoroutine(ChangeStateWithDelay(newState, delay));
	}

	IEnumerator ChangeStateWithDelay(EmotionalState newState, float delay)
	{
		yield return new WaitForSeconds(delay);
		ChangeState(newState);
	}
	
}
