/*
 * Event tile for shout events; its default model is a CSShoutEventModel.
 */
using System;
using UnityEngine;


public class CSShoutEventView : CSEventView
{
	
	#region Overrides

	public override Type modelType { get { return typeof(CSShoutEventModel); } }

	#endregion
	

}
