/*
 * Command view for CSMoveModel; all other behaviour is inherited.
 */
using System;
using UnityEngine;

public class CSMoveView : CSCommandView 
{

	public override Type modelType { get { return typeof(CSMoveModel); } }
	
}
