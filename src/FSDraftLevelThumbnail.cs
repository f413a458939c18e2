/*
 * Shows one draft level's name and thumbnail. Assigning level fills the label and starts the
 * thumbnail request, so it must follow Awake. Choosing broadcasts ChooseDraftLevelEvent with that
 * level.
 */
using UnityEngine;

public class FSDraftLevelThumbnail : MonoBehaviour {

	private UITexture mIcon;
	private UILabel mNameLabel;
    
	private StudioLevel mLevel;

    public StudioLevel level {
        get{ return mLevel; }
        set {
			mLevel = value; 
			mNameLabel.text = mLevel.name; 
            StartCoroutine(mLevel.RequestThumbnail(mIcon));
        }
    }

	private void Awake()
    {
        mIcon = transform.Find("Icon").GetComponent<UITexture>();
        mNameLabel = transform.Find("LevelName").GetComponent<UILabel>();
    }

    public void ChooseCallback() 
	{		
		Messenger.Broadcast<StudioLevel>(
            "ChooseDraftLevelEvent", level);
	}

}
