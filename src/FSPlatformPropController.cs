using UnityEngine;

/// <summary>
/// A prop that always reports itself as editable and draggable.
/// </summary>
public class FSPlatformPropController : CSPropController 
{
	public override bool editable
	{
		get { return true; }
	}
	
	public override bool draggable
	{
		get { return true; }
	}
}
