/*
 * Moves this camera each physics step to follow the object tagged "CarBody", leading it
 * horizontally by an amount that depends on the selected car. Start picks a height floor StartY
 * from GameModel._PathSelected and _CarSelected. FixedUpdate follows the car's y only while the
 * car is above that floor and otherwise keeps the camera's current height. It also widens
 * Camera.main's field of view toward 82 while race is held and narrows it back toward 70
 * otherwise.
 */
using UnityEngine;
public class CameraController : MonoBehaviour {
	
	/// <summary>
	/// Looked up again in FixedUpdate when null; a destroyed Unity object also compares equal to
	/// null.
	/// </summary>
	private GameObject carBody;
	float x;
	/// <summary>
	/// Set once in Start and left at 0 for path values outside 0..9.
	/// </summary>
	float StartY;
	float StartZ;
	float last;
	private float _mZoom;
	void Start () {
		carBody = GameObject.FindGameObjectWithTag("CarBody");
		// Car 1 mostly gets the highest floor (0), and most other cars get -0.6 to -0.7; for
		// example, path 3 with car 4 gives -0.65. Any car not listed falls to its case's final
		// else.
		switch(GameModel._PathSelected)
		{
		case 0:
			if(GameModel._CarSelected==1)
				StartY=0;
			else
				StartY=-0.2f;
			break;
		case 1:
			if(GameModel._CarSelected==1)
				StartY=-0.2f;
			else if(GameModel._CarSelected==3)
				StartY=-0.7f;
			else if(GameModel._CarSelected==4)
				StartY=-0.7f;
			else if(GameModel._CarSelected==5||GameModel._CarSelected==6||GameModel._CarSelected==8||GameModel._CarSelected==7||GameModel._CarSelected==9)
				StartY=-0.7f;
			else
				StartY=-0.5f;
			break;
		case 2:
			if(GameModel._CarSelected==1)
				StartY=0;
			else if(GameModel._CarSelected==2)
				StartY=-0.5f;
			else if(GameModel._CarSelected==4)
				StartY=-0.6f;
			else if(GameModel._CarSelected==3||GameModel._CarSelected==5||GameModel._CarSelected==6||GameModel._CarSelected==7||GameModel._CarSelected==8||GameModel._CarSelected==9)
				StartY=-0.7f;
			else
				StartY=-0.2f;
			break;
		case 3:
			if(GameModel._CarSelected==0)
				StartY=-0.6f;
			else if(GameModel._CarSelected==1)
				StartY=0;
			else if(GameModel._CarSelected==2)
				StartY=-0.6f;
			else if(GameModel._CarSelected==4)
				StartY=-0.65f;
			else if(GameModel._CarSelected==3||GameModel._CarSelected==5||GameModel._CarSelected==6||GameModel._CarSelected==7||GameModel._CarSelected==8||GameModel._CarSelected==9)
				StartY=-0.7f;
			else
				StartY=-0.4f;
			break;
		case 4:
			if(GameModel._CarSelected==0)
				StartY=-0.6f;
			else if(GameModel._CarSelected==1)
				StartY=0;
			else if(GameModel._CarSelected==2)
				StartY=-0.6f;
			else if(GameModel._CarSelected==4)
				StartY=-0.7f;
			else if(GameModel._CarSelected==3||GameModel._CarSelected==5||GameModel._CarSelected==6||GameModel._CarSelected==7||GameModel._CarSelected==8||GameModel._CarSelected==9)
				StartY=-0.7f;
			else
				StartY=-0.2f;
			break;
		case 5:
			if(GameModel._CarSelected==0)
				StartY=-0.5f;
			else if(GameModel._CarSelected==1)
				StartY=0;
			else if(GameModel._CarSelected==2)
				StartY=-0.6f;
			else if(GameModel._CarSelected==4)
				StartY=-0.7f;
			else if(GameModel._CarSelected==7||GameModel._CarSelected==3||GameModel._CarSelected==8||GameModel._CarSelected==9)
				StartY=-0.6f;
			else if(GameModel._CarSelected==5||GameModel._CarSelected==6)
				StartY=-0.7f;
			else
				StartY=-0.2f;
			break;
		case 6:
			if(GameModel._CarSelected==1)
				StartY=0;
			else
				StartY=-0.2f;
			break;
		case 7:
			if(GameModel._CarSelected==0)
				StartY=-0.6f;
			else if(GameModel._CarSelected==1)
				StartY=0;
			else if(GameModel._CarSelected==2)
				StartY=-0.6f;
			else if(GameModel._CarSelected==4)
				StartY=-0.7f;
			else if(GameModel._CarSelected==3||GameModel._CarSelected==5||GameModel._CarSelected==6||GameModel._CarSelected==7||GameModel._CarSelected==8||GameModel._CarSelected==9)
				StartY=-0.7f;
			else
				StartY=-0.2f;
			break;
		case 8:
			if(GameModel._CarSelected==0)
				StartY=-0.7f;
			else if(GameModel._CarSelected==1)
				StartY=0;
			else if(GameModel._CarSelected==2)
				StartY=-0.6f;
			else if(GameModel._CarSelected==4)
				StartY=-0.7f;
			else if(GameModel._CarSelected==5||GameModel._CarSelected==3||GameModel._CarSelected==6||GameModel._CarSelected==7||GameModel._CarSelected==8||GameModel._CarSelected==9)
				StartY=-0.7f;
			else
				StartY=-0.2f;
			break;
		// On path 9, car 1 gets -0.2 and every other car gets -0.65.
		case 9:
			if(GameModel._CarSelected==1)
				StartY=-0.2f;
			else
				StartY=-0.65f;
			break;
		}
	}
	
