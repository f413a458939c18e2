/*
 * Kitchen mission editor with no members of its own; all behaviour comes from
 * MissionEditorController.
 */
using UnityEngine;

public class KitchenMissionEditorController : MissionEditorController
{
}
