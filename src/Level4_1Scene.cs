using UnityEngine;

public class Level4_1Scene : Chapter4Base 
{
	protected override void Start()
	{
		hasTutorial = true;
		
		bool hasProgram = HasStoredProgram();
		
		base.Start();
		
		if (!hasProgram)
		{
			DragLoopTutorial();
		}
	}
	
	private void DragLoopTutorial()
	{
		Messenger.AddListener("LoopDroppedEvent", DragMoveTutorial);
		
		GameObject startTarget = CSFacade.Global.codeLibrary.transform.Find("LoopBlockTile").gameObject;
		GameObject endTarget = CSFacade.Global.codeEditor.transform.Find("TutorialTarget").gameObject;
		
		Vector3 startOffset = new Vector3(0.1f, -0.1f, 0f);
		
		CSDragTutorial.Drag(startTarget, startOffset, endTarget, Vector3.zero, "LoopDroppedEvent");
	}
	
	private void DragMoveTutorial()
	{
		Messenger.RemoveListener("LoopDroppedEvent", DragMoveTutorial);
		Messenger.AddListener("TileDroppedEvent", TapFooTutorial);
		
		#if UNITY_WEBPLAYER
		GameObject startTarget = CSFacade.Global.codeLibrary.transform.Find("FooSpecificGrid/Tile_Move").gameObject;
		#else
		GameObject startTarget = CSFacade.Global.codeLibrary.transform.Find("FooSpecificGrid/Tile_Move(Clone)").gameObject;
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
