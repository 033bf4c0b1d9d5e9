/*
 * Handles collisions for this object: touching a "Track" object sets GameModel._RemoveNegObj, and
 * a first contact with "CarBody" or "Wheel" takes 5 from GameModel._PlayerHealth.
 */
using UnityEngine;

public class NegativeObj : MonoBehaviour
{
	[SerializeField] private AudioClip _Sound;
	// Use this for initialization
	void Start()
	{
	}
	void OnCollisionEnter2D(Collision2D coll)
	{
		switch (coll.gameObject.tag)
		{
			case "Track":
				GameModel._RemoveNegObj =true;
				break;
			case "CarBody":
				GameModel._PlayerHealth -= 5f;
				break;
			case "Wheel":
				GameModel._PlayerHealth -= 5f;
				break;
		}
	}
	void OnCollisionStay2D(Collision2D coll)
	{
		switch (coll.gameObject.tag)
		{
			case "Track":
				GameModel._RemoveNegObj =true;
				break;
		}
	}
	// Update is called once per frame
	void Update()
	{
		if(GameModel._mPlayNegSound)
		{
			// The shared flag is cleared first, so only the first instance to update plays _Sound
			// for each request, at volume 0.3.
			GameModel._mPlayNegSound = false;

			if(GameModel._isCarSoundEnabled)
			{
				GetComponent<AudioSource>().PlayOneShot(_Sound, 0.3f);
			}
		}
		
	}

}
