using UnityEngine; 

public class Level2_2Scene : Chapter2Base 
{
	protected override void Start()
	{
		hasTutorial = true;
		
		// Bottom 2 rows start at the default loop count 
		CSLoopModel.DefaultLoopIndex = 2;
		
		bool hasProgram = HasStoredProgram();
		
		base.Start();
		
		if (!hasProgram)
		{
			DragLoopTutorial();
		}
	}
	
	private void OnDestroy()
	{
		// Reset to the normal index for other levels
		CSLoopModel.DefaultLoopIndex = 5;
	}
	
	private void DragLoopTutorial()
	{
		Messenger.AddListener("LoopDroppedEvent", DragCrateTutorial);
		
		GameObject startTarget = CSFacade.Global.codeLibrary.transform.Find("LoopBlockTile").gameObject;
		GameObject endTarget = CSFacade.Global.codeEditor.transform.Find("TutorialTarget").gameObject;
		
		Vector3 startOffset = new Vector3(0.1f, -0.1f, 0f);
		
		CSDragTutorial.Drag(startTarget, startOffset, endTarget, Vector3.zero, "LoopDroppedEvent");
	}
	
	private void DragCrateTutorial()
	{
		Messenger.RemoveListener("LoopDroppedEvent", DragCrateTutorial);
		Messenger.AddListener("TileDroppedEvent", TapFooTutorial);
		
		#if UNITY_WEBPLAYER
		GameObject startTarget = CSFacade.Global.codeLibrary.transform.Find("FooSpecificGrid/Tile_BuildCrate").gameObject;
		#else
		GameObject startTarget = CSFacade.Global.codeLibrary.transform.Find("FooSpecificGrid/Tile_BuildCrate(Clone)").gameObject;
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
