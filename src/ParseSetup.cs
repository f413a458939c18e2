using UnityEngine;

using Parse;

/// <summary>
/// Empty component that only marks the Parse setup object.
/// </summary>
public class ParseSetup : MonoBehaviour
{
	void Awake()
	{
	}
}
