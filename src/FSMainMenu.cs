/*
 * Builds the level-browsing menu with two tabs: the current child's own levels, split into draft
 * and published lists, and the newest public levels from everyone. Awake caches the panels and
 * tables, and loads the default new-level JSON only while the static cache is empty. Start
 * registers Messenger listeners and reopens the tab recorded in LastTabOpened. Each refresh
 * destroys the existing thumbnails, then runs a Parse query in a coroutine that polls the task
 * once per frame, and builds new thumbnails before repositioning the tables. Choosing a thumbnail
 * opens a detail popup under "UI Root", and the new-level path saves a fresh draft before loading
 * the platformer editor.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Parse;

public class FSMainMenu : MonoBehaviour {

	private Transform mUserPanel;
	private Transform mEveryonePanel;
	private UIScrollView mDraftScrollView;
	private UITable mDraftTable;
	private UIScrollView mPublishedScrollView;
	private UITable mPublishedTable;
	private UIScrollView mEveryoneScrollView;
	private UITable mEveryoneTable;
	/// <summary>
	/// Static, so it survives scene loads. It holds the index passed to ShowTab, where 0 is the
	/// user panel and 1 is the everyone panel.
	/// </summary>
	public static int LastTabOpened = 0;

	public GameObject DraftNewLevelThumbnailPrefab;
	public GameObject DraftLevelThumbnailPrefab;
	public GameObject PublishedLevelThumbnailPrefab;
	public GameObject LevelDetailPopupPrefab;
	public GameObject PublicLevelDetailPopupPrefab;
	public GameObject PublicLevelThumbnailPrefab;

	/// <summary>
	/// Order matters: ShowTab treats index 0 as the user panel and index 1 as the everyone panel,
	/// as added in Awake.
	/// </summary>
	List<Transform> mTabPanels = new List<Transform>();


	/// <summary>
	/// Static cache, filled only while it is empty, so the resource text is read once and reused by
	/// every later menu instance.
	/// </summary>
	static string DefaultNewLevelJson = string.Empty;

	private CSGameStateController mGameState;

	void Awake() {
		if (DefaultNewLevelJson.Length == 0){
			DefaultNewLevelJson = Resources.Load<TextAsset>("Studio/NewLevel").text;
		}

		mGameState = FindObjectOfType<CSGameStateController>();

		mUserPanel = transform.Find("UserPanel");
		mEveryonePanel = transform.Find("EveryonePanel");

		mTabPanels.Add(mUserPanel);
		mTabPanels.Add(mEveryonePanel);

		mDraftScrollView = transform.Find("UserPanel/DraftScrollView").GetComponent<UIScrollView>();
		mDraftTable = mDraftScrollView.GetComponentInChildren<UITable>();
		// Only the draft table gets a custom order; the published and everyone tables keep the
		// default ordering of UITable.
		mDraftTable.onCustomSort = CustomDraftSort;

		mPublishedScrollView = transform.Find("UserPanel/PublishedScrollView").GetComponent<UIScrollView>();
		mPublishedTable = mPublishedScrollView.GetComponentInChildren<UITable>();

		mEveryoneScrollView = transform.Find("EveryonePanel/PublishedScrollView").GetComponent<UIScrollView>();
		mEveryoneTable = mEveryoneScrollView.GetComponentInChildren<UITable>();
	}

	/// <summary>
	/// The new-level thumbnail always sorts first. The other thumbnails sort by UpdatedAt, newest
	/// first, and a missing date counts as DateTime.MinValue, so it goes last. Example: if A was
	/// updated later than B, Compare(B, A) is negative and A is placed before B.
	/// </summary>
	public static int CustomDraftSort(Transform a, Transform b) {
		FSDraftLevelNew aNewLevelThumb = a.gameObject.GetComponent<FSDraftLevelNew>();
		if (aNewLevelThumb != null) return -1;
		
		FSDraftLevelNew bNewLevelThumb = b.gameObject.GetComponent<FSDraftLevelNew>();
		if (bNewLevelThumb != null) return 1;
		
		FSDraftLevelThumbnail A = a.gameObject.GetComponent<FSDraftLevelThumbnail>();
		FSDraftLevelThumbnail B = b.gameObject.GetComponent<FSDraftLevelThumbnail>();
		
		DateTime AUpdatedAt = A.level.UpdatedAt ?? DateTime.MinValue;
		DateTime BUpdatedAt = B.level.UpdatedAt ?? DateTime.MinValue;
		
		return DateTime.Compare(BUpdatedAt, AUpdatedAt);
	}

	public const string NewDraftLevelEvent = "NewDraftLevelEvent";
	public const string ChooseDraftLevelEvent = "ChooseDraftLevelEvent";
	public const string ChoosePublishedLevelEvent = "ChoosePublishedLevelEvent";
	public const string ChoosePublicLevelEvent = "ChoosePublicLevelEvent";
	public const string RefreshLevelsEvent = "RefreshLevelsEvent";


	void Start () {
		Messenger.AddListener(NewDraftLevelEvent, NewDraftLevelCallback);
		Messenger.AddListener<StudioLevel>(ChooseDraftLevelEvent, ChooseDraftLevelCallback);
		Messenger.AddListener<StudioLevel>(ChoosePublishedLevelEvent, ChoosePublishedLevelCallback);
		Messenger.AddListener<StudioLevel>(ChoosePublicLevelEvent, ChoosePublicLevelCallback);
		// Other code can raise this event to rebuild the user's lists without switching tabs.
		Messenger.AddListener(RefreshLevelsEvent, RefreshUserLevels);
		
		if (LastTabOpened == 0) {
			UserTabCallback();
		} else {
			EveryoneTabCallback();
		}
	}
	
	void RefreshUserLevels() {
		// Guests, and a player with no chosen child, have no stored levels, so the lists are neither
		// cleared nor requested.
		if (ChildProfile.CurrentChild == null || ChildProfile.CurrentChild.isGuest) {
			return;
		}
		ClearUserLevels();
		StartCoroutine(RequestUserLevels());
	}

	/// <summary>
	/// Fetches every level whose creator equals the current child. The query has no limit or
	/// ordering; the draft order comes from CustomDraftSort instead. On a faulted or cancelled task
	/// it only logs, and the lists stay empty.
	/// </summary>
	IEnumerator RequestUserLevels() {

		//get the level
		var query = new ParseQuery<StudioLevel>().WhereEqualTo("creator", ChildProfile.CurrentChild);
		var task = query.FindAsync();
		
		// Yielding each frame keeps the main thread running while the query is in flight, so the
		// Unity calls in ProcessUserLevels run back on the main thread.
		while (!task.IsCompleted) {
			yield return null;
		}
		if (task.IsFaulted || task.IsCanceled) {
			Debug.LogError("RequestStudioLevels failed.");
		} else {
			ProcessUserLevels(task.Result);
		}

		yield break;
	}

	void ClearUserLevels() {
		foreach (Transform x in mDraftTable.GetChildList()) {
			Destroy(x.gameObject);
		}

		foreach (Transform x in mPublishedTable.GetChildList()) {
			Destroy(x.gameObject);
		}
	}

	void ProcessUserLevels(IEnumerable<StudioLevel> levels) {

		// Added before the loop and whatever the result, so even a child with zero levels sees the
		// create-new entry.
		GameObject newLevel = NGUITools.AddChild(mDraftTable.gameObject, DraftNewLevelThumbnailPrefab);	

		foreach (StudioLevel level in levels) {

			if (level.publishStatus == StudioLevel.PublishStatus.Draft) {

				GameObject go = NGUITools.AddChild(mDraftTable.gameObject, DraftLevelThumbnailPrefab);
				FSDraftLevelThumbnail thumbnail = go.GetComponent<FSDraftLevelThumbnail>();

				// The query matched on this same child, so the level's creator is set to the
				// current profile object.
				level.creator = ChildProfile.CurrentChild;

				thumbnail.level = level;

			} else if (level.publishStatus == StudioLevel.PublishStatus.Published) {

				GameObject go = NGUITools.AddChild(mPublishedTable.gameObject, PublishedLevelThumbnailPrefab);
				FSPublishedLevelThumbnail thumbnail = go.GetComponent<FSPublishedLevelThumbnail>();

				level.creator = ChildProfile.CurrentChild;

				thumbnail.level = level;

			} else {
				// Any status other than Draft or Published is logged and gets no thumbnail.
				Debug.LogWarning("Unknown publish status: " + level.publishStatus);
			}

		}

		// Reposition lays out the children, which applies CustomDraftSort for drafts.
		// ResetPosition then scrolls each view back to its start.
		mDraftTable.Reposition();
		mDraftScrollView.ResetPosition();
		
		mPublishedTable.Reposition();
		mPublishedScrollView.ResetPosition();
	}

	void RefreshEveryoneLevels() {
		ClearEveryoneLevels();
		StartCoroutine(RequestEveryoneLevels());
	}

	/// <summary>
	/// Fetches levels with publishStatus 1, newest created first, at most 50. Include makes the
	/// creator object arrive with each level. Failure is logged and leaves the tab empty.
	/// </summary>
	IEnumerator RequestEveryoneLevels() {
		//get the level
		var query = new ParseQuery<StudioLevel>()
			.WhereEqualTo("publishStatus", 1)
			.OrderByDescending("createdAt")
			.Include("creator")
			.Limit(50);
		
		var task = query.FindAsync();
		
		while (!task.IsCompleted) {
			yield return null;
		}
		if (task.IsFaulted || task.IsCanceled) {
			Debug.LogError("RequestEveryoneLevels failed.");
		} else {
			ProcessEveryoneLevels(task.Result);
		}
		
		yield break;
	}

	void ClearEveryoneLevels() {
		foreach (Transform x in mEveryoneTable.GetChildList()) {
			Destroy(x.gameObject);
		}
	}
	
	void ProcessEveryoneLevels(IEnumerable<StudioLevel> levels) {
		
		foreach (StudioLevel level in levels) {
			
			GameObject go = NGUITools.AddChild(mEveryoneTable.gameObject, PublicLevelThumbnailPrefab);
			FSPublicLevelThumbnail thumbnail = go.GetComponent<FSPublicLevelThumbnail>();
			
			thumbnail.level = level;
		}
		
		mEveryoneTable.Reposition();
		mEveryoneScrollView.ResetPosition();
	}

	/// <summary>
	/// Draft and published levels open the same detail popup prefab; only public levels use a
	/// different one.
	/// </summary>
	void ChooseDraftLevelCallback(StudioLevel level) {
		GameObject go = NGUITools.AddChild(GameObject.Find("UI Root"), LevelDetailPopupPrefab);
		FSLevelDetailPopup popup = go.GetComponent<FSLevelDetailPopup>();
		popup.SetLevel(level);
	}

	void ChoosePublishedLevelCallback(StudioLevel level) {
		GameObject go = NGUITools.AddChild(GameObject.Find("UI Root"), LevelDetailPopupPrefab);
		FSLevelDetailPopup popup = go.GetComponent<FSLevelDetailPopup>();
		popup.SetLevel(level);
	}

	void ChoosePublicLevelCallback(StudioLevel level) {
		GameObject go = NGUITools.AddChild(GameObject.Find("UI Root"), PublicLevelDetailPopupPrefab);
		FSPublicLevelDetailPopup popup = go.GetComponent<FSPublicLevelDetailPopup>();
		popup.SetLevel(level);
	}


	/// <summary>
	/// Guests, and a player with no chosen child, go straight to the editor without a saved level.
	/// </summary>
	void NewDraftLevelCallback() {
		if (ChildProfile.CurrentChild == null || ChildProfile.CurrentChild.isGuest) {
			mGameState.LoadFSPlatformer();
			return;
		}

		StartCoroutine(HandleNewLevel());
	}

	/// <summary>
	/// Shows a waiting overlay while a new draft is saved. The draft is built from the cached
	/// default JSON, named "New Level", with the current user as parent and the current child as
	/// creator.
	/// </summary>
	IEnumerator HandleNewLevel() {
		
		mGameState.ShowWaiting("Creating Level...");

		StudioLevel level = new StudioLevel();
		level.SaveData(DefaultNewLevelJson);
		level.name = "New Level";
		level.template = StudioLevel.Template.Platformer;
		level.parent = CSParseUser.CurrentUser;
		level.creator = ChildProfile.CurrentChild;
		level.publishStatus = StudioLevel.PublishStatus.Draft;
		// Everyone can read the level, but only the current user can write it.
		level.ACL = new ParseACL(CSParseUser.CurrentUser) {
			PublicReadAccess = true,
			PublicWriteAccess = false
		};

		var task = level.SaveAsync();
		
		while (!task.IsCompleted) {
			yield return null;
		}
		
		// Hidden before the result is checked, so the overlay also goes away when the save fails
		// and the menu stays open.
		mGameState.HideWaiting();
		
		if (task.IsFaulted || task.IsCanceled) {
			Debug.LogError("HandleCreate failed.");
		} else {
			// Must come before LoadFSPlatformer: FSSceneController.Start in the next scene reads
			// this static handoff and opens the level in edit mode, not public mode.
			FSSceneController.SetLevelToLoad(level, false, false);			
			mGameState.LoadFSPlatformer();
		}

		yield break;
	}

	public void HomeButtonCallback() {
		mGameState.LoadMainMenu();
	}

	public void UserTabCallback() {
		ShowTab(0);
		RefreshUserLevels();
	}

	public void EveryoneTabCallback() {
		ShowTab(1);
		RefreshEveryoneLevels();
	}

	/// <summary>
	/// Activates only the panel at tabIndex, deactivates the rest, and records the index for the
	/// next time the menu starts.
	/// </summary>
	void ShowTab(int tabIndex) {
		for (int i = 0; i < mTabPanels.Count; i++) {
			mTabPanels[i].gameObject.SetActive(i == tabIndex);
		}
		LastTabOpened = tabIndex;
	}
}
