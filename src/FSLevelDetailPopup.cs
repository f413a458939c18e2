/*
 * Detail popup for the player's own level, adding publish, delete, clone and edit to the base
 * popup's play and remix. Publish and delete each ask for confirmation through the game state
 * popup. They then run a coroutine that shows a waiting overlay and polls the save or delete task
 * each frame. On success it broadcasts RefreshLevelsEvent and closes the popup.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;

using UnityEngine;

public class FSLevelDetailPopup : FSLevelDetailPopupBase {

    private UIButton mPublishButton;
    
    public override void Awake()
    {
        base.Awake();
        mPublishButton = mPanel.Find("PublishButton").GetComponent<UIButton>();
    }

    public override void Start()
    {
        base.Start();  
    }

    public override void SetLevel(StudioLevel level)
    {
        base.SetLevel(level);
        var published = mLevel.publishStatus == StudioLevel.PublishStatus.Published;
        // An already published level cannot be published again from here.
        mPublishButton.isEnabled = !published;
    }
	
	public void ShareCallback()
	{
	}
	
    public void PublishCallback()
	{
        mGameState.ShowPopup("Publish This Level?", 
            "Publishing this level costs 100 " +
            "Coins and will be playable by anyone in the world?", 
            new Callback(PublishConfirmed));
	}

    private void PublishConfirmed()
    {
        StartCoroutine(HandlePublish());
    }

    private IEnumerator HandlePublish()
    {
        mGameState.ShowWaiting("Publishing Level...");
        
        // The published status is set on the level before SaveAsync so the save carries it.
        mLevel.publishStatus = StudioLevel.PublishStatus.Published;
        Task task = mLevel.SaveAsync();
        // Polls once per frame instead of awaiting, so the rest of the method runs inside the
        // coroutine on Unity's main thread.
        while (!task.IsCompleted)
        {
            yield return null;
        }
        
        mGameState.HideWaiting();
        
        // On failure the popup stays open and no refresh is broadcast.
        if (task.IsFaulted || task.IsCanceled)
        {
            Debug.LogError("HandlePublish failed.");
        }
        else
        {
            Messenger.Broadcast(
                "RefreshLevelsEvent");
            Destroy(gameObject);
        }
    }
	
	public void CloneCallback()
	{
		RemixCallback();
	}

	public void DeleteCallback()
	{
        mGameState.ShowPopup("Really Delete?", 
            "Are you sure you want to delete this level?", 
            new Callback(DeleteConfirmed));
	}

    private void DeleteConfirmed()
    {
        StartCoroutine(HandleDelete());
    }

    private IEnumerator HandleDelete()
    {
        mGameState.ShowWaiting("Deleting Level...");
        
        Task task = mLevel.DeleteAsync();
        while (!task.IsCompleted)
        {
            yield return null;
        }
        
        mGameState.HideWaiting();
        
        if (task.IsFaulted || task.IsCanceled)
        {
            Debug.LogError("HandleDelete failed.");
        }
        else
        {
            Messenger.Broadcast(
                "RefreshLevelsEvent");
            Destroy(gameObject);
        }
    }

	public void EditCallback()
	{
        mGameState.ShowWaiting("Loading Level...");
        // Edit waits for the level data before queuing the level for the platformer, with the same
        // false flags that remix uses.
        StartCoroutine(mLevel.RequestData(
            delegate(string json) 
            {
                mGameState.HideWaiting();
                FSSceneController.SetLevelToLoad(mLevel, false, false);
                mGameState.LoadFSPlatformer();
                Destroy(gameObject);
            }));
	}

}
