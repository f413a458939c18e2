/*
 * Win-game command with no parameter. Type None makes the base skip the allowed-parameter check,
 * and its icon name is empty.
 */
using System;
using UnityEngine;
using Newtonsoft.Json;

public class CSWinGameModel : CSCommandModel
{
    public CSWinGameModel()
    {
        parameterType = CSParameterType.None;
        commandType = CSCommandType.WinGame;
    }

    public override string name { get { return "WinGame"; } }
    public override string parameterIconName { get { return string.Empty; } }

    public override Type controllerType { get { return typeof(CSWinGameController); } }
    /// <summary>
    /// The view type is CSWinGameView.
    /// </summary>
    public override Type viewType { get { return typeof(CSWinGameView); } }
}
