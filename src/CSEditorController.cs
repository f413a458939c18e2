/*
 * Drives play, pause, reset, reload and exit of the shared processor, and controls which
 * scriptable is selected for editing, switching the code editor, code library and fooPanel through
 * CSFacade.Global. The selection lives in the Selected field of the global editor controller, so
 * EditScriptable, RefocusOnSelected and DeselectScriptable all read and write that one instance.
 * Reset always deselects before it resets the processor. Pause reopens the code library, while
 * Play leaves it as it is.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CSEditorController : MonoBehaviour
{
	protected CSGameStateController mGameStateController;

	/// <summary>
	/// Starts true, so the editor counts as paused until Play runs.
	/// </summary>
	protected bool mPaused = true;
	
	public bool isSandbox;
	public bool isStudio;
	public bool isMission;
	public CSScriptableView Selected;

	public bool paused
	{
		get { return mPaused; }
	}

	public virtual void Awake()
	{
		// Looked up once by tag; ExitLevel needs it to return to level selection.
		mGameStateController = GameObject.FindGameObjectWithTag("GameStateController").GetComponent<CSGameStateController>();
	}

	public virtual void ResetAndPlay()
	{
		CSFacade.Global.PlayOneShot(CSFacade.Global.fxSpawner.ClickPopClip);
		Reset();
		Play();
	}

	public virtual void PauseAndReset()
	{
		CSFacade.Global.PlayOneShot(CSFacade.Global.fxSpawner.ClickPopClip);
		// Pauses first, so the reset happens on a stopped processor.
		Pause();
		Reset();
	}

	public virtual void Reset()
	{
		DeselectScriptable();
		CSFacade.Global.processor.Reset();
	}

	public virtual void Pause()
	{
		mPaused = true;
		CSFacade.Global.processor.Pause();
		
		CSFacade.Global.codeLibrary.gameObject.SetActive(true);
		CSFacade.Global.fooPanel.Close();
	}

	public virtual void Play()
	{
		mPaused = false;
		CSFacade.Global.processor.Play();
		CSFacade.Global.fooPanel.Close();
	}

	public virtual void Reload()
	{
		System.GC.Collect();
		CSFacade.Global.PlayOneShot(CSFacade.Global.fxSpawner.ClickPopClip);
		// Stops every running iTween tween so that none keeps acting on objects while the scene
		// reloads.
		iTween.Stop();
		CSFacade.Global.processor.scene.Reload();
	}

	public virtual void ExitLevel()
	{
		CSFacade.Global.PlayOneShot(CSFacade.Global.fxSpawner.ClickPopClip);
		CSFacade.Global.processor.scene.Exit();
		mGameStateController.LoadLevelSelection();
	}

	public virtual void EditScriptable(CSScriptableView scriptableView)
	{
		// Selecting the current scriptable again does nothing, so no sound plays and the panels
		// are not re-targeted.
		if (CSFacade.Global.editorController.Selected == scriptableView)
		{
			return;
		}

		if (!scriptableView.controller.editable)
		{
			Debug.LogWarning("Tried to edit non-editable scriptable: " + scriptableView);
			return;
		}

		// Don't edit if camera is taking picture.
		if (Camera.main.gameObject.GetComponent<CameraFSM>().state == CameraState.TakingPicture) {
			return;
		}

		CSFacade.Global.PlayOneShot(CSFacade.Global.fxSpawner.PopupOpen);
		
		CSFacade.Global.editorController.Selected = scriptableView;
		CSFacade.Global.codeEditor.SetTarget(scriptableView, true);
		CSFacade.Global.codeLibrary.SetTarget(scriptableView, true);
		CSFacade.Global.fooPanel.CloseAndHide();
	}

	public void RefocusOnSelected ()
	{
		// Re-targets both panels at the current selection, without the checks or the sound that
		// EditScriptable uses.
		CSFacade.Global.codeEditor.SetTarget(CSFacade.Global.editorController.Selected, true);
		CSFacade.Global.codeLibrary.SetTarget(CSFacade.Global.editorController.Selected, true);
		CSFacade.Global.fooPanel.CloseAndHide();
	}

	public void HideUI () {
		// Clears the panels but leaves Selected set.
		CSFacade.Global.codeEditor.ClearTarget();
		CSFacade.Global.codeLibrary.ClearTarget();
	}

	public virtual void DeselectScriptable()
	{
		// Does nothing when nothing is selected, so a second call plays no close sound.
		if (CSFacade.Global.editorController.Selected == null) return;

		CSFacade.Global.PlayOneShot(CSFacade.Global.fxSpawner.PopupClose);
		// Cancels any drag in progress before the selection is dropped.
		CSFacade.Global.editorController.Selected.CancelDrag();
		
		CSFacade.Global.editorController.Selected = null;
		CSFacade.Global.codeEditor.ClearTarget();
		CSFacade.Global.codeLibrary.ClearTarget();
		CSFacade.Global.fooPanel.Close();
	}
}
