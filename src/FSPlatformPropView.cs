using UnityEngine;

public class FSPlatformPropView : CSPropView, IPlatformScriptableView 
{
	protected override void Awake()
	{
		base.Awake();

		// this fixes stuff at 1 meter for editing in studio
		mGrid = true;
	}

	public override void Erase()
	{
		base.Erase();
		// The game object is destroyed after the base erase has run.
		Object.Destroy(gameObject);
	}
}
