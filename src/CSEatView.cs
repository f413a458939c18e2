using System;

public class CSEatView : CSCommandView {
    /// <summary>
    /// Binds this tile view to the eat command model.
    /// </summary>
    public override Type modelType { get { return typeof(CSEatModel); } }
}
