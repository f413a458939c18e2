// Stand-in for the legacy Standard Assets CharacterMotor: the game only adds, finds and removes it.
using UnityEngine;

public class CharacterMotor : MonoBehaviour
{
}
