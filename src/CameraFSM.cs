using UnityEngine;

/// <summary>
/// Defines a state machine for controlling the camera.
/// </summary>
public enum CameraState
{
	Free = 0,
	Dragging,
	EditorDisplay,
	EditorEdit,
	Cutscene,
	Scripted,
	StudioEditing,
	StudioPlaying,
	TakingPicture,
}

/// <summary>
/// State machine state for the camera.
/// </summary>
public class CameraFSM : MonoBehaviour
{
    /// <summary>
    /// Only Free makes CenterOnSelected skip all centering, selection and tilting.
    /// </summary>
    public CameraState state = CameraState.Free;
}
