/*
 * Event tile for tap events; its default model is a CSTapEventModel.
 */
using UnityEngine;

public class CSTapEventView : CSEventView
{
	public override System.Type modelType { get { return typeof(CSTapEventModel); } }
}
