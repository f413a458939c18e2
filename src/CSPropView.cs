/*
 * Scriptable view for props; Awake only runs the base setup.
 */
using UnityEngine;

public class CSPropView : CSScriptableView
{
    protected override void Awake()
    {
        base.Awake();
    }
}
