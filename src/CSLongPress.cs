/*
 * Loads the scene named in LevelName once a press has been held for more than 1.5 seconds of real
 * time, firing once per press.
 */
using UnityEngine;

public class CSLongPress : MonoBehaviour 
{
	float _longClickDuration = 1.5f;
	float _lastPress = -1;
	bool Pressing = false;
	public string LevelName;

	 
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
		// realtimeSinceStartup ignores Time.timeScale, so holds are timed even while the game is
		// paused; clearing Pressing stops repeat firing during the same hold.
		if (Pressing && Time.realtimeSinceStartup - _lastPress > _longClickDuration) 
		{			
			Pressing = false;
			OnLongPress();		
		}	
	}

	private void OnLongPress() 
	{
		if(LevelName != string.Empty)
		{
			Application.LoadLevel(LevelName);
		}
	}
}
