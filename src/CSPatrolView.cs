/*
 * Subroutine view that reports CSPatrolModel as its model type.
 */
using System;
using UnityEngine;

public class CSPatrolView : CSSubroutineView
{
	public override Type modelType
	{
		get
		{
			return typeof(CSPatrolModel);
		}
	}
}
