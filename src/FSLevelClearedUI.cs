/*
 * Plays the level-end screen: a result sound chosen by star count, then the star panel bouncing in
 * from above. Each earned star then appears in turn with a sound and a particle effect. Public
 * levels finish with the done callback, and other levels with the button panel bouncing up. The
 * edit and restart buttons forward to callbacks the owner assigns.
 */
using UnityEngine;
using System.Collections;

public class FSLevelClearedUI : MonoBehaviour
{
	// List of star objects
	public GameObject[] Stars;

	public Callback EditCallback;

	public Callback RestartCallback;

	public Callback DoneCallback;

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{

	}
	
	public void AnimateOpen(int numStars, bool isPublic)
	{
		StartCoroutine(OpenSequence(numStars, isPublic));
	}
	
	private IEnumerator OpenSequence(int numStars, bool isPublic)
	{
		Camera.main.GetComponent<AudioSource>().Stop();

		string clip;
		// Three stars plays the cheering win clip, one or two plays the win clip without cheering,
		// and zero or fewer plays the fail clip.
		if (numStars == 3)
		{
			clip = CSFacade.Global.fxSpawner.LevelWin;
		}
		else if (numStars > 0)
		{
			clip = CSFacade.Global.fxSpawner.LevelWinNoCheering;
		}
		else
		{
			clip = CSFacade.Global.fxSpawner.LevelFail;
		}

		CSFacade.Global.PlayOneShot(clip);

		// inactive all stars so they come in
		foreach (GameObject star in Stars)
		{
			star.SetActive(false);
		}
		
		// move panels out of view so they can animate in
		GameObject starPanel = transform.Find("StarPanel").gameObject;
		starPanel.transform.localPosition = new Vector3(0f, 700f, 0f);

		GameObject buttonPanel = transform.Find("PanelBG").gameObject;
		buttonPanel.transform.localPosition = new Vector3(0f, -480f, 0f);

		iTween.MoveTo(starPanel, iTween.Hash(
			"time", 1f, 
			"easeType", "easeOutBounce",
			"islocal", true, 
			"position", new Vector3(0f, 170f, 0f)));

	
		// wait
		yield return new WaitForSeconds(.8f);

		
		// starCount is the one-based rank of the current star; with numStars 2 and three stars,
		// the first two appear 0.4 seconds apart and the third stays hidden.
		int starCount = 1;
		foreach (GameObject star in Stars)
		{
			// show star
			// play sounds
			if (numStars >= starCount)
			{
				star.SetActive(true);

				CSFacade.Global.PlayOneShot(CSFacade.Global.fxSpawner.StarAwardClip);

				GameObject starFx = CFX_SpawnSystem.GetNextObject(CSFacade.Global.fxSpawner.RewardStarFxPrefab, true);
				NGUITools.SetLayer(starFx.gameObject, LayerMask.NameToLayer("NGUI"));
				Vector3 pos = star.transform.position;
				pos.z = -1f;
				starFx.transform.position = pos;

				yield return new WaitForSeconds(.4f);
			}
		
			
				
			++starCount;
		}


		if (isPublic)
		{
			// Public levels skip the buttons: DoneCallback must be assigned, and then the whole
			// screen deactivates.
			DoneCallback();
			gameObject.SetActive(false);
		}
		else
		{
			// animate buttons into view
			iTween.MoveTo(buttonPanel, iTween.Hash(
				"time", 1f, 
				"easeType", "easeOutBounce",
				"islocal", true, 
				"position", new Vector3(0f, -280f, 0f)));
		}
	}

	public void RestartButtonCallback()
	{
		RestartCallback();
	}
	
	public void EditButtonCallback()
	{
		EditCallback();
	}
}
