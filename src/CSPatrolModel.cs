/*
 * Patrol subroutine prebuilt as one loop, using the default repeat index, that holds two walk-bys
 * at distance index 0, a wait, two walk-bys at index 1 and another wait.
 */
using System;
using UnityEngine;
using Newtonsoft.Json;

public class CSPatrolModel : CSSubroutineModel
{
    public CSPatrolModel()
    {
        parameterType = CSParameterType.None;
        commandType = CSCommandType.Patrol;

        var loopModel = new CSLoopModel();
        // Each walk-by constructor passes its index through the code editor's stored Walk default,
        // so the distance applied may differ from the 0 or 1 given here.
        loopModel.AddChild(new CSWalkByModel(0));
        loopModel.AddChild(new CSWalkByModel(0));
        loopModel.AddChild(new CSWaitModel(0));
        loopModel.AddChild(new CSWalkByModel(1));
        loopModel.AddChild(new CSWalkByModel(1));
        loopModel.AddChild(new CSWaitModel(0));
        AddChild(loopModel);
    }

    public override string name { get { return "Patrol"; } }

    public override Type viewType { get { return typeof(CSPatrolView); } }
}
