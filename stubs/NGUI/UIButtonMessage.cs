// Stand-in for NGUI's UIButtonMessage: a click sends a message by name to a target object.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    void OnClick()
    {
        if (enabled && !string.IsNullOrEmpty(functionName))
        {
            (target ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
        }
    }
}
