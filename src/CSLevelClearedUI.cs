using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Level-cleared card: flings in reward tiles, then flies coins to the score card.
/// </summary>
public class CSLevelClearedUI : MonoBehaviour
{
	public delegate void AdvanceDelegate(CSMissionId missionId);		// Advance button was pressed
	public delegate void RestartDelegate(int numStars);					// Restart button was pressed
	
	public AdvanceDelegate AdvanceCallback;		// Callback to handle the "OK" button press
	public RestartDelegate RestartCallback;		// Callback to handle the restart button press
	
	public CSMissionId nextMissionId;
	public CSMissionRewardModel rewardModel;

	public GameObject CommandTilePrefab;
	public GameObject EventTilePrefab;
	public GameObject ConditionalTilePrefab;
	public GameObject LoopTilePrefab;

	public GameObject[] Stars;
	public GameObject[] Coins;
	public Transform CoinTarget;

	private Transform mAdvanceButton;
	private Vector3 mAdvanceButtonScale;

	/// <summary>
	/// The mission's stars before this clear; the card shows this clear's numStars from its first
	/// slot.
	/// </summary>
	public int oldStarsEarned = 0; // Number of newly earned stars

	private int mNumStars = 0;
	public int numStars
	{
		get { return mNumStars; }
		set { mNumStars = value; }
	}

	// Use this for initialization
	void Start ()
	{
		mAdvanceButton = transform.Find("PanelBG/AdvanceButton");
		mAdvanceButtonScale = mAdvanceButton.localScale;

	}

	void Update()
	{
		float scale = 1.1f + Mathf.Sin(Time.time * 10) * 0.1f;
		mAdvanceButtonScale.x = scale;
		mAdvanceButtonScale.y = scale;
		// Start must run before this; until then the button is null and this throws. Pulses
		// between 1.0 and 1.2.
		mAdvanceButton.localScale = mAdvanceButtonScale;
	}
		
	public void AnimateOpen()
	{
		StartCoroutine(OpenSequence());
	}
		

	private void CreateGlowyParticles(GameObject tileObj)
	{
		// play an award sound with the first command tween
		CSFacade.Global.PlayOneShot(CSFacade.Global.fxSpawner.StarAwardClip); // play the sound!

		// Taken from the effects pool and moved onto the NGUI layer so the UI camera renders it.
		GameObject glowyParticles = CFX_SpawnSystem.GetNextObject(CSFacade.Global.fxSpawner.AuraFxPrefab, true);
		NGUITools.SetLayer(glowyParticles.gameObject, LayerMask.NameToLayer("NGUI"));
		// Set particles on top of glowyBG
		Vector3 pPos = tileObj.transform.position;
		// z of -1 puts the effect in front of the tile.
		pPos.z = -1f;
		glowyParticles.transform.position = pPos;
	}

	private void TweenRewardOut(GameObject tileObj)
	{
		// play a throw-away sound with the second command tween
		CSFacade.Global.PlayOneShot(CSFacade.Global.fxSpawner.Throw); // play the sound!
		
		// Now throw the tile out
		iTween.MoveTo(tileObj, iTween.Hash("time", 0.6f, "easeType", "easeInQuad", "islocal", true,
		                                   "position", new Vector3(0, -500, 0)));
	}

	private GameObject CreateRewardTileAndTweenIn(GameObject prefabObj)
	{
		GameObject tileObj = NGUITools.AddChild(gameObject, prefabObj);
		// Starts offscreen to the left at 1.3 scale, then spins three quarters of a turn while
		// sliding to the card centre.
		tileObj.transform.localPosition = new Vector3(-600, 0, 0);
		tileObj.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
		
		// play a throw-in sound with the first command tween
		CSFacade.Global.PlayOneShot(CSFacade.Global.fxSpawner.Throw); // play the sound!
		
		// Spin the tileObj
		iTween.RotateBy(tileObj, iTween.Hash("time", 0.8f, "easeType", "easeOutQuad", "islocal", true,
		                                      "amount", new Vector3(0, 0, -3)));
		
		// Fling the tileObj into position
		iTween.MoveTo(tileObj, iTween.Hash("time", 0.8f, "easeType", "easeOutQuad", "islocal", true,
		                                   "position", new Vector3(0, -10, 0)));
		
		return tileObj;
	}

