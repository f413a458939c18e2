using UnityEngine;

/// <summary>
/// Board button for one mission; its Level doubles as the CSMissionId value, so board order must
/// match the enum order.
/// </summary>
public class CSLevelButton : MonoBehaviour
{
	private CSGameStateController mGameStateController;
	
	private bool mIsCurrentLevel = false;
	
	public int Level = 0; // index from 0 to 30
	
	// Reference to UIButton component
	public UIButton button
	{
		get { return gameObject.GetComponent<UIButton>(); }	
	}
	
	// Reference to star sprite
	public UISprite Star
	{ get { return transform.Find("Star").GetComponent<UISprite>(); } }
	
	// Reference to level number text
	public UILabel Label
	{ get { return transform.Find("Label").GetComponent<UILabel>(); } }
	
	// Reference to chapter data object
	public CSChapter Chapter
	{ get { return gameObject.GetComponentInParent<CSChapter>(); } }
	
	// Current mission id is one cast from integer
	public CSMissionId missionId
	{
		// A plain cast: Level 4 maps to whatever mission id has value 4, with no range check.
		get { return (CSMissionId)Level; }
	}
		
	private Vector3 mBounceScale = new Vector3(1,1,1);
	
	// Use this for initialization
	void Start ()
	{
		mGameStateController = GameObject.Find("GameStateController").GetComponent<CSGameStateController>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (mIsCurrentLevel)
		{
			// Pulses between 1.00 and 1.06 at 8 radians per second; only x and y change, so z
			// keeps its Vector3 value of 1.
			float scale = 1.03f + Mathf.Sin(Time.time * 8) * 0.03f;
			mBounceScale.x = scale;
			mBounceScale.y = scale;
			gameObject.transform.localScale = mBounceScale;			
		}
	}
	
	// Is this mission locked
	public bool isMissionLocked()
	{
		return CSFacade.inventoryController.IsMissionLocked(missionId);
	}
	
	/**
	 * Makes the level board button interactable and displays the 
	 * number or stars earned.
	 * */
	public void ConfigureLevelStatus()
	{
		// A locked mission returns early, so it never reaches the scene check and never bounces.
		var isLocked = isMissionLocked();
		
		if (isLocked)
		{
			Star.spriteName = "Lock";
			Star.alpha = 0.5f;
			Label.alpha = 0.5f;
			button.isEnabled = false;
			mIsCurrentLevel = false;
			return;
		}
		
		string sceneName = CSMissionController.GetSceneName(missionId);
		bool sceneExists = Application.CanStreamedLevelBeLoaded(sceneName);
		// An unlocked mission whose scene is not in the build still shows its stars but cannot be
		// pressed.
		button.isEnabled = sceneExists;
		
		Star.alpha = 1;
		Label.alpha = 1;
		mIsCurrentLevel = false;
		
		int stars = CSFacade.inventoryController.GetMissionStars(missionId);
		switch (stars)
		{
		// Zero stars marks the first unlocked, unfinished mission, the only one that bounces.
		// Counts outside 0 to 3 keep whatever sprite was there before.
		case 0:
			Star.spriteName = "StarEmpty";
			mIsCurrentLevel = true;
			break;
		case 1:
			Star.spriteName = "OneStar";
			break;
		case 2:
			Star.spriteName = "TwoStar";
			break;
		case 3:
			Star.spriteName = "ThreeStar";
			break;
		}
		
	}
	
	public void LevelPressed()
	{
		mGameStateController.LoadMission(missionId, true);
	}
}
