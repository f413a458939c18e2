using UnityEngine;

public class Level4_2Scene : Chapter4Base
{
	protected override void Start()
	{
		hasTutorial = true;
		
		bool hasProgram = HasStoredProgram();
		
		base.Start();
		
		// loop 5 times move
		CSLoopModel ourModel = new CSLoopModel(5);
		ourModel.AddChild(new CSMoveModel(CSMoveDirection.Forward, 0.5f));
		
		CSEventLinkModel tapEventLink = CSFacade.Global.processor.codeRepo.AddEventLink(CSScriptableType.Astronaut, CSEventType.Tap, true);
		tapEventLink.sequenceModel.Clear();
		tapEventLink.sequenceModel.AddChild(ourModel);
		tapEventLink.isReadOnly = true;
		
		if (!hasProgram)
		{
			Messenger.AddListener("PanelScrolledEvent" + CSEventType.Tap.ToString(), BumpEventTutorial);
		}
	}
	
	private void BumpEventTutorial()
	{
		Messenger.RemoveListener("PanelScrolledEvent" + CSEventType.Tap.ToString(), BumpEventTutorial);
		
		string scrollEvent =  "PanelScrolledEvent" + CSEventType.BumpObject.ToString();
		
		Messenger.AddListener(scrollEvent, DragMoveTutorial);
		
		GameObject scrollTarget = CSFacade.Global.codeEditor.transform.Find("TutorialTarget").gameObject;
		GameObject scrollDismiss = CSFacade.Global.codeEditor.transform.Find("TutorialTarget").gameObject;
		
		Vector3 startOffset = new Vector3(0.7f, 0f, 0f);
		Vector3 endOffset = new Vector3(0.7f, 0.2f, 0f);
		
		UIScrollView scroll = CSFacade.Global.codeEditor.transform.Find("Scroll View").GetComponent<UIScrollView>();
		
		CSDragTutorial.DragScroll(scrollTarget, startOffset, scrollDismiss, endOffset, scroll, scrollEvent);
	}
	
	private void DragMoveTutorial()
	{
		Messenger.RemoveListener("PanelScrolledEvent" + CSEventType.BumpObject.ToString(), DragMoveTutorial);
		Messenger.AddListener("TileDroppedEvent", TapFooTutorial);
		
		
		#if UNITY_WEBPLAYER
		GameObject startTarget = CSFacade.Global.codeLibrary.transform.Find("FooSpecificGrid/Tile_Bomb").gameObject;
		#else
		GameObject startTarget = CSFacade.Global.codeLibrary.transform.Find("FooSpecificGrid/Tile_Bomb(Clone)").gameObject;
		#endif
		GameObject endTarget = CSFacade.Global.codeEditor.transform.Find("TutorialTarget").gameObject;

		Vector3 startOffset = new Vector3(0.05f, -0.05f, 0f);
		
		CSDragTutorial.Drag(startTarget, startOffset, endTarget, Vector3.zero, "TileDroppedEvent");
	}
	
	private void TapFooTutorial()
	{
		Messenger.RemoveListener("TileDroppedEvent", TapFooTutorial);
		
		CSFooController fooController = GetComponentInChildren<CSFooController>();
		
		CSDragTutorial.TapWorld(fooController.gameObject, Vector3.zero, "HandleTapEvent");
	}
}
