/*
 * Chapter1Base level whose Start just defers to the base; CutsceneSequence plays the BarrelRoll
 * sound one second in.
 */
using System.Collections;
using UnityEngine;

public class JumpLevel : Chapter1Base
{
    protected override void Start()
    {
        base.Start();
    }

    private IEnumerator CutsceneSequence()
    {
        yield return new WaitForSeconds(1);
        CSFacade.Global.PlayOneShot(CSFacade.Global.fxSpawner.BarrelRoll);
    }

    private void Update()
    {

    }
}
