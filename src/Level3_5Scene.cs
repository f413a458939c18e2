/*
 * Overrides Start only to call Chapter3Base's version, adding no behaviour.
 */
using UnityEngine; 

public class Level3_5Scene : Chapter3Base 
{
	protected override void Start()
	{
		base.Start();
	}
}
