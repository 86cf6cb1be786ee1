/*
 * Each frame, places the camera vogan*5 up and vogan*3.5 back in z from the first Player-tagged
 * object, for example 22.5 and 15.75 with the default vogan, and searches again until one exists.
 */
using UnityEngine;

public class Follow_Camera : MonoBehaviour {

  public Transform Target;

	public float vogan = 4.5f;

	void Start () {

	}

	void Update () {
		if(Target == null){
		  try{
        Target = GameObject.FindGameObjectWithTag("Player").transform;
      }
      catch(System.Exception){
		    return;
		  }
			return;
		}
		transform.position = new Vector3(Target.position.x, vogan * 5, Target.position.z - vogan * 3.5f);
	}
}
