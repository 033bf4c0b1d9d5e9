/*
 * Applies the car's jump during play, choosing by flag between the general jump, the fuel jump and
 * the health jump. While a flag stays set, each physics step overwrites the velocity, keeps
 * rotation frozen and adds to the air-time counter; other scripts clear the flags to end the jump.
 */
using UnityEngine;

public class Jump : MonoBehaviour {
	private float moveSpeed=10,jumpSpeed=10;
	private float XDir,YDir;

	// Use this for initialization
	void Start () {
		XDir=4.5f;
		YDir=4.5f;
	}

	void FixedUpdate(){
		if(GameModel._GameState==GameModel.GameState.GameStatePlaying){
			jumpCar ();
		}
	}



	private void jumpCar(){
		if (GameModel._mJump) {
			GameModel._mAirTime++;
			GameModel._mAirTimeNotice=Time.fixedTime;
			float _mSpeedX=GameModel._JumpSpeedX;
			// The horizontal speed never drops below 4.5, and the upward speed is always set to
			// 4.5.
			if(_mSpeedX<XDir){
				_mSpeedX=XDir;
			}
			GetComponent<Rigidbody2D> ().velocity = new Vector2 (_mSpeedX, YDir);
				GetComponent<Rigidbody2D>().freezeRotation=true;
		}else if(GameModel._mJumpFuel){
			GameModel._mAirTime++;
			GameModel._mAirTimeNotice=Time.fixedTime;
			// Fuel and health jumps keep the car's current horizontal speed instead of the preset
			// jump speed.
			float _mSpeedX=GetComponent<Rigidbody2D>().velocity.x;
			if(_mSpeedX<XDir){
				_mSpeedX=XDir;
			}
			GetComponent<Rigidbody2D> ().velocity = new Vector2 (_mSpeedX, YDir);
			GetComponent<Rigidbody2D>().freezeRotation=true;
		}else if(GameModel._mJumpHealth){
			GameModel._mAirTime++;
			GameModel._mAirTimeNotice=Time.fixedTime;
			float _mSpeedX=GetComponent<Rigidbody2D>().velocity.x;
			if(_mSpeedX<XDir){
				_mSpeedX=XDir;
			}
			GetComponent<Rigidbody2D> ().velocity = new Vector2 (_mSpeedX, YDir);
			GetComponent<Rigidbody2D>().freezeRotation=true;
		}else{
			// Rotation is released as soon as no jump flag is set, so the car can tilt freely
			// again.
			GetComponent<Rigidbody2D>().freezeRotation=false;
		}
	}
	void OnGUI(){
	}

}
