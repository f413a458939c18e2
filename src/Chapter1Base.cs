/*
 * Marks a mission scene as chapter 1 through the overridden chapter property.
 */
using UnityEngine;

public class Chapter1Base : MissionSceneController 
{
	public override int chapter
	{
		get
		{
			return 1;
		}
	} 
}
