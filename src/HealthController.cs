/*
 * Spawns a health pickup when health is low, each time the camera has moved 100 units past the
 * last spawn point, and removes it once it falls behind. It mirrors the fuel spawner: it raises a
 * jump notice near the pickup, clears the health jump once the car is above it, and rebuilds once
 * after a game over. Its spawn position is shared through the game model so fuel spawns stay at
 * least 50 units away.
 */
using UnityEngine;
using System.Collections.Generic;

public class HealthController : MonoBehaviour {

	public GameObject[] _Objects;
	public Transform _CameraTransForm;
	private float _StartPosition;
	private Vector3 _ObjectPosition;
	private bool isGeneratePipe=false;
	private float _StartTime,_distance=100;
	private bool isResetGameObject=false;
	private List<GameObject> _CreatedObject=new List<GameObject> ();
	private int _PipeObjectIndex=1;

	// Use this for initialization
	void Start () {
		isResetGameObject = false;
		int index = Random.Range(0, _Objects.Length);
		// This position is computed here without spawning anything; the first pickup comes from
		// Update or from the game-over reset.
		_ObjectPosition = new Vector3(_CameraTransForm.position.x +_distance, _Objects[index].transform.position.y, _Objects[index].transform.position.z);

		_StartPosition = _CameraTransForm.position.x;
		_StartTime = Time.time;
	}
	
	
	private void ResetGamObject(){
		// The flag is cleared on every playing frame, so this body runs once per game over, even
		// though it is called every frame.
		if (!isResetGameObject) {
			if (_CreatedObject.Count > 0) {
					foreach (GameObject obj in _CreatedObject) {
						Destroy (obj);
					}
					_CreatedObject.Clear ();
			} 
			isResetGameObject=true;
			_StartTime=Time.time;
			int index = Random.Range(0, _Objects.Length);

			_ObjectPosition = new Vector3(_CameraTransForm.position.x + _distance, _Objects[index].transform.position.y, _Objects[index].transform.position.z);
			RecycleObject (_Objects[index]);
			index = Random.Range(0, _Objects.Length);

			
			_StartPosition = _CameraTransForm.position.x;
		}
	}
	bool create;
	// Update is called once per frame
	int i,j;
	void Update () {
		
		if(GameModel._GameState==GameModel.GameState.GameStatePlaying){
			isResetGameObject=false;

			// Example: starting at 0, with the camera at 101, health at 10 and fuel last spawned
			// at 30, the gap is 71, so the start moves to 101 and a pickup appears at 121. If
			// either condition fails, the start point stays put and the check repeats every frame.
			if (_CameraTransForm.position.x > _StartPosition + _distance) {
				if (Mathf.Abs (_CameraTransForm.position.x - GameModel._FuelPOs) > 50 && GameModel._PlayerHealth < 15) {
					_StartPosition = _CameraTransForm.position.x;
					GameModel._HealthPOs = _StartPosition;
					GenerateRandomObject ();
				}
			}

			Remove ();
			
			
			// The notice is on while the first pickup lies between 3 units behind and 5 units
			// ahead of the camera.
			if (_CreatedObject.Count != 0 && !GamePlay._StartjumpTime) {
				if (((_CreatedObject [0].transform.position.x - _CameraTransForm.position.x) < 5) && ((_CameraTransForm.position.x - _CreatedObject [0].transform.position.x) < 3)) {
					GameModel._JumpNoticeHealth = true;
				} else {
					GameModel._JumpNoticeHealth = false;
				}
			}
			GameObject _mCar=GameObject.FindGameObjectWithTag("CarBody");
			if (_mCar != null && _CreatedObject.Count!=0) {
				// Once the car rises above the pickup, the sustained health jump in Jump ends.
				if(_mCar.transform.position.y > _CreatedObject[0].transform.position.y){
					GameModel._mJumpHealth=false;
				}
			}
		}else if(GameModel._GameState==GameModel.GameState.GameStateGameOver){
			ResetGamObject ();
		}
	}

	private void GenerateRandomObject(){
			int index = Random.Range(0, _Objects.Length);
			_ObjectPosition = new Vector3(_StartPosition + 20, _Objects[index].transform.position.y, _Objects[index].transform.position.z);
			RecycleObject (_Objects[index]);
	}
	
	
	private void AllocateObject(Vector3 position,GameObject obj) {
		GameObject newObj= Instantiate(obj, position, obj.transform.rotation) as GameObject;
		_CreatedObject.Add (newObj);
	}
	
	private void RecycleObject(GameObject trackObject){
		AllocateObject (_ObjectPosition, trackObject);
	}

	private void Remove(){
		if(_CreatedObject.Count!=0){
				// Only the first entry is checked, and it is dropped once it is more than 10 units
				// behind the camera.
				if (_CreatedObject [0].transform.position.x < _CameraTransForm.position.x - 10) {
					RemoveObject ();
				}
					
		}
	}

	private void RemoveObject(){
		var obj=_CreatedObject[0];
		Destroy (_CreatedObject[0]);
		_CreatedObject.RemoveAt (0);
		Destroy (obj);
	}

	void OnGUI()
	{

	}
}
