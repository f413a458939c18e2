/*
 * Defines the settings table for each foo type, which CSFooStateMachine reads through each foo's
 * scriptable type. Each entry sets the animation style, the emotional state the foo starts in, the
 * stars needed to unlock it, the maximum available count, the price, the mood-roll settings and
 * the prop it throws.
 */
using System.Collections.Generic;



public class CSFooConsts
{
	/// <summary>
	/// Each value is a single shared object, so every foo of one type uses the same CSFooData,
	/// including its one roll timer. The five pairs follow EmotionalState order (Happy, Sad,
	/// Hungry, Glitchy, Immobilized): first is the wait in seconds before the next roll, and second
	/// is the chance that the roll passes. For Pirate, a Sad roll waits 1 second and passes half
	/// the time. The Glitch entry's zero chances never pass, since Random.Range(0,1) is never below
	/// 0.
	/// </summary>
	public static Dictionary<CSFooType, CSFooData> fooData =
		new Dictionary<CSFooType, CSFooData> {
		{CSFooType.Glitch, 	new CSFooData(CSFooType.Glitch, 	CSFooData.GlitchAnimStyle,	CSFooStateMachine.EmotionalState.Glitchy,	
			1, 	5, 	5, 	new List<Pair<float, float>>()	{new Pair<float, float>(0f, 0f),new Pair<float, float>(0f, 0f),
			new Pair<float, float>(0f, 0f),new Pair<float, float>(0f, 0f), new Pair<float, float>(0f, 0f)}, CSPropType.Apple) },
		{CSFooType.Construction,new CSFooData(CSFooType.Construction,CSFooData.MaleAnimStyle, CSFooStateMachine.EmotionalState.Happy, 
			20,	5, 	10, 	new List<Pair<float, float>>()	{new Pair<float, float>(1f, 0.5f),new Pair<float, float>(1f, 0.5f),
			new Pair<float, float>(1f, 0.5f),new Pair<float, float>(0f, 0f),new Pair<float, float>(0f, 0f)}, CSPropType.Tire) },
		{CSFooType.Pirate,  new CSFooData(CSFooType.Pirate,CSFooData.FemaleAnimStyle, CSFooStateMachine.EmotionalState.Happy, 
			4,	5, 	10, 	new List<Pair<float, float>>()	{new Pair<float, float>(1f, 0.5f),new Pair<float, float>(1f, 0.5f),
			new Pair<float, float>(1f, 0.5f),new Pair<float, float>(0f, 0f),new Pair<float, float>(0f, 0f)}, CSPropType.Apple) },
		{CSFooType.Police,  new CSFooData(CSFooType.Police,CSFooData.FemaleAnimStyle, CSFooStateMachine.EmotionalState.Happy, 
			1,	5, 	10, 	new List<Pair<float, float>>()	{new Pair<float, float>(1f, 0.5f),new Pair<float, float>(1f, 0.5f),
			new Pair<float, float>(1f, 0.5f),new Pair<float, float>(0f, 0f),new Pair<float, float>(0f, 0f)}, CSPropType.Apple) },
		{CSFooType.Snowman, new CSFooData(CSFooType.Snowman,CSFooData.MaleAnimStyle, CSFooStateMachine.EmotionalState.Happy, 
			1,	5, 	10, 	new List<Pair<float, float>>()	{new Pair<float, float>(1f, 0.5f),new Pair<float, float>(1f, 0.5f),
			new Pair<float, float>(1f, 0.5f),new Pair<float, float>(0f, 0f),new Pair<float, float>(0f, 0f)}, CSPropType.Popsicle) },
		{CSFooType.Chef, 	new CSFooData(CSFooType.Chef,CSFooData.MaleAnimStyle, CSFooStateMachine.EmotionalState.Happy, 
			25,	5, 	10, 	new List<Pair<float, float>>()	{new Pair<float, float>(1f, 0.5f),new Pair<float, float>(1f, 0.5f),
			new Pair<float, float>(1f, 0.5f),new Pair<float, float>(0f, 0f),new Pair<float, float>(0f, 0f)}, CSPropType.Apple) },
		{CSFooType.Ninja, 	new CSFooData(CSFooType.Ninja,CSFooData.FemaleAnimStyle, CSFooStateMachine.EmotionalState.Happy, 
			60,	5, 	20, 	new List<Pair<float, float>>()	{new Pair<float, float>(1f, 0.5f),new Pair<float, float>(1f, 0.5f),
			new Pair<float, float>(1f, 0.5f),new Pair<float, float>(0f, 0f),new Pair<float, float>(0f, 0f)}, CSPropType.Banana) },
		{CSFooType.Doctor, 	new CSFooData(CSFooType.Doctor,CSFooData.FemaleAnimStyle, CSFooStateMachine.EmotionalState.Happy, 
			35,	5, 	15, 	new List<Pair<float, float>>()	{new Pair<float, float>(1f, 0.5f),new Pair<float, float>(1f, 0.5f),
			new Pair<float, float>(1f, 0.5f),new Pair<float, float>(0f, 0f),new Pair<float, float>(0f, 0f)}, CSPropType.Apple) },
		{CSFooType.Astronaut,new CSFooData(CSFooType.Astronaut,CSFooData.AstronautAnimStyle, CSFooStateMachine.EmotionalState.Happy, 
			35,	5, 	15, 	new List<Pair<float, float>>()	{new Pair<float, float>(1f, 0.5f),new Pair<float, float>(1f, 0.5f),
			new Pair<float, float>(1f, 0.5f),new Pair<float, float>(0f, 0f),new Pair<float, float>(0f, 0f)}, CSPropType.Apple) },
	};
}
