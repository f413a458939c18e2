/*
 * Holds one foo type's settings and decides, on a timer, whether a foo's mood should change. Pair
 * is the plain two-value holder used for the roll settings.
 */
using System.Collections.Generic;
using UnityEngine;
using System;



public class Pair<T,U> {
	public Pair() {}
	public Pair(T first, U second) {
		this.first = first;
		this.second = second;
	}

	public T first {get; set;}
	public U second {get; set;}
}
public class CSFooData
{
	public const float FemaleAnimStyle   = 0.0f;
	public const float GlitchAnimStyle   = 0.5f;
	public const float MaleAnimStyle     = 1.0f;
	public const float AstronautAnimStyle  = 1.5f;
	
	public int starsToUnlock;
	public int maxFooAvailable;
	public int fooPrice;
	public CSFooType fooType;
	public CSPropType throwPropType;
	public float animStyle;

	/// <summary>
	/// Set to the creation time, so the first stateRoll passes the time check once the clock has
	/// moved past it.
	/// </summary>
	private DateTime nextRollTimestamp = DateTime.Now;
	
	public CSFooStateMachine.EmotionalState startState;
	
	public List<Pair<float, float>> stateProb;
	
	public CSFooData(CSFooType fooType, float animStyle, CSFooStateMachine.EmotionalState startState, 
		int starsToUnlock, int maxFooAvailable, int fooPrice,
		List<Pair<float,float>> stateProb, CSPropType throwPropType)
	{
		this.fooType 		= fooType;
		this.animStyle		= animStyle;
		this.startState 	= startState;
		this.fooPrice		= fooPrice;
		this.starsToUnlock  = starsToUnlock;
		this.maxFooAvailable = maxFooAvailable;
		this.stateProb 		= stateProb;
		this.throwPropType  = throwPropType;
	}

	public string fooSprite {
		get { return "Foo" + fooType.ToString(); }
	}


	public UnityEngine.Object fooPrefab {
		get { return Resources.Load ("Foos/" + fooSprite, typeof(GameObject));}
	}
	
	/// <summary>
	/// A price equal to the coin count is affordable: Ninja, priced 20, needs at least 20 coins.
	/// </summary>
	public bool isAffordable {
		get {return fooPrice <= CSFacade.inventoryController.CoinsCollected;}
	}
	
	
	private static bool roll(float probability) {
		return UnityEngine.Random.Range(0f,1f) < probability;
	}

	/// <summary>
	/// Returns false and changes nothing while the timer has not passed. Otherwise it restarts the
	/// timer with the rolled state's delay and then rolls that state's chance, so a failed roll
	/// still costs a full wait. For the pair (1, 0.5), there is no new roll for 1 second and each
	/// roll has a 50% chance. stateProb needs an entry at the enum index of each state that is
	/// rolled.
	/// </summary>
	public bool stateRoll(CSFooStateMachine.EmotionalState state) {
		if (DateTime.Compare (DateTime.Now, nextRollTimestamp) <= 0) {
			return false;
		}
		nextRollTimestamp = DateTime.Now.AddSeconds(stateProb[(int) state].first);
		return roll (stateProb [(int) state].second);
	}
	
	public bool happyRoll(){
		return stateRoll(CSFooStateMachine.EmotionalState.Happy);
	}
	
	public bool sadRoll(){
		return stateRoll(CSFooStateMachine.EmotionalState.Sad);
	}

	public bool hungryRoll(){
		return stateRoll(CSFooStateMachine.EmotionalState.Hungry);
	}
	
}
