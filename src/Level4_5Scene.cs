/*
 * After Chapter4Base setup has run, gives the Astronaut's Tap event a fixed, read-only program.
 */
using UnityEngine;


public class Level4_5Scene : Chapter4Base 
{
	protected override void Start()
	{
		base.Start();
		
		
		// loop 5 times move
		CSLoopModel ourModel = new CSLoopModel(5);
		ourModel.AddChild(new CSMoveModel(CSMoveDirection.Forward, 0.5f));
		
		CSEventLinkModel tapEventLink = CSFacade.Global.processor.codeRepo.AddEventLink(CSScriptableType.Astronaut, CSEventType.Tap, true);
		// Clearing first leaves the loop as the sequence's only child.
		tapEventLink.sequenceModel.Clear();
		tapEventLink.sequenceModel.AddChild(ourModel);
		tapEventLink.isReadOnly = true;
	}
}
