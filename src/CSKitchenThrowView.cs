/*
 * A command view that binds to CSKitchenThrowModel through modelType.
 */
using System;
using UnityEngine;

public class CSKitchenThrowView : CSCommandView
{
	public override Type modelType
	{
		get
		{
			return typeof (CSKitchenThrowModel);
		}
	}
}
