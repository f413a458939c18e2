using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Pages the level board one chapter at a time and starts centred on the most relevant chapter.
/// </summary>
public class CSLevelScrollView : MonoBehaviour 
{
	public UIButton NextPageButton;
	public UIButton PrevPageButton;

	private List<CSChapter> mChapters = new List<CSChapter>();

	private UICenterOnChild mCenterOnChild;
	private UIGrid mGrid;
	private int mPageNum = 0;
	private int mNumPages = 0;
	private List<Transform> mGridChildren; //The children of the scroll views center grid

	// Use this for initialization
	void Start () 
	{
		mGrid = GetComponent<UIGrid>();
		mGridChildren = mGrid.GetChildList();

		foreach (Transform child in mGridChildren) {
			CSChapter chapter = child.GetComponent<CSChapter>();
			if (null != chapter) {
				mChapters.Add(chapter);
			}
		}

		//Get the number of pages
		mNumPages = mGridChildren.Count;
		
		//Center the scroll view over the newest level
		mCenterOnChild = gameObject.GetComponent<UICenterOnChild>();
		mCenterOnChild.onCenter += OnScrollCentered;
		// Must be set here in Start, before the centering component first positions the view.
		mCenterOnChild.startCenter = GetStartingChild();
	}
	
	//Called when the next page button is pressed
	public void NextPage()
	{
		if(mPageNum+1 <= mNumPages-1)
			mCenterOnChild.CenterOn( mGridChildren[mPageNum+1]);
	}
	
	//Called when the previous page button is pressed
	public void PrevPage()
	{
		if(mPageNum-1 >= 0)
			mCenterOnChild.CenterOn( mGridChildren[mPageNum-1]);
	}

	//Once the scroll view is centered on an object do this
	void OnScrollCentered(GameObject centeredObject)
	{
		// IndexOf returns -1 for an object that is not in the grid, which hides the previous
		// button.
		mPageNum = mGridChildren.IndexOf(centeredObject.transform);
		
		// Set Next/Prev page buttons visibility
		PrevPageButton.gameObject.SetActive(mPageNum > 0);
		NextPageButton.gameObject.SetActive(mPageNum < mNumPages - 1);
	}
	
	//Animates scroll to the last chapter, AKA HOC levels, AKA the new levels that havent been seen yet
	public void JumpToHOCPage()
	{
		// Throws if the grid has no children.
		mCenterOnChild.CenterOn(mGridChildren[mNumPages-1]);
	}


	/// <summary>
	/// Calls ConfigureChapter on every chapter as it runs. It throws if there are no chapters.
	/// </summary>
	public Transform GetStartingChild()
	{
		// Strategy:
		// 1. New user with only start mission unlocked - scroll any available chapter (start instead of HOC)
		// 2. User advancing linear path: HOC will unlock, no other available grid, scroll to the part
		//    of the grid that expands the currently available one first.
		// 3. User goes back into an unlocked mission - scroll to part of the grid that 
		//    has this selection.
		//
		// ASSUMPTIONS
		// a. It should never happen that two grids are unlocked at the same time.
		//    Game developers control the unlock state of the missions and they should only unlock
		//    the next one as it becomes available.

		CSChapter lastChapter = null;
		// We are simply looking for the highest level chapter
		CSChapter chapterDisplayed = mChapters[0];
		foreach (var chapter in mChapters) {

			// Configure playability
			chapter.ConfigureChapter();

			// Configure the display, start with the first highest chapter
			if (chapter.isPlayable()) {
				// Keeps the last playable chapter in grid order; if none is playable, the first
				// chapter is used.
				chapterDisplayed = chapter;
			}

			// Look for the last mission the user "loaded"
			if (null == lastChapter)
			{
				// This code looks through all the levels in a chapter object
				CSLevelButton levelButton = System.Array.Find(chapter.Levels, (levelBtn) => {
					// Compare the level button mission id with the current configured mission
					return (levelBtn.missionId == CSMissionController.lastLoadedMission);
				});

				if (null != levelButton)
				{
					lastChapter = levelButton.Chapter;
				}
			}
		}

		if (null == lastChapter)
		{
			return chapterDisplayed.gameObject.transform;
		}
		else
		{
			// return the chapter the user ended up at
			CSChapter betterChapter = lastChapter.Chapter > chapterDisplayed.Chapter ? lastChapter : chapterDisplayed;
			return betterChapter.gameObject.transform;
		}
	}
}
