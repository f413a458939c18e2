/*
 * Platform variant of CSFooView that sets mGrid to true after the base Awake runs.
 */
using UnityEngine;

public class FSPlatformFooView : CSFooView, IPlatformScriptableView 
{
	protected override void Awake()
	{
		base.Awake();

		mGrid = true;
	}
}
