/*
 * A fuel pickup. When the car touches it, fuel is refilled to 20, the pickup animation flag is
 * set, the fuel jump is cleared, and the pickup is flung away. Landing on ground lifts it and pins
 * it in place.
 */
using UnityEngine;

public class Fuel : MonoBehaviour {

	AudioSource _FuelSound;
	// Use this for initialization
	void Start () {
		_FuelSound=GetComponent<AudioSource> ();
		_FuelSound.Stop ();
	}

	void OnCollisionEnter2D(Collision2D coll){
		if(coll.gameObject.tag=="CarBody" || coll.gameObject.tag=="Wheel"){
			if (GameModel._isCarSoundEnabled) {
				if(GetComponent<AudioSource>().isPlaying==false)
					_FuelSound.Play ();
			}
			GameModel._mFuelHelthAnn = true;
			GameModel._mJumpFuel=false;

			GameModel._Fuel=20;
			// Disabling the collider and releasing the constraints lets the flung pickup leave
			// without collecting again.
			GetComponent<Collider2D>().enabled=false;
			GetComponent<Rigidbody2D>().constraints= RigidbodyConstraints2D.None;
			GetComponent<Rigidbody2D>().velocity=new Vector2(-5,7);
		}else if(coll.gameObject.tag=="Track"||coll.gameObject.tag=="Path"){
			float _mPos=transform.position.y;
			// Raising the pickup by 1.1 and freezing its position keeps it resting above the
			// surface instead of falling through.
			transform.position=new Vector3(transform.position.x,_mPos+1.1f,transform.position.z);
			GetComponent<Rigidbody2D>().constraints= RigidbodyConstraints2D.FreezePosition;
		}else if(coll.gameObject.tag=="Enemey"){
			GameModel._RemoveNegObj=true;
		}
	}
	// Update is called once per frame
	void Update () {
		
	}
}
