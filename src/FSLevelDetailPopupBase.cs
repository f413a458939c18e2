/*
 * Base detail popup for a studio level. SetLevel shows the name, creator and thumbnail and stores
 * the level used by play and remix, so it must be called before those buttons act. Subclasses
 * override Awake and SetLevel and call the base versions, which find the widgets and the game
 * state controller. mIsPublic is passed on when playing.
 */
using UnityEngine;

public class FSLevelDetailPopupBase : CSPopupBase {

    protected Transform             mPanel;
    protected CSGameStateController mGameState;
    protected UILabel               mLevelNameLabel;
    protected UILabel               mStatsLabel;
    protected UITexture             mIcon;
    
    protected StudioLevel mLevel;
    protected bool mIsPublic;

    public virtual void Awake()
    {
        mGameState = GameObject.FindObjectOfType<CSGameStateController>();
        mPanel = transform.Find("Panel");
        mLevelNameLabel = mPanel.Find("LevelName").GetComponent<UILabel>();
        mStatsLabel = mPanel.Find("StatsLabel").GetComponent<UILabel>();
        mIcon = mPanel.Find("Icon").GetComponent<UITexture>();
    }

    public override void Start()
    {
        base.Start();
    }

    public virtual void SetLevel(StudioLevel level)
    {
        mLevel = level;
        mLevelNameLabel.text = level.name;
        var creatorName = 
            level.creator == null ? "Unknown" : level.creator.displayName;
        mStatsLabel.text = "Created By: " + creatorName;
        StartCoroutine(mLevel.RequestThumbnail(mIcon));
    }

	/// <summary>
	/// Guests, and a player with no chosen child, go straight to the platformer without a remix copy.
	/// </summary>
	public void RemixCallback()
	{

		if (ChildProfile.CurrentChild == null || ChildProfile.CurrentChild.isGuest) 
		{
			mGameState.LoadFSPlatformer();

		} else {
			mGameState.ShowWaiting("Loading Level...");

			// The data request must finish before remixing, so inside the callback one waiting
			// overlay is swapped for another.
			StartCoroutine(mLevel.RequestData(
				delegate(string json) 
				{
				mGameState.HideWaiting();
				mGameState.ShowWaiting("Remixing Level...");
				StartCoroutine(StudioLevelController.HandleRemixLevel(mLevel,
					new Callback<StudioLevel>(RemixFinished)));
				}));
		}
	}

    private void RemixFinished(StudioLevel newLevel)
    {
        mGameState.HideWaiting();
        FSSceneController.SetLevelToLoad(newLevel, false, false);
        mGameState.LoadFSPlatformer();
    }

	public void PlayCallback()
	{
		mGameState.ShowWaiting("Loading Level...");
		// The play count is incremented as soon as play is pressed, before the data has loaded.
		mLevel.IncrementPlays();
        StartCoroutine(mLevel.RequestData(
            delegate(string json) 
            {
                mGameState.HideWaiting();
                // Unlike remix and edit, play passes true and the public flag.
                FSSceneController.SetLevelToLoad(mLevel, true, mIsPublic);
                mGameState.LoadFSPlatformer();
                Destroy(gameObject);
            }));
	}

}
