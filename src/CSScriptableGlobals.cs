/*
 * Decides which commands a scriptable may use: every type gets the generic list, and some types
 * add their own. It also lists the generic events and can enumerate every command and conditional
 * category.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public class CSScriptableGlobals
{	
	
	// General : Commands & events any scriptable can have
	public static readonly List<CSEventType> GenericEvents 
		= new List<CSEventType>{CSEventType.SceneStart, CSEventType.Tap, CSEventType.BumpObject, CSEventType.SeeObject, CSEventType.ShoutEvent};
	
	/// <summary>
	/// IsCommandAllowed checks this list first, so any command here is allowed for every scriptable
	/// type.
	/// </summary>
	public static readonly List<CSCommandType> GenericCommands 
		= new List<CSCommandType>{
			CSCommandType.Wait, 
			CSCommandType.Walk, 
			CSCommandType.Shout, 
			CSCommandType.Color, 
			CSCommandType.Fade, 
			CSCommandType.Jump, 
			CSCommandType.Eat, 
			CSCommandType.PickUp, 
			CSCommandType.Throw, 
			CSCommandType.Damage, 
			CSCommandType.Heal, 
			CSCommandType.Death, 
			CSCommandType.PlaySound, 
			CSCommandType.WinGame, 
			CSCommandType.Collect, 
			CSCommandType.UseToaster, 
			CSCommandType.UseCookingPot, 
			CSCommandType.UseBlender, 
			CSCommandType.UseCookingPan,
			CSCommandType.KitchenThrow,
			CSCommandType.Cook};
	
	
	

	
	/// <summary>
	/// Types absent from this table get only the generic commands. Death is both generic and listed
	/// for FSMushroom and FSBrick; the generic check already allows it.
	/// </summary>
	public static readonly  Dictionary<CSScriptableType, List<CSCommandType>> SpecificCommands = new Dictionary<CSScriptableType, List<CSCommandType>>{
		{CSScriptableType.Construction, new List<CSCommandType>	{CSCommandType.BuildCrate, CSCommandType.Bomb} },
		{CSScriptableType.Police, 		new List<CSCommandType>	{CSCommandType.Chase, CSCommandType.Patrol, CSCommandType.Arrest} },
		{CSScriptableType.Chef, 		new List<CSCommandType>	{CSCommandType.Spawn, CSCommandType.KitchenOpenShout} },
		{CSScriptableType.Ninja, 		new List<CSCommandType>{CSCommandType.Scale, CSCommandType.Unlock } },
		{CSScriptableType.Astronaut, 	new List<CSCommandType>{CSCommandType.Move, CSCommandType.Bomb, CSCommandType.Push } },
		
		{CSScriptableType.FSCoinBox, 	new List<CSCommandType>{CSCommandType.Spawn, CSCommandType.ShowHide } },
		
		{CSScriptableType.FSMushroom,   new List<CSCommandType>{CSCommandType.Patrol, CSCommandType.Bomb, CSCommandType.Death,CSCommandType.ShowHide}},
		{CSScriptableType.FSPipe,   	new List<CSCommandType>{CSCommandType.Spawn, CSCommandType.ShowHide}},
		{CSScriptableType.FSBrick, 		new List<CSCommandType>{CSCommandType.Spawn, CSCommandType.Death, CSCommandType.ShowHide }},
		{CSScriptableType.FSStar, 		new List<CSCommandType>{CSCommandType.ShowHide }},
		{CSScriptableType.FSLava, 		new List<CSCommandType>{CSCommandType.ShowHide }},
		{CSScriptableType.FSSpikes, 		new List<CSCommandType>{CSCommandType.ShowHide }}
		
		
	};

	/// <summary>
	/// Builds a new list on each call holding every CSCommandType value in value order, whether or
	/// not any type may use it.
	/// </summary>
	public static List<CSCommandType> GetAllCommands()
	{
		return Enum.GetValues(typeof(CSCommandType)).Cast<CSCommandType>().ToList();
	}
	
	public static List<CSConditionalCategoryType> GetAllConditionalCategories()
	{
		return Enum.GetValues(typeof(CSConditionalCategoryType)).Cast<CSConditionalCategoryType>().ToList();	
	}
	
	/// <summary>
	/// Example: Police with Arrest is not generic, so the Police list is searched and the check
	/// passes. FSStar with Arrest finds only ShowHide and fails. An unlisted type with Arrest
	/// returns false at TryGetValue.
	/// </summary>
	public static bool IsCommandAllowed( CSScriptableType scriptableType, CSCommandType commandType )
	{
		if ( GenericCommands.Contains(commandType))
			return true;
		
		List<CSCommandType> specificCommands = null;
		if ( ! SpecificCommands.TryGetValue(scriptableType, out specificCommands))
		{
			return false;
		}
		
		return specificCommands.Contains(commandType);
	}

}
