using UnityEngine;


/// <summary>
/// Facade for the studio scene. Adds the editor pause message name to CSFacade.
/// </summary>
public class StudioFacade : CSFacade
{
	// ------------------------------- Notifications
	/// <summary>
	/// The event studio editor pause notification.  Thrown by the
	/// CSEditorController when the user clicks on the pause button in the editor
	/// </summary>
	public static string EventStudioEditorPauseNotification = "EventStudioEditorPauseNotification";	
	
}
