/*
 * A command view that binds to CSGiftModel through modelType.
 */
using System;
using UnityEngine;

public class CSGiftView : CSCommandView
{
	public override Type modelType
	{
		get
		{
			return typeof (CSGiftModel);
		}
	}
}
