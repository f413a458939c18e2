/*
 * Mutable data carried along an event link: sender, target, timestamps, props, direction and
 * position, written by event models' assignContext.
 */
using UnityEngine;

public class CSEventLinkContext
{

	public CSScriptableController sender;
	public CSScriptableController target;

	public System.DateTime eventTime;
	public System.DateTime eventSentTime;
	public System.DateTime eventReceivedTime;

	public CSPropController spawnedProp;
	public CSPropController holdingProp;

	public Vector3 direction;

	public Vector3 position;

	public CSEventLinkContext()
	{
	}
}
