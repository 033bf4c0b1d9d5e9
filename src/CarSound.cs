/*
 * Drives an engine sound from the car's 2D physics body: while the game state is playing it starts
 * the clip if car sound is enabled and sets pitch from speed along the car's own x axis, and in
 * any other state it stops the clip.
 */
using UnityEngine;

public class CarSound : MonoBehaviour
{
	float _mPitch=1f;
    const float LowPitch = 1f;

    const float HighPitch = 50f;

    const float SpeedToRevs = 0.1f;
    AudioSource jetSound;
    float jetPitch;
    Vector3 myVelocity;
    Rigidbody2D carRigidbody;

    void Awake()
    {
        carRigidbody = GetComponent<Rigidbody2D>();
        jetSound = GetComponent<AudioSource>();
        jetSound.Stop();
    }
	void Start(){
		// Car number 6 uses a pitch multiplier of 1 and every other car uses 4, so other cars
		// sound higher at the same speed.
		if(GameModel._CarSelected==6){
			_mPitch=1f;
		}else{
			_mPitch=4f;
		}
	}

    void FixedUpdate()
    {
        //Sound.

		if(GameModel._GameState==GameModel.GameState.GameStatePlaying){
			if(GameModel._isCarSoundEnabled){
				if (jetSound.isPlaying == false)
				{
					jetSound.Play();
				}
			}
	        myVelocity = carRigidbody.velocity;          
	        float localVelocityX = transform.InverseTransformDirection(carRigidbody.velocity).x*_mPitch;
	        // Example: a local x speed of 20 gives 20 × 4 × 0.1 = 8 for most cars and 2 for car 6;
	        // the clamp then keeps pitch between 1 and 50.
	        float carRevs = Mathf.Abs(localVelocityX) * SpeedToRevs;
	        jetSound.pitch = Mathf.Clamp(carRevs, LowPitch, HighPitch);
		}else{
			if(GameModel._isCarSoundEnabled){
				if (jetSound.isPlaying == true)
				{
					jetSound.Stop();
				}
			}
		}

    }
}
