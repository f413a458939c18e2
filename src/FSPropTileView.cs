/*
 * Inventory tile that holds a prop prefab: pressing or dropping it puts the studio editor in draw
 * state with that prefab. Drags only start for roughly rightward motion.
 */
using UnityEngine;


public class FSPropTileView : UIDragDropItem 
{
	public static string EventOnPropTileDropped = "EventOnPropTileDropped";

	public GameObject PropPrefab;

	public void OnButtonPress()
	{
		StudioEditorController studioEditor = CSFacade.Global.editorController as StudioEditorController;
		if (studioEditor != null)
		{
			Debug.Log("draw "+PropPrefab);
			studioEditor.ChangeToDrawState();
			studioEditor.createPrefab = PropPrefab;
		}
	}

	protected override void StartDragging ()
	{
		Vector2 v = UICamera.currentTouch.totalDelta;

		float deg = Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg;

		// A drag starts only when the touch's total movement points within 60 degrees of straight
		// right: a delta of (10, 5) is about 27 degrees and drags, while (0, 10) is 90 degrees and
		// does not.
		if (deg < 60f && deg >= -60f)
		{
			base.StartDragging ();
		}
	}
	
	protected override void OnDragDropRelease (GameObject surface)
	{
		base.OnDragDropRelease(surface);
		
		if (surface != null)
		{
			Messenger.Broadcast<GameObject>(EventOnPropTileDropped, PropPrefab);
		}
		
		
		StudioEditorController studioEditor = CSFacade.Global.editorController as StudioEditorController;
		if (studioEditor != null)
		{
			studioEditor.ChangeToDrawState();
			studioEditor.createPrefab = PropPrefab;
		}
	}
}
