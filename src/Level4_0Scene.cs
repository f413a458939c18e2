using UnityEngine;

public class Level4_0Scene : Chapter4Base 
{
	private int tilesDropped = 0;
	private int tilesNeeded = 3;
	
	protected override void Start()
	{
		hasTutorial = true;
		
		bool hasProgram = HasStoredProgram();
		
		base.Start();
		
		if (!hasProgram)
		{
			Messenger.AddListener("TileDroppedEvent", DroppedTile);
			DragMoveTutorial();
		}
	}
	
	private void DragMoveTutorial()
	{
		#if UNITY_WEBPLAYER
		GameObject startTarget = CSFacade.Global.codeLibrary.transform.Find("FooSpecificGrid/Tile_Move").gameObject;
		#else
		GameObject startTarget = CSFacade.Global.codeLibrary.transform.Find("FooSpecificGrid/Tile_Move(Clone)").gameObject;
		#endif
		GameObject endTarget = CSFacade.Global.codeEditor.transform.Find("TutorialTarget").gameObject;

		Vector3 startOffset = new Vector3(0.05f, -0.05f, 0f);
		Vector3 slotsOffset = new Vector3(0.2f, 0.0f, 0f);
		
		CSDragTutorial.Drag(startTarget, startOffset, endTarget, tilesDropped * slotsOffset, "TileDroppedEvent");
	}
	
	private void DroppedTile()
	{
		tilesDropped += 1;
		
		if (tilesDropped < tilesNeeded)
		{
			DragMoveTutorial();
		}
		
		
		if (tilesDropped == tilesNeeded - 1)
		{
			Messenger.RemoveListener("TileDroppedEvent", DroppedTile);
			Messenger.AddListener("TileDroppedEvent", TapFooTutorial);
		}
	}
	
	private void TapFooTutorial()
	{
		Messenger.RemoveListener("TileDroppedEvent", TapFooTutorial);
		
		CSFooController fooController = GetComponentInChildren<CSFooController>();
		
		CSDragTutorial.TapWorld(fooController.gameObject, Vector3.zero, "HandleTapEvent");
	}
}
