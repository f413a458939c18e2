// Stand-in for PlayMaker's PlayMakerFSM: an FSM that runs for runTime seconds of game time, then finishes.
using UnityEngine;

public class PlayMakerFSM : MonoBehaviour
{
    /// <summary>Game time the FSM runs before it finishes; the host sets it for the cutscene it stands for.</summary>
    public float runTime;

    float mElapsed;

    /// <summary>True while the FSM is enabled and has not finished.</summary>
    public bool Active
    {
        get { return enabled && mElapsed < runTime; }
    }

    void Update()
    {
        mElapsed += Time.deltaTime;
    }
}
