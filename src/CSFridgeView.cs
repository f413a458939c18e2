/*
 * Animates a fridge door with DOTween, swinging it to a world y rotation of 60 degrees to open and
 * 180 to close over one second, each with a sound played at the fridge.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class CSFridgeView : MonoBehaviour 
{
    public GameObject fooPositioning;
    public GameObject fridgeDoor;

    public void OpenDoor()
    {
        fridgeDoor.transform.DORotate(new Vector3(0, 60, 0), 1);
        AudioSource.PlayClipAtPoint( Resources.Load<AudioClip>( CSFacade.Global.fxSpawner.FridgeOpen ), transform.position );
    }

    private IEnumerator DoCloseDoor()
    {
        fridgeDoor.transform.DORotate(new Vector3(0, 180, 0), 1);
        
        // The close sound plays 0.75 s in, before the one-second swing has finished.
        yield return new WaitForSeconds( 0.75f );

        AudioSource.PlayClipAtPoint( Resources.Load<AudioClip>( CSFacade.Global.fxSpawner.FridgeClose ), transform.position );
    }

    public void CloseDoor()
    {
        StartCoroutine( DoCloseDoor() );
    }
}
