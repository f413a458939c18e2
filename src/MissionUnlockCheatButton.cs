/*
 * A press held for more than 1.5 seconds unlocks chapter chapterId through the game state
 * controller, reconfigures the linked chapter and shows a confirmation popup. isPromptOpen blocks
 * repeats until the popup closes.
 */
using UnityEngine;

public class MissionUnlockCheatButton : MonoBehaviour 
{
	public int chapterId;
	public CSChapter chapter;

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
		if (Pressing && Time.realtimeSinceStartup - _lastPress > _longClickDuration && !isPromptOpen) 
		{			
			Pressing = false;
			OnLongPress();		
		}	
	}

	private void OnPromptClose()
	{
		isPromptOpen = false;
	}

	private void OnLongPress() 
	{
		// Set first, so Update ignores further holds until the popup calls OnPromptClose.
		isPromptOpen = true;
		var controller = CSFacade.Global.gameStateController;
		controller.UnlockChapterAndSync(chapterId);
		// ConfigureChapter runs after the unlock call, so it sees the updated unlock state.
		chapter.ConfigureChapter();
		controller.ShowPopup("Chapter Unlocked!", "Chapter " + chapterId.ToString() + " unlocked.", new Callback(OnPromptClose));
	}
}
