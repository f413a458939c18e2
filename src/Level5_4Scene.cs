/*
 * When no program is stored, guides the player through the Shout event once the camera sequence
 * ends and the Tap panel has scrolled. The player drops two Cook tiles, has the last one's
 * parameter opened and set, then drops a KitchenThrow tile. Each step unhooks its own Messenger
 * listener before the next one is hooked, so every step fires once and in order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Level5_4Scene : Chapter5Base
{	
	protected override void Start()
	{
		this.hasTutorial = true;
		
		this.mShouldDoTutorial = !HasStoredProgram();
		
		base.Start();
	}
	
	protected override void CameraSequenceCallback()
	{
		base.CameraSequenceCallback();
		
		if (mShouldDoTutorial)
		{
			// HearEventTutorial is inherited from Chapter5Base; the chain waits here for the Tap
			// panel scroll.
			Messenger.AddListener("PanelScrolledEvent" + CSEventType.Tap.ToString(), HearEventTutorial);
		}
		
	}
	
	
	
	protected override void DragCookTutorial()
	{
		string scrollEvent =  "PanelScrolledEvent" + CSEventType.ShoutEvent.ToString();
		// Unhooks from the Shout panel-scroll message so a later scroll cannot restart the chain.
		Messenger.RemoveListener(scrollEvent, DragCookTutorial);
		
		DragTileTutorial("Scroll View/Grid/Tile_Cook", DragTomatoCookingPot, null, Vector3.zero);
	}
	
	private void DragTomatoCookingPot()
	{
		// The second Cook tile lands one TutorialTileOffset to the right of the first, which sits
		// at offset zero.
		DragTileTutorial("Scroll View/Grid/Tile_Cook", ChangeToTomatoTutorial, 
			DragTomatoCookingPot, new Vector3(TutorialTileOffset, 0f, 0f));
	}
	
	private void ChangeToTomatoTutorial()
	{
		Messenger.RemoveListener("TileDroppedEvent", ChangeToTomatoTutorial);
		
		GameObject tapTarget = CSFacade.Global.codeEditor.transform.Find("TutorialTarget").gameObject;
		CSDragTutorial.TapUI(tapTarget, new Vector3(0.15f, 0f, 0f), "ParameterSelectorOpen");
		
		StartCoroutine(WaitThenOpen());
	}
	
	private IEnumerator WaitThenOpen()
	{
		// The tap hint plays during this 0.6 s pause, then the selector is opened from code. With
		// no Cook view or no parameter view found, the chain stops here.
		yield return new WaitForSeconds(0.6f);
		CSEventLinkView shoutEventLink = CSFacade.Global.codeEditor.GetEventLink(CSEventType.ShoutEvent);
		CSCookView[] cookingPots = shoutEventLink.transform.GetComponentsInChildren<CSCookView>();
		
		if (cookingPots.Length > 0)
		{
			// Takes the last Cook view in hierarchy order within the Shout event.
			CSCookView lastCookingPot = cookingPots[cookingPots.Length - 1];
			CSParameterView paramView = lastCookingPot.transform.GetComponentInChildren<CSParameterView>();
			
			if(paramView)
			{
				paramView.OnClick();
				SelectTomato();
			}
			
		}
	}
	
	private void SelectTomato()
	{
		Messenger.AddListener("ParameterSelected", DragThrowTutorial);
		
		GameObject tapTarget = CSFacade.Global.codeEditor.transform.Find("TutorialTarget").gameObject;
		CSDragTutorial.TapUI(tapTarget, new Vector3(0.2f, -0.05f, 0f), "ParameterSelected");
	}
	
	protected override void DragThrowTutorial()
	{
		Messenger.RemoveListener("ParameterSelected", DragThrowTutorial);
		// The throw tile goes at 2 × TutorialTileOffset, after the Cook tiles at 0 and 1 ×.
		DragTileTutorial("Scroll View/Grid/Tile_KitchenThrow", TapFooTutorial, 
			DragThrowTutorial, new Vector3(2f * TutorialTileOffset, 0f, 0f));
	}
}
