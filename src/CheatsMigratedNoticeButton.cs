/*
 * A press held for more than 1.5 seconds of real time shows a popup explaining where the
 * level-unlock cheats now live. isPromptOpen blocks further prompts until the popup's confirm
 * callback clears it.
 */
using UnityEngine;

public class CheatsMigratedNoticeButton : MonoBehaviour 
{
	float _longClickDuration = 1.5f;
	float _lastPress = -1;
	bool Pressing = false;
	bool isPromptOpen = false;

	 
	private void OnPress( bool pressed ) 
	{
		if( pressed ) 
		{			
			_lastPress = Time.realtimeSinceStartup;
		}
		Pressing = pressed;
	}

	private void Update() 
	{
		// While the prompt is open, holds are ignored even when they pass the duration.
		if (Pressing && Time.realtimeSinceStartup - _lastPress > _longClickDuration && !isPromptOpen) 
		{			
			Pressing = false;
			OnLongPress();		
		}	
	}

	private void OnConfirm()
	{
		isPromptOpen = false;
	}

	private void OnLongPress() 
	{
		var controller = CSFacade.Global.gameStateController;
		controller.ShowPopup("Cheats Moved!", 
		                     "To unlock levels, please login and choose a profile, then choose 'Missions' and press and hold in the lower-right corner of the chapter you want to unlock.",
		                      new Callback(OnConfirm));
		isPromptOpen = true;
	}
}
