/*
 * Holds inspector references to the move-left, move-right and jump button widgets.
 */
using UnityEngine;

public class FSPlayerControlsUI : MonoBehaviour
{
	public UIWidget moveLeftButton;
	public UIWidget moveRightButton;
	public UIWidget jumpButton;
}