	void FixedUpdate () {
		if(carBody == null)
			carBody = GameObject.FindGameObjectWithTag("CarBody");
		// Both start at 0, so a car index outside 0..9 sends the camera to the origin in x and y.
		float x=0;
		float y=0;
		switch(GameModel._CarSelected)
		{
		// The horizontal lead is +2 for car 0, +1.6 for cars 1 to 3, and +2.2 for cars 4 to 9.
		case 0:
			x = carBody.transform.position.x + 2;
			// With StartY -0.7, a car dipping to -1.0 leaves the camera at its current height
			// instead of following it down.
			if(carBody.transform.position.y > StartY){
				y = carBody.transform.position.y;
			}
			else{
				y = transform.position.y;
			}
			break;
		// Car 1 alone is followed 0.6 below its y, alongside its higher floor of 0 or -0.2.
		case 1:
			if(carBody.transform.position.y > StartY){
				y = carBody.transform.position.y-0.6f;
			}
			else{
				y = transform.position.y;
			}
			x = carBody.transform.position.x + 1.6f;
			break;
		case 2:
			if(carBody.transform.position.y > StartY){
				y = carBody.transform.position.y;
			}
			else{
				y = transform.position.y;
			}
			x = carBody.transform.position.x + 1.6f;
			break;
		case 3:
			if(carBody.transform.position.y > StartY){
				y = carBody.transform.position.y;
			}
			else{
				y = transform.position.y;
			}
			x = carBody.transform.position.x + 1.6f;
			break;
		case 4:
			if(carBody.transform.position.y > StartY){
				y = carBody.transform.position.y;
			}
			else{
				y = transform.position.y;
			}
			x = carBody.transform.position.x + 2.2f;
			break;
		case 5:
			if(carBody.transform.position.y > StartY){
				y = carBody.transform.position.y;
			}
			else{
				y = transform.position.y;
			}
			x = carBody.transform.position.x + 2.2f;
			break;
		case 6:
			if(carBody.transform.position.y > StartY){
				y = carBody.transform.position.y;
			}
			else{
				y = transform.position.y;
			}
			x = carBody.transform.position.x + 2.2f;
			break;
		case 7:
			if(carBody.transform.position.y > StartY){
				y = carBody.transform.position.y;
			}
			else{
				y = transform.position.y;
			}
			x = carBody.transform.position.x + 2.2f;
			break;
		case 8:
			if(carBody.transform.position.y > StartY){
				y = carBody.transform.position.y;
			}
			else{
				y = transform.position.y;
			}
			x = carBody.transform.position.x + 2.2f;
			break;
		case 9:
			if(carBody.transform.position.y > StartY){
				y = carBody.transform.position.y;
			}
			else{
				y = transform.position.y;
			}
			x = carBody.transform.position.x + 2.2f;
			break;
		}
		// Keeping z preserves the camera's depth offset from the scene.
		transform.position = new Vector3(x, y, transform.position.z);
		// At 0.1 per step, going from 70 to 82 takes 120 steps, which is 2.4 s at the default 0.02
		// s physics step.
		if(GameModel.mTouchRace){
			if(Camera.main.fieldOfView < 82){
				Camera.main.fieldOfView+=0.1f;
			}
		}else{
			if(Camera.main.fieldOfView > 70){
				Camera.main.fieldOfView-=0.1f;
			}
		}
	}
	void OnGUI()
	{
	}
}
