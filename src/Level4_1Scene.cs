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
		
		GameObject p1 = CSFacade.Global.codeLibrary.transform.Find("LoopBlockTile").gameObject;
		GameObject p2 = CSFacade.Global.codeEditor.transform.Find("TutorialTarget").gameObject;
		
		Vector3 p2Offset = new Vector3(0.1f, -0.1f, 0f);
		
		CSDragTutorial.Drag(p1, p2Offset, p2, Vector3.zero, "LoopDroppedEvent");
	}
	
	private void DragMoveTutorial()
	{
		Messenger.RemoveListener("LoopDroppedEvent", DragMoveTutorial);
		Messenger.AddListener("TileDroppedEvent", TapFooTutorial);
		
		#if UNITY_WEBPLAYER
		GameObject p1 = CSFacade.Global.codeLibrary.transform.Find("FooSpecificGrid/Tile_Move").gameObject;
		#else
		GameObject p1 = CSFacade.Global.codeLibrary.transform.Find("FooSpecificGrid/Tile_Move(Clone)").gameObject;
		#endif
		GameObject p2 = CSFacade.Global.codeEditor.transform.Find("TutorialTarget").gameObject;

		Vector3 p2Offset = new Vector3(0.05f, -0.05f, 0f);
		
		CSDragTutorial.Drag(p1, p2Offset, p2, Vector3.zero, "TileDroppedEvent");
	}
	
	private void TapFooTutorial()
	{
		Messenger.RemoveListener("TileDroppedEvent", TapFooTutorial);
		
		CSFooController p1 = GetComponentInChildren<CSFooController>();
		
		CSDragTutorial.TapWorld(p1.gameObject, Vector3.zero, "HandleTapEvent");
	}
}
