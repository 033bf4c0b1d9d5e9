/*
 * A health pickup. When the car touches it, health is set to 20, the pickup animation flag is set,
 * the fuel jump is cleared, and the pickup is flung away. Landing on ground lifts it and freezes
 * it in place.
 */
using UnityEngine;

public class Health : MonoBehaviour {

	private AudioSource _HelthSound;
	private bool _mSoundPlaying;
	float IniYPOs,IniXPOs;
	// Use this for initialization
	void Start () {
		_HelthSound=GetComponent<AudioSource> ();
		_HelthSound.Stop ();
		IniYPOs=transform.position.y;
		IniXPOs=transform.position.x;
	}

	void OnCollisionEnter2D(Collision2D coll){
		if(coll.gameObject.tag=="CarBody" || coll.gameObject.tag=="Wheel"){
				GameModel._mFuelHelthAnn = true;
				GameModel._mJumpFuel=false;

				GameModel._PlayerHealth=20;
		
			if (GameModel._isCarSoundEnabled) {
				// This latch plays the sound only once per pickup, even if several car parts touch
				// it.
				if(!_mSoundPlaying){
					_mSoundPlaying=true;
					_HelthSound.Play ();
				}
			} 
				GetComponent<Collider2D>().enabled=false;
				GetComponent<Rigidbody2D>().constraints= RigidbodyConstraints2D.None;
				GetComponent<Rigidbody2D>().velocity=new Vector2(-5,7);
		}else if(coll.gameObject.tag=="Track" || coll.gameObject.tag=="Path"){
			float _mPos=transform.position.y;
			// The lift of 1.4 is larger than the fuel pickup's 1.1, and freezing the position
			// holds the pickup above the surface.
			transform.position=new Vector3(transform.position.x,_mPos+1.4f,transform.position.z);
			GetComponent<Rigidbody2D>().constraints= RigidbodyConstraints2D.FreezePosition;
		}else if(coll.gameObject.tag=="Enemey"){
			GameModel._RemoveNegObj=true;
		}
	}
	
	void Update () {

	}
}
