/*
 * Sets the driver head's center of mass from a marker transform, and ends the game as an injury
 * when the head hits the ground.
 */
using UnityEngine;

public class HeadControll : MonoBehaviour {
	public Transform centerOfMass;
	// Use this for initialization
	void Start () {
		var inertia_without_weights = GetComponent<Rigidbody2D>().inertia;
		GetComponent<Rigidbody2D>().centerOfMass = centerOfMass.transform.localPosition;
		// The inertia read before the center-of-mass change is written back so it keeps that
		// value.
		GetComponent<Rigidbody2D>().inertia = inertia_without_weights;
	}
	void OnCollisionEnter2D(Collision2D coll){
		if (coll.gameObject.tag == "Track" || coll.gameObject.tag=="Path") {
			GameModel._mDriverInjured=true;
			GameModel._GameState=GameModel.GameState.GameStateGameOver;
		}
	}
}
