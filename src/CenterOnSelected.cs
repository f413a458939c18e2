/*
 * Drives the camera while editing. Each frame, unless the camera is Free, it either springs the
 * camera toward the selected scriptable view or selects the nearest eligible scriptable, then
 * eases the camera's pitch. Selection goes through the shared editor controller, and a
 * mission-complete message disables the component for good.
 */
using UnityEngine;

public class CenterOnSelected : MonoBehaviour
{
    public bool SelectOnRollover = true;
    
    void Awake()
    {            
    }
    
    void Start()
    {        
        Messenger.AddListener(CSFacade.MissionCompleteNotification, MissionCompleteCallback);        
    }
            
    /// <summary>
    /// Disabling stops Update, so no more selecting or centering happens after the mission ends.
    /// </summary>
    void MissionCompleteCallback()
	{
        this.enabled = false;        
    }

    /// <summary>
    /// Picks the editable, started scriptable nearest this object, strictly within the threshold.
    /// With threshold 1.4, views at 1.0 and 1.2 give the one at 1.0, and nothing under 1.4 gives
    /// null.
    /// </summary>
    private CSScriptableController GetClosestScriptable(float threshold)
    {
        CSScriptableController closestScriptable = null;

		float bestDist = Mathf.Infinity;
		
		if (CSFacade.Global.processor.scene != null)
        {  
			foreach (CSScriptableController scriptable in CSFacade.Global.processor.scene.GetScriptables(false))
            {
				if (!scriptable.editable)
				{
					continue;
				}
				
				if (!scriptable.IsStarted)
				{
					continue;
				}
												
				float dist = Vector3.Distance(scriptable.view.transform.position, transform.position);
				
				if (dist < threshold && dist < bestDist)
				{
					closestScriptable = scriptable;
					bestDist = dist;
				}
			}		
		}

        return closestScriptable;
    }

    /// <summary>
    /// Selects the closest scriptable, or clears the current selection when none is in range.
    /// </summary>
    private void DisplayClosestScriptable()
    {        
		CSEditorController editController = CSFacade.Global.editorController;

        CSScriptableController closestScriptable = GetClosestScriptable(mCenterThreshold);

        if (closestScriptable != null)
        {
			editController.EditScriptable(closestScriptable.view);
        }
        else if (CSFacade.Global.editorController.Selected != null)
        {
			editController.DeselectScriptable();
		}
    }    
	
	/// <summary>
	/// Moves x to the view, keeps z, and changes y only when the view is outside a band. With
	/// camera y 1, a view at y 5 (above 1 + 2.1) gives y 2.9, a view at y 0.5 gives 0.5, and
	/// anything in between keeps y. The result is clamped, then sprung at half strength.
	/// </summary>
	public void CenterOn(CSScriptableView view)
	{
		Vector3 goalPosition = view.transform.position;
		Vector3 maintainPosition = transform.position;

		float extremeYThreshold = 2.1f;

		Vector3 newPos = new Vector3(goalPosition.x, maintainPosition.y, maintainPosition.z);

		if (goalPosition.y > maintainPosition.y + extremeYThreshold)
		{
			newPos.y = goalPosition.y - extremeYThreshold;
		}
		else if (goalPosition.y < maintainPosition.y)
		{
			newPos.y = goalPosition.y;
		}

		CSTouchControl.clampMaxOffset(ref newPos);

		SpringPosition.Begin(gameObject, newPos, CSTouchControl.SpringStrength * 0.5f);
	}
    
    void Update()
    {
        if (Camera.main == null || !Camera.main.enabled)
            return;

        CameraState state = Camera.main.gameObject.GetComponent<CameraFSM>().state;
		if (state == CameraState.Free)
        {
            return;
        }
		
		CSScriptableView selected = CSFacade.Global.editorController.Selected;
		
        // While dragging, centering is skipped so the drag is not fought; rollover selection or
        // deselection runs instead.
        if (state != CameraState.Dragging && selected != null)
        {
			CenterOn(selected);
		}
        else if (SelectOnRollover)
        {
            DisplayClosestScriptable();
        }
        else if (selected != null)
        {
            CSFacade.Global.editorController.DeselectScriptable();
        }

		// The default pitch is 4 degrees down. A selection higher than 2.8 makes the camera look
		// at it, with x zeroed so only the pitch changes, not the yaw.
		Quaternion targetRotation = Quaternion.Euler(4, 0, 0);

		if (selected != null)
		{
			if (selected.transform.position.y > mMinTiltY)
			{
				Vector3 direction = selected.transform.position - Camera.main.transform.position;
				direction.x = 0;
				
				targetRotation = Quaternion.LookRotation(direction);
			}
		}

		// SLerp the camera to the item.
		Camera.main.transform.localRotation = Quaternion.Slerp(Camera.main.transform.localRotation, targetRotation, Time.deltaTime * 2);
    }
    
    static float mCenterThreshold = 1.4f;
	static float mMinTiltY = 2.8f;
}
