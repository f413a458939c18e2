/*
 * A component whose Start and Update are empty; it holds no state.
 */
using UnityEngine;

public class StickerData : MonoBehaviour {

    void Start () {
    
    }
    
    void Update () {
    
    }
}
