using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Level-cleared card: flings in reward tiles, flies coins to the score card, then fades the win
/// text.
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
	/// Stars already shown on the card; new stars fill the slots after them, so numStars plus this
	/// must not exceed 3.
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
	/// Only one reward list is shown, checked in the order commands, events, conditionals, loops. A
	/// list is skipped when it has more than three entries, and the next list is tried instead.
	/// </summary>
	IEnumerator OpenSequence()
	{
		
		GameObject mWonLeveLText = GameObject.Find("GameStateController").GetComponent<CSGameStateController>().mWonLevelTextInstance;
		mWonLeveLText.GetComponent<TweenScale>().enabled = true;
		
		yield return new WaitForSeconds(0.5f);

		// When the game is finished, no rewards or coins are shown and the win text is hidden.
		if (CSMissionProxy.gameComplete)
		{
			// if the game is complete, don't show anything
			GameObject mainText = mWonLeveLText.transform.Find("LevelComplete").gameObject;
			NGUITools.SetActive(mainText, false);
			yield return new WaitForSeconds(0.5f);
		}
		else
		{
			int i;
			// Caps rewards at three, one per star slot.
			int starsLeft = 3;
			
			if (rewardModel != null)
			{
				// show a reward coming into score card
				GameObject tileObj = null;
				// if rewards available are not more than starsLeft
				if (rewardModel.CommandList != null && rewardModel.CommandList.Count <= starsLeft)
				{
					foreach (CSCommandType commandType in rewardModel.CommandList)
					{
						switch (commandType)
						{
						case CSCommandType.MoveForward:
							tileObj = CreateRewardTileAndTweenIn(CommandTilePrefab);
							CSMoveModel move = tileObj.GetComponent<CSMoveModel>();
							move.canFillUpgrades = false;
							CSMoveView moveView = tileObj.GetComponent<CSMoveView>();
							moveView.Refresh(move);
							CSFacade.inventoryController.UnlockItem(new CSUnlockableItemId(CSUnlockableItemId.TypeId.Command, move.id));
							break;
						case CSCommandType.TurnLeft:
							tileObj = CreateRewardTileAndTweenIn(CommandTilePrefab);
							CSTurnLeftModel left = tileObj.GetComponent<CSTurnLeftModel>();
							left.canFillUpgrades = false;
							CSTurnLeftView leftView = tileObj.GetComponent<CSTurnLeftView>();
							leftView.Refresh(left);
							CSFacade.inventoryController.UnlockItem(new CSUnlockableItemId(CSUnlockableItemId.TypeId.Command, left.id));
							break;
						case CSCommandType.TurnRight:
							tileObj = CreateRewardTileAndTweenIn(CommandTilePrefab);
							CSTurnRightModel right = tileObj.GetComponent<CSTurnRightModel>();
							right.canFillUpgrades = false;
							CSTurnRightView rightView = tileObj.GetComponent<CSTurnRightView>();
							rightView.Refresh(right);
							CSFacade.inventoryController.UnlockItem(new CSUnlockableItemId(CSUnlockableItemId.TypeId.Command, right.id));
							break;
						case CSCommandType.CollectCoin:
							tileObj = CreateRewardTileAndTweenIn(CommandTilePrefab);
							CSCollectCoinModel coin = tileObj.GetComponent<CSCollectCoinModel>();
							coin.canFillUpgrades = false;
							CSCollectCoinView coinView = tileObj.GetComponent<CSCollectCoinView>();
							coinView.Refresh(coin);
							CSFacade.inventoryController.UnlockCommand(CSCommandType.CollectCoin);
							break;
						case CSCommandType.JumpForward:
							tileObj = CreateRewardTileAndTweenIn(CommandTilePrefab);
							CSJumpForwardModel jump = tileObj.GetComponent<CSJumpForwardModel>();
							jump.canFillUpgrades = false;
							CSJumpForwardView jumpView = tileObj.GetComponent<CSJumpForwardView>();
							jumpView.Refresh(jump);
							CSFacade.inventoryController.UnlockItem(new CSUnlockableItemId(CSUnlockableItemId.TypeId.Command, jump.id));
							break;

						// An unhandled type leaves tileObj as the previous tile, or null for the
						// first entry, and the particle and throw-out calls below then use that
						// value.
						default:
							break;
						}
						
						CreateGlowyParticles(tileObj);
						yield return new WaitForSeconds(1f);
						
						TweenRewardOut(tileObj);
						starsLeft = starsLeft - 1;
						yield return new WaitForSeconds(0.2f);
						
					}
				}
				else if (rewardModel.EventList != null && rewardModel.EventList.Count <= starsLeft)
				{
					foreach (CSEventType eventType in rewardModel.EventList)
					{
						switch (eventType)
						{
						case CSEventType.OnClick:
							tileObj = CreateRewardTileAndTweenIn(EventTilePrefab);
							CSOnClickModel click = tileObj.GetComponent<CSOnClickModel>();
							CSFacade.inventoryController.UnlockItem(new CSUnlockableItemId(CSUnlockableItemId.TypeId.Event, click.id));
							break;
						case CSEventType.WhenCollect:
							tileObj = CreateRewardTileAndTweenIn(EventTilePrefab);
							CSWhenCollectModel when = tileObj.GetComponent<CSWhenCollectModel>();
							CSFacade.inventoryController.UnlockItem(new CSUnlockableItemId(CSUnlockableItemId.TypeId.Event, when.id));
							break;
						case CSEventType.WhenHitWall:
							tileObj = CreateRewardTileAndTweenIn(EventTilePrefab);
							CSWhenHitWallModel hit = tileObj.GetComponent<CSWhenHitWallModel>();
							CSFacade.inventoryController.UnlockItem(new CSUnlockableItemId(CSUnlockableItemId.TypeId.Event, hit.id));
							break;

						default:
							break;
						}
						
						CreateGlowyParticles(tileObj);
						yield return new WaitForSeconds(1f);
						
						TweenRewardOut(tileObj);
						starsLeft = starsLeft - 1;
						yield return new WaitForSeconds(1f);
					}
				}
				else if (rewardModel.ConditionalList != null && rewardModel.ConditionalList.Count <= starsLeft)
				{
					foreach (int count in rewardModel.ConditionalList)
					{
						tileObj = CreateRewardTileAndTweenIn(ConditionalTilePrefab);
						
						CSRepeatNModel repeatN = tileObj.GetComponent<CSRepeatNModel>();
						// from ConfigureModel
						repeatN.count = repeatN.maxCount;
						// The maxCount set above is read when the item is restocked here.
						CSFacade.inventoryController.StockCount(new CSUnlockableItemId(CSUnlockableItemId.TypeId.Conditional, repeatN.id));
						CSParameterView parameterView = tileObj.GetComponentInChildren<CSParameterView>();
						// The reward count from the model replaces the number shown on the tile.
						parameterView.text = count;
						parameterView.Refresh();

						CreateGlowyParticles(tileObj);
						yield return new WaitForSeconds(1f);
						
						TweenRewardOut(tileObj);
						starsLeft = starsLeft - 1;
						yield return new WaitForSeconds(1f);
					}
				}
				else if (rewardModel.LoopList != null && rewardModel.LoopList.Count <= starsLeft)
				{
					foreach (int count in rewardModel.LoopList)
					{
						tileObj = CreateRewardTileAndTweenIn(LoopTilePrefab);
						
						CSRepeatModel repeat= tileObj.GetComponent<CSRepeatModel>();
						// from ConfigureModel
						repeat.count = repeat.maxCount;
						CSFacade.inventoryController.StockCount(new CSUnlockableItemId(CSUnlockableItemId.TypeId.Loop, repeat.id));
						CSParameterView parameterView = tileObj.GetComponentInChildren<CSParameterView>();
						parameterView.text = count;
						parameterView.Refresh();
						
						CreateGlowyParticles(tileObj);
						yield return new WaitForSeconds(1f);
						
						TweenRewardOut(tileObj);
						starsLeft = starsLeft - 1;
						yield return new WaitForSeconds(1f);
					}
				}
			}
			
			if (numStars > 0)
			{
				float delay = 0;
				const float kDelayTime = 0.25f;

				// For each star, move a gold "coin" to the score card
				int starOffset = 3 - oldStarsEarned;
				for (i = 0; i < numStars; ++i)
				{
					Stars[i+starOffset].SetActive(true);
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
		
		// Fade the text element owned by the GameStateControllerInstance
		mWonLeveLText.GetComponent<CSWonLevelText>().FadeText();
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
