/*
 * Decides before base setup whether a program is stored; the cook-drag tutorial runs after the
 * camera sequence only when none is.
 */
using UnityEngine;

public class Level5_1Scene : Chapter5Base
{
	protected override void Start()
	{
		this.hasTutorial = true;
		
		this.mShouldDoTutorial = !HasStoredProgram();
		
		base.Start();
	}
	
	protected override void CameraSequenceCallback()
	{
		base.CameraSequenceCallback();
		
		if (mShouldDoTutorial)
		{
			DragCookTutorial();
		}
	}
}
