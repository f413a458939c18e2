/*
 * Jump command whose index picks a look-at vector from the jump choices. The constructor passes
 * its index to the code editor's GetParameterDefault for the Jump type and applies the result
 * without storing it back. Later SetParameterByIndex calls record the index with the code editor
 * before applying it.
 */
using System;
using UnityEngine;
using Newtonsoft.Json;

public class CSJumpModel : CSCommandModel
{
    [JsonIgnore]
    public Vector3 lookAtVector;

    public CSJumpModel() : this(2) { }
    public CSJumpModel(int jumpIndex)
    {
        parameterType = CSParameterType.Jump;
        // Must be set before the next line, because the command type is the key for the stored
        // default.
        commandType = CSCommandType.Jump;

		jumpIndex = CSFacade.Global.codeEditor.GetParameterDefault(commandType, jumpIndex);
		// Uses the internal path so that construction does not write a default back to the code
		// editor.
		SetParameterByIndexInternal(jumpIndex);
    }

    public override string name { get { return "Jump"; } }

    public override string parameterIconName
    {
        get
        {
            return CSParameterChoices.JumpChoices[parameterIndex].Value;
        }
    }

    public override void SetParameterByIndex(int index)
    {
		CSFacade.Global.codeEditor.SetParameterDefault(commandType, index);
		SetParameterByIndexInternal(index);
	}

    private void SetParameterByIndexInternal(int index)
    {
        base.SetParameterByIndex(index);
        // Uses the index after the allowed check, so the vector matches the icon.
        lookAtVector = CSParameterChoices.JumpChoices[mParameterIndex].Key;
    }

    public override Type controllerType { get { return typeof(CSJumpController); } }
    public override Type viewType { get { return typeof(CSJumpView); } }
}
