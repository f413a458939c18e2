/*
 * Command model for a gift: it takes no parameter (parameterType None, empty icon name) and names
 * CSGiftController and CSGiftView as its controller and view types.
 */
using System;
using UnityEngine;

public class CSGiftModel : CSCommandModel
{

    public CSGiftModel() : base() 
    {
        this.parameterType = CSParameterType.None;
        this.commandType = CSCommandType.Gift;
    }

    public override string name{
        get{
            return "Gift";
        }
    }


    public override string parameterIconName{
        get{
            return string.Empty;
        }
    }

    public override Type controllerType {
        get {
            return typeof(CSGiftController);
        }
    }
    public override Type viewType {
        get {
            return typeof(CSGiftView);
        }
    }
}