	private void OnCoinTweenComplete(GameObject coin)
	{
		// play an award sound
		CSFacade.Global.PlayOneShot(CSFacade.Global.fxSpawner.CoinClip); // play the sound!

		// Each coin that lands adds one star to the inventory, so coins must never be started more
		// times than stars were earned.
		CSFacade.inventoryController.OnStarEarned();
		GameObject rewardStarFx = CFX_SpawnSystem.GetNextObject(CSFacade.Global.fxSpawner.RewardStarFxPrefab, true);	
		NGUITools.SetLayer(rewardStarFx.gameObject, LayerMask.NameToLayer("NGUI"));
		Vector3 pos = coin.transform.position;
		pos.z = -1;
		rewardStarFx.transform.position = pos;
		
		coin.SetActive(false);
	}

	
	/// <summary>
	/// Only one reward is shown, checked in the order commands, events, conditional, loop. A list is
	/// skipped when it has more than three entries, and the next reward is tried instead. The tiles
	/// only show the reward: GiveRewards has granted it before the card opens.
	/// </summary>
	IEnumerator OpenSequence()
	{
		yield return new WaitForSeconds(0.5f);

		int i;
		// Caps rewards at three, one per star slot.
		int starsLeft = 3;
		
		if (rewardModel != null)
		{
			// show a reward coming into score card
			GameObject tileObj = null;
			// if rewards available are not more than starsLeft
			if (rewardModel.commands != null && rewardModel.commands.Count <= starsLeft)
			{
				foreach (CSCommandType commandType in rewardModel.commands)
				{
					tileObj = CreateRewardTileAndTweenIn(CommandTilePrefab);
					// The tile's default model, retyped, makes its view show the rewarded command.
					CSCommandView commandView = tileObj.GetComponent<CSCommandView>();
					CSCommandModel commandModel = (CSCommandModel)commandView.CreateDefaultModel();
					commandModel.commandType = commandType;
					commandView.model = commandModel;
					
					CreateGlowyParticles(tileObj);
					yield return new WaitForSeconds(1f);
					
					TweenRewardOut(tileObj);
					starsLeft = starsLeft - 1;
					yield return new WaitForSeconds(0.2f);
					
				}
			}
			else if (rewardModel.events != null && rewardModel.events.Count <= starsLeft)
			{
				foreach (CSEventType eventType in rewardModel.events)
				{
					tileObj = CreateRewardTileAndTweenIn(EventTilePrefab);
					tileObj.GetComponent<CSEventView>().model = CSEventModel.CreateModelFromType(eventType);
					
					CreateGlowyParticles(tileObj);
					yield return new WaitForSeconds(1f);
					
					TweenRewardOut(tileObj);
					starsLeft = starsLeft - 1;
					yield return new WaitForSeconds(1f);
				}
			}
			else if (rewardModel.conditional || rewardModel.loop)
			{
				// The conditional and loop tiles show their prefab's own block.
				tileObj = CreateRewardTileAndTweenIn(rewardModel.conditional ? ConditionalTilePrefab : LoopTilePrefab);

				CreateGlowyParticles(tileObj);
				yield return new WaitForSeconds(1f);
				
				TweenRewardOut(tileObj);
				starsLeft = starsLeft - 1;
				yield return new WaitForSeconds(1f);
			}
		}
		
		if (numStars > 0)
		{
			float delay = 0;
			const float kDelayTime = 0.25f;

			// For each star, move a gold "coin" to the score card
			for (i = 0; i < numStars; ++i)
			{
				Stars[i].SetActive(true);
				GameObject coin = Coins[i];
				coin.SetActive(true);

				// Coins start 0.25 s apart, so three coins land at 1.0, 1.25 and 1.5 s. The
				// oncomplete handler takes the coin as its parameter.
				Hashtable data = iTween.Hash(
					"position", CoinTarget.transform.position,
					"islocal", false,
					"delay", delay,
					"time", 1f,
					"easetype", iTween.EaseType.easeInQuad,
					"oncompletetarget", gameObject,
					"oncomplete", "OnCoinTweenComplete",
					"oncompleteparams", coin);

				iTween.MoveTo(coin, data);
				delay += kDelayTime; 
			}
		}

		yield return new WaitForSeconds(0.5f);
	}
	
	/// <summary>
	/// Both button handlers throw if the owner never set the delegate.
	/// </summary>
	public void RestartButtonCallback()
	{
		// Call the callback
		RestartCallback(mNumStars);
	}
	
	public void AdvanceButtonCallback()
	{
		// Call the callback
		AdvanceCallback(nextMissionId);
	}
}
