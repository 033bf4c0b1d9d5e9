using UnityEngine;

public class Drum : MonoBehaviour {

	[SerializeField]
	private AudioClip _Sound;
	// Use this for initialization
	void Start () {
	}
	void OnCollisionEnter2D(Collision2D coll){
		if(coll.gameObject.tag=="Track"){
			GameModel._RemoveNegObj=true;
		}else if(coll.gameObject.tag=="CarBody" || coll.gameObject.tag=="Wheel"){
					GameModel._PlayerHealth=0;//Die	
		}
	}
	// Update is called once per frame
	void Update () {
		if(GameModel._mPlayNegSound){
			GameModel._mPlayNegSound=false;
			if(GameModel._isCarSoundEnabled)	GetComponent<AudioSource>().PlayOneShot(_Sound,0.3f);
		}
	}
}
