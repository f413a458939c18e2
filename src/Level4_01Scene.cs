using UnityEngine;
using System.Collections;

public class Level4_01Scene : Chapter4Base 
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
			Messenger.AddListener("TileDroppedEvent", OpenParameterTutorial);
		}
	}
	
	private void OpenParameterTutorial()
	{
		Messenger.RemoveListener("TileDroppedEvent", OpenParameterTutorial);
		
		GameObject tapTarget = CSFacade.Global.codeEditor.transform.Find("TutorialTarget2").gameObject;
		CSDragTutorial.TapUI(tapTarget, new Vector3(0f, 0.05f, 0f), "ParameterSelectorOpen");
		
		StartCoroutine(WaitThenOpen());
	}
	
	private IEnumerator WaitThenOpen()
	{
		yield return new WaitForSeconds(0.6f);
		CSEventLinkView tapEventLink = CSFacade.Global.codeEditor.GetEventLink(CSEventType.Tap);
		CSParameterView[] paramViewArray = tapEventLink.transform.GetComponentsInChildren<CSParameterView>();
		
		
		if(paramViewArray[paramViewArray.Length - 1])
		{
			paramViewArray[paramViewArray.Length - 1].OnClick();
			ChangeDirectionTutorial();
		}
		
	}
	
	private void ChangeDirectionTutorial()
	{
		Messenger.AddListener("ParameterSelected", TapFooTutorial);
		
		GameObject tapTarget = CSFacade.Global.codeEditor.transform.Find("TutorialTarget2").gameObject;
		CSDragTutorial.TapUI(tapTarget, new Vector3(-0.07f, -0.03f, 0f), "ParameterSelected");
	}
	
	private void TapFooTutorial()
	{
		Messenger.RemoveListener("ParameterSelected", TapFooTutorial);
		
		CSFooController fooController = GetComponentInChildren<CSFooController>();
		
		CSDragTutorial.TapWorld(fooController.gameObject, Vector3.zero, "HandleTapEvent");
	}
}
