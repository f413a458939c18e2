/*
 * A command view that binds to CSJumpModel through modelType.
 */
using System;
using UnityEngine;

public class CSJumpView : CSCommandView
{
	public override Type modelType
	{
		get
		{
			return typeof (CSJumpModel);
		}
	}
}
