/*
 * Command view that reports CSScaleModel as its model type.
 */
using System;
using UnityEngine;

public class CSScaleView : CSCommandView
{
	public override Type modelType
	{
		get
		{
			return typeof(CSScaleModel);
		}
	}
}
