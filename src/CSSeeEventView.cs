/*
 * Event tile for see events; its default model is a CSSeeEventModel.
 */
using System;
using UnityEngine;

public class CSSeeEventView : CSEventView
{
	public override Type modelType { get { return typeof(CSSeeEventModel); } }

}
