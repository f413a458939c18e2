/*
 * Popup tied to one studio level. SetLevel fills its name and thumbnail, and the buttons leave the
 * level for the studio menu, replay it through the editor controller, or remix it. Awake finds the
 * widgets and the game state controller, so SetLevel must come after it.
 */
using UnityEngine;

public class FSGameFeedbackPopup : CSPopupBase {

    protected Transform             mPanel;
    protected CSGameStateController mGameState;
    protected UILabel               mLevelNameLabel;
    protected UITexture             mIcon;
	
	protected StudioLevel mLevel;

    protected void Awake()
    {
        mGameState = GameObject.FindObjectOfType<CSGameStateController>();
        mPanel = transform.Find("Panel");
        mLevelNameLabel = mPanel.Find("LevelName").GetComponent<UILabel>();
        mIcon = mPanel.Find("Icon").GetComponent<UITexture>();
    }

    public override void Start()
    {
        base.Start();
    }
	
    public void SetLevel(StudioLevel level)
    {
        mLevel = level;
        mLevelNameLabel.text = level.name;
        StartCoroutine(mLevel.RequestThumbnail(mIcon));
    }
	
	public void ShareCallback()
	{
	}
	
	public void ThumbsUpCallback()
	{
	}

	public void ThumbsDownCallback()
	{
	}

	public void ReportCallback()
	{
	}

	public void HomeCallback()
	{
		// The running scene is exited before the studio menu loads, and the popup destroys itself
		// last.
		CSFacade.Global.processor.scene.Exit();
		mGameState.LoadStudioMenu();
		Destroy(gameObject);
	}

	public void ReplayCallback()
	{
		CSFacade.Global.editorController.ResetAndPlay();
		Destroy(gameObject);
	}

	public void RemixCallback()
	{
        mGameState.ShowWaiting("Remixing level...");
		// Remixing runs as a coroutine: the waiting overlay stays up until RemixFinished hides it
		// and loads the new copy into the platformer.
		StartCoroutine(StudioLevelController.HandleRemixLevel(mLevel,
            new Callback<StudioLevel>(RemixFinished)));
	}

    private void RemixFinished(StudioLevel newLevel)
    {
        mGameState.HideWaiting();
        FSSceneController.SetLevelToLoad(newLevel, false, false);
        mGameState.LoadFSPlatformer();
    }

}
