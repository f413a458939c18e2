/*
 * Drives one chapter's level buttons and a download popup. Each frame until the download finishes,
 * it refreshes every child level button and the optional sandbox button, then averages their scene
 * stream progress. While that average is below one, the popup shows a percentage; once it reaches
 * one, the popup hides and the per-frame work stops for good.
 */
using UnityEngine;

public class CSChapter : MonoBehaviour {
	public int Chapter;

	private GameObject mDownloadPopup;
	private UILabel mProgressLabel;
	private bool mDownloadFinished;

	void Awake() {
		mDownloadPopup = transform.Find ("DownloadPopup").gameObject;
		mProgressLabel = mDownloadPopup.transform.Find ("ProgressLabel").GetComponent<UILabel>();
	}

	/// <summary>
	/// The finished flag is never cleared, so the level buttons stop being refreshed here after the
	/// first complete frame and only ConfigureChapter refreshes them afterward.
	/// </summary>
	void Update() {
		if (mDownloadFinished) {
			return;
		}

		float progress = 0.0f;

		var levels = Levels;
		foreach (var level in levels) {
			var missionId = level.missionId;
			var levelName = CSMissionController.GetSceneName(missionId);
			level.ConfigureLevelStatus();
			progress += Application.GetStreamProgressForLevel(levelName);
		}

		var sandboxButton = GetComponentInChildren<CSSandboxBtn>();
		int extraCount = 0;
		if (sandboxButton != null) {
			sandboxButton.ConfigureLevelStatus ();
			progress += Application.GetStreamProgressForLevel (sandboxButton.SandboxLevelName);
			extraCount++;
		}

		// Example: two levels at 0.5 and 1.0 plus a sandbox at 1.0 give 2.5 / 3, which is about
		// 0.83 and shows as roughly 83 percent.
		progress /= (levels.Length + extraCount);

		if (progress < 1.0f) {
			mDownloadPopup.SetActive(true);
			mProgressLabel.text = "Downloading: " + progress.ToString("P0");
		} else {
			mDownloadPopup.SetActive(false);
			mDownloadFinished = true;
		}
	}

	/// <summary>
	/// Each access searches the hierarchy again, so lastMissionId may search up to three times.
	/// </summary>
	public CSLevelButton[] Levels {
		get {
			return gameObject.GetComponentsInChildren<CSLevelButton>();
		}
	}

	/// <summary>
	/// Returns the mission of the last button in hierarchy order, or None when the chapter has no
	/// buttons.
	/// </summary>
	public CSMissionId lastMissionId {
		get {
			if (Levels == null || Levels.Length == 0) {
				return CSMissionId.None;
			}

			return Levels[Levels.Length - 1].missionId;
		}
	}

	public bool isPlayable() {
		foreach (var level in Levels) {
			if (!level.isMissionLocked()) {
				return true;
			}
		}

		return false;
	}

	public void ConfigureChapter()
	{
		foreach(var level in Levels)
		{
			level.ConfigureLevelStatus();
		}
	}

}
