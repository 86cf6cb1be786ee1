using UnityEngine;

public class nameviewcamera : MonoBehaviour {

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
    
        // Turns the name label toward the camera every frame.
        transform.LookAt(Camera.main.transform.position);
	}
}
