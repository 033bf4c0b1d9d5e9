/*
 * Spins the object 0.2 degrees about its z axis every frame.
 */
using UnityEngine;

public class galaxyrotation : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	transform.Rotate(new Vector3(0.0f,0.0f,0.2f));
	}
}
