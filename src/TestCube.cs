/*
 * Spin turns the object 20 degrees about each local axis per call.
 */
using UnityEngine;

public class TestCube : MonoBehaviour {

    void Start () {
    
    }

    public void Spin(){
        transform.Rotate(new Vector3(20f, 20f, 20f));
    }
    
    void Update () {
    
    }
}
