/*
 * Spawns a fuel pickup ahead of the camera when fuel runs low at distance milestones, and removes
 * pickups once they are left behind. While a pickup is close it raises a jump notice. It clears
 * the fuel jump once the car rises above the pickup, and when the game is over it rebuilds the
 * pickup set once. Its spawn position is shared through the game model so the health spawner can
 * keep away from it.
 */
using UnityEngine;
using System.Collections.Generic;

public class FuelController : MonoBehaviour {
	
	public GameObject[] _Objects;
	public Transform _CameraTransForm;
	private float _StartPosition;
	private Vector3 _ObjectPosition;
	private bool isGeneratePipe=false;
	private float _StartTime;
	private bool isResetGameObject=false;
	private float _distance=100;
	private List<GameObject> _CreatedObject=new List<GameObject> ();
	private int _PipeObjectIndex=1;
	private int distce;
	private int countr;
	private bool create=true;


	// Use this for initialization
	void Start () {
		isResetGameObject = false;
		int index = Random.Range(0, _Objects.Length);

		_StartPosition = _CameraTransForm.position.x;
		_StartTime=Time.time;
	}


	private void ResetGamObject(){
		// The flag is cleared each playing frame, so after a game over this runs only once, even
		// though it is called every frame in that state.
		if (!isResetGameObject) {
				if(_CreatedObject.Count>0){
					foreach(GameObject obj in _CreatedObject){
						Destroy (obj);
					}
					_CreatedObject.Clear ();
				}
				isResetGameObject=true;
				_StartTime=Time.time;
				int index = Random.Range(0, _Objects.Length);

				// After a game over, one new pickup is placed 100 units ahead of the camera.
				_ObjectPosition = new Vector3(_CameraTransForm.position.x + _distance, _Objects[index].transform.position.y, _Objects[index].transform.position.z);
				RecycleObject (_Objects[index]);
				index = Random.Range(0, _Objects.Length);
				
				_StartPosition = _CameraTransForm.position.x;
		}
	}

	// Update is called once per frame
	void Update () {
	
		if(GameModel._GameState==GameModel.GameState.GameStatePlaying){
			isResetGameObject=false;

			// Example: at milestone 400 with fuel at 12, the camera at 830 and the last health
			// spawn at 760, the gap is 70, which is more than 50, so a pickup spawns at 850.
			if (create && GameModel._DistanceMileStone % 200 == 0 && GameModel._DistanceMileStone != 0) {
				if (Mathf.Abs (_CameraTransForm.position.x - GameModel._HealthPOs) > 50 && GameModel._Fuel < 15) {
					create = false;
					distce = GameModel._DistanceMileStone;
					GenerateRandomObject ();
				}
			}
			
			// The create flag blocks another spawn while the milestone still reads the same
			// multiple of 200, and it reopens once the milestone is more than 5 past the one that
			// spawned.
			if (!create && GameModel._DistanceMileStone > distce + 5) {
				create = true;
			}
				Remove ();
			if (_CreatedObject.Count != 0 && !GamePlay._StartjumpTime) {
				// The notice is on while the first pickup lies between 3 units behind and 5 units
				// ahead of the camera.
				if (((_CreatedObject [0].transform.position.x - _CameraTransForm.position.x) < 5) && ((_CameraTransForm.position.x - _CreatedObject [0].transform.position.x) < 3)) {
					GameModel._JumpNoticeFuel = true;
				} else {
					GameModel._JumpNoticeFuel = false;
				}
			}
			GameObject _mCar=GameObject.FindGameObjectWithTag("CarBody");
			if (_mCar != null && _CreatedObject.Count!=0) {
				// Once the car is higher than the pickup, the sustained fuel jump in Jump stops.
				if(_mCar.transform.position.y > _CreatedObject[0].transform.position.y){
					GameModel._mJumpFuel=false;
				}
			}
		}else if(GameModel._GameState==GameModel.GameState.GameStateGameOver){
			ResetGamObject ();
		}
	}

	private void GenerateRandomObject(){
			_StartPosition = _CameraTransForm.position.x;
			GameModel._FuelPOs=_StartPosition;
			int index = Random.Range(0, _Objects.Length);
			// The pickup is placed 20 units ahead of the camera position recorded above.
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
		for(int i=0;i<_CreatedObject.Count;i++){
			if(_CreatedObject[i].transform.position.x < _CameraTransForm.position.x - 10)
			{
				// Every match removes the entry at index 0, the oldest one, whichever entry
				// triggered the removal.
				RemoveObject();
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
