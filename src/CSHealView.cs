/*
 * A command view that binds to CSHealModel through modelType.
 */
using System;
using UnityEngine;

public class CSHealView : CSCommandView
{
	public override Type modelType
	{
		get
		{
			return typeof (CSHealModel);
		}
	}
}
