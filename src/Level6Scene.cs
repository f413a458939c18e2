/*
 * Plays an intro while the camera is held in its cutscene state and waits for a PlayMaker FSM to
 * finish. It then removes the intro props and the glitch object, frees the camera and opens the
 * police character's program in the editor. If no program was stored when the scene started, a
 * short tutorial follows: drag a Walk tile, open its parameter, then tap a direction.
 */
using UnityEngine;
using System.Collections;

public class Level6Scene : Chapter1Base
{
	/// <summary>
	/// Its view is opened in the code editor once the intro ends.
	/// </summary>
	public CSFooController policeFoo;
	public CSFooController glitch;
	public GameObject[] props;
	public GameObject star;
	public PlayMakerFSM fsm;

	/// <summary>
	/// Read before base.Start; the tutorial decision after the intro uses this saved value, not a
	/// fresh check.
	/// </summary>
	private bool mHasStoredProgram;

	protected override void Start()
	{
		this.hasTutorial = true;
		
		mHasStoredProgram = HasStoredProgram();
		
		base.Start();

		StartCoroutine(IntroCoroutine());
	}

	private IEnumerator IntroCoroutine()
	{
		Camera.main.gameObject.GetComponent<CameraFSM>().state = CameraState.Cutscene;

		// Polls once per frame until the intro FSM stops, keeping the camera in its cutscene state
		// until then.
		while (fsm.Active)
		{
			yield return null;
		}

		foreach (GameObject prop in props)
		{
			Destroy(prop);
		}
		
		Destroy(glitch.gameObject);

		Camera.main.gameObject.GetComponent<CameraFSM>().state = CameraState.Free;
		// The editor opens only after the intro objects are destroyed and the camera is freed.
		CSFacade.Global.editorController.EditScriptable(policeFoo.view);

		if (!mHasStoredProgram)
		{
			DragTileTutorial();
		}
	}

	private void DragTileTutorial()
	{
		Messenger.AddListener("TileDroppedEvent", OpenParameterTutorial);
		
		GameObject startTarget = CSFacade.Global.codeLibrary.transform.Find("Scroll View/Grid/Tile_Walk").gameObject;
		GameObject endTarget = CSFacade.Global.codeEditor.transform.Find("TutorialTarget").gameObject;
		
		Vector3 startOffset = new Vector3(0.05f, -0.05f, 0f);
		
		CSDragTutorial.Drag(startTarget, startOffset, endTarget, Vector3.zero, "TileDroppedEvent");
	}
	
	private void OpenParameterTutorial()
	{
		Messenger.RemoveListener("TileDroppedEvent", OpenParameterTutorial);
		
		GameObject tapTarget = CSFacade.Global.codeEditor.transform.Find("TutorialTarget").gameObject;
		CSDragTutorial.TapUI(tapTarget, new Vector3(0f, -0.1f, 0f), "ParameterSelectorOpen");
		
		StartCoroutine(WaitThenOpen());
	}
	
	private IEnumerator WaitThenOpen()
	{
		yield return new WaitForSeconds(0.6f);
		CSEventLinkView tapEventLink = CSFacade.Global.codeEditor.GetEventLink(CSEventType.Tap);
		// Takes the first parameter view under the Tap event. If none is found, the tutorial stops
		// after the tap hint.
		CSParameterView paramView = tapEventLink.transform.GetComponentInChildren<CSParameterView>();
		
		
		if(paramView)
		{
			paramView.OnClick();
			ChangeDirectionTutorial();
		}
		
	}
	
	/// <summary>
	/// This is the chain's last step: no listener is added, so nothing follows the parameter
	/// selection in this scene.
	/// </summary>
	private void ChangeDirectionTutorial()
	{
		GameObject tapTarget = CSFacade.Global.codeEditor.transform.Find("TutorialTarget").gameObject;
		CSDragTutorial.TapUI(tapTarget, new Vector3(-0.12f, -0.15f, 0f), "ParameterSelected");
	}
}
