/*
 * When no program is stored, walks the player through building a conditional in the Shout event
 * once the camera sequence ends and the Tap panel has scrolled. First a Cook model is inserted
 * into Shout, and the panel is scrolled to it. The player then drops a conditional, its parameter
 * is opened from code, and a value is picked. Next a Cook tile is dropped, its parameter is opened
 * and set, and a KitchenThrow tile is dropped. Every step removes its own Messenger listener
 * before it hooks the next, so steps never fire twice.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Level5_5Scene : Chapter5Base
{
	
	protected override void Start()
	{
		this.hasTutorial = true;
		
		// Captured before base.Start; CameraSequenceCallback reads this saved value later.
		this.mShouldDoTutorial = !HasStoredProgram();
		
		base.Start();
	}
	
	
	protected override void CameraSequenceCallback()
	{
		base.CameraSequenceCallback();
		
		if (mShouldDoTutorial)
		{
			Messenger.AddListener("PanelScrolledEvent" + CSEventType.Tap.ToString(), HearEventTutorial);
		}
	}
	
	
	protected override void HearEventTutorial()
	{
		// Unhooks first so that further Tap-panel scrolls do not insert another Cook model.
		Messenger.RemoveListener("PanelScrolledEvent" + CSEventType.Tap.ToString(), HearEventTutorial);
		
		// make sure Shout has Cook in it as well
		CSCookModel cookModel = new CSCookModel();
		// Shout gets a Cook model from code so that the conditional added later follows it.
		CSFacade.Global.codeEditor.AddCodeToEvent(CSEventType.ShoutEvent, cookModel);
		
		string scrollEvent ="PanelScrolledEvent" + CSEventType.ShoutEvent.ToString();
		
		Messenger.AddListener(scrollEvent, DragConditionalTutorial);
		
		GameObject scrollTarget = CSFacade.Global.codeEditor.transform.Find("TutorialTarget").gameObject;
		GameObject scrollDismiss = CSFacade.Global.codeEditor.transform.Find("TutorialTarget").gameObject;
		
		// The hint drags from 0.7 to 0.7 + 0.2 on y at the same target, showing an upward scroll
		// of the editor's scroll view.
		Vector3 startOffset = new Vector3(0.7f, 0f, 0f);
		Vector3 endOffset = new Vector3(0.7f, 0.2f, 0f);
		
		UIScrollView scroll = CSFacade.Global.codeEditor.transform.Find("Scroll View").GetComponent<UIScrollView>();
		
		// The hint is tied to the Shout scroll message, the same one DragConditionalTutorial
		// listens for.
		CSDragTutorial.DragScroll(scrollTarget, startOffset, scrollDismiss, endOffset, scroll, scrollEvent);
	}
	
	
	private void DragConditionalTutorial()
	{
		Messenger.RemoveListener("PanelScrolledEvent" + CSEventType.ShoutEvent.ToString(), DragConditionalTutorial);
		// The next step begins only when a conditional block, not an ordinary tile, is dropped.
		Messenger.AddListener("ConditionalDroppedEvent", ChooseFoodConditionalTutorial);
		
		GameObject startTarget = CSFacade.Global.codeLibrary.transform.Find("ConditionalBlockTile").gameObject;
		GameObject endTarget = CSFacade.Global.codeEditor.transform.Find("TutorialTarget").gameObject;
		
		Vector3 startOffset = new Vector3(0.1f, -0.1f, 0f);
		// One TutorialTileOffset right of the slot origin, so the conditional lands after the
		// inserted Cook model.
		Vector3 slotsOffset = new Vector3(TutorialTileOffset, 0.0f, 0f);
		
		CSDragTutorial.Drag(startTarget, startOffset, endTarget, slotsOffset, "ConditionalDroppedEvent");
	}
	
	private void ChooseFoodConditionalTutorial()
	{
		Messenger.RemoveListener("ConditionalDroppedEvent", ChooseFoodConditionalTutorial);
		
		GameObject tapTarget = CSFacade.Global.codeEditor.transform.Find("TutorialTarget").gameObject;
		CSDragTutorial.TapUI(tapTarget, new Vector3(0.125f, -0.1f, 0f), "ParameterSelectorOpen");
		
		// The tap hint shows during the coroutine's wait; the selector itself is opened from code.
		StartCoroutine(WaitThenOpenConditional());
	}
	
	private IEnumerator WaitThenOpenConditional()
	{
		// Waits 0.6 s for the hint, then uses the first conditional view in the Shout event; with
		// none, the chain stops.
		yield return new WaitForSeconds(0.6f);
		CSEventLinkView shoutEventLink = CSFacade.Global.codeEditor.GetEventLink(CSEventType.ShoutEvent);
		CSConditionalView[] conditionalViews = shoutEventLink.transform.GetComponentsInChildren<CSConditionalView>();
		
		if (conditionalViews.Length > 0)
		{
			CSConditionalView conditionalView = conditionalViews[0];
			
			// GetComponentsInChildren also returns parameter views nested deeper, such as ones on
			// tiles inside the conditional.
			CSParameterView[] paramViews = conditionalView.transform.GetComponentsInChildren<CSParameterView>();
			
			foreach (CSParameterView paramView in paramViews)
			{
				// Only a direct child of the conditional counts as its own parameter. The break
				// then makes sure only one selector is opened and only one ParameterSelected
				// listener is added.
				if (paramView.transform.parent == conditionalView.gameObject.transform)
				{
					paramView.OnClick();
					SelectFood();
					break;
				}
			}
			
		}
	}
	
	private void SelectFood()
	{
		// This listener must be gone before SelectTomato hooks ParameterSelected again.
		// DragCookTutorial removes it first, so picking the later value cannot re-enter this step.
		Messenger.AddListener("ParameterSelected", DragCookTutorial);
		
		GameObject tapTarget = CSFacade.Global.codeEditor.transform.Find("TutorialTarget").gameObject;
		CSDragTutorial.TapUI(tapTarget, new Vector3(0.2f, -0.1f, 0f), "ParameterSelected");
	}
	
	protected override void DragCookTutorial()
	{
		Messenger.RemoveListener("ParameterSelected", DragCookTutorial);
		// 1.75 × TutorialTileOffset places the Cook tile between the conditional's slot at 1 × and
		// the throw slot at 4 ×.
		DragTileTutorial("Scroll View/Grid/Tile_Cook", ChangeToTomatoTutorial, 
			null, new Vector3(1.75f * TutorialTileOffset, 0f, 0f));
	}
	
	private void ChangeToTomatoTutorial()
	{
		Messenger.RemoveListener("TileDroppedEvent", ChangeToTomatoTutorial);
		
		GameObject tapTarget = CSFacade.Global.codeEditor.transform.Find("TutorialTarget").gameObject;
		CSDragTutorial.TapUI(tapTarget, new Vector3(0.325f, 0f, 0f), "ParameterSelectorOpen");
		
		StartCoroutine(WaitThenOpen());
	}
	
	private IEnumerator WaitThenOpen()
	{
		// Same pattern as the conditional: after 0.6 s, the last Cook view in hierarchy order has
		// its first parameter view clicked. If either view is missing, the chain ends.
		yield return new WaitForSeconds(0.6f);
		CSEventLinkView shoutEventLink = CSFacade.Global.codeEditor.GetEventLink(CSEventType.ShoutEvent);
		CSCookView[] cookingPots = shoutEventLink.transform.GetComponentsInChildren<CSCookView>();
		
		if (cookingPots.Length > 0)
		{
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
		CSDragTutorial.TapUI(tapTarget, new Vector3(0.35f, -0.1f, 0f), "ParameterSelected");
	}
	
	protected override void DragThrowTutorial()
	{
		Messenger.RemoveListener("ParameterSelected", DragThrowTutorial);
		// The throw tile goes at 4 × TutorialTileOffset. TapFooTutorial is inherited, and null is
		// passed where Level5_4 passes a repeat step.
		DragTileTutorial("Scroll View/Grid/Tile_KitchenThrow", TapFooTutorial, 
			null, new Vector3(4f * TutorialTileOffset, 0f, 0f));
	}
}
