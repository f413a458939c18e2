using UnityEngine;


/// <summary>
/// Facade for the mission scene. Adds the mission controller to what CSFacade already exposes.
/// </summary>
public class MissionFacade : CSFacade
{
	
	/// <summary>
	/// The mission controller.
	/// </summary>
	public CSMissionController missionController;
	
	
}
