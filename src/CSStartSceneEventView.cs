/*
 * Event tile for scene-start events; its default model is a CSStartSceneEventModel.
 */
using System;
using UnityEngine;

public class CSStartSceneEventView : CSEventView 
{
	
	#region Overrides
	
	public override Type modelType { get { return typeof(CSStartSceneEventModel); } }

	#endregion
}
