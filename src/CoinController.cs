/*
 * Spawns coins ahead of the camera in rows of four and destroys them once they fall behind or rise
 * out of view. Each new row is placed after the last coin has passed, and every coin is
 * instantiated from a single prefab and tracked in a list.
 */
using UnityEngine;
using System.Collections.Generic;

public class CoinController : MonoBehaviour {

	[SerializeField]
	private GameObject _CoinObject;
	public Transform _CameraTransForm;
	private float _StartPosition;
	private Vector3 _ObjectPosition;
	private float _StartTime;
	private float _distance=10;
	private float _LastCoinPos;
	private List<GameObject> _CreatedObject=new List<GameObject> ();

	private int counter;
	private int DiffCounter;
	private int HealthCounter;

	private float _DisFromCar=5;
	private float _DisBetwCoins=2.5f;

	// Use this for initialization
	void Start () {
		_StartTime=Time.time;
		_StartPosition = _CameraTransForm.position.x;
		Create ();
	}


	private void Create(){
		_StartPosition = _CameraTransForm.position.x;
		for (int i = 0; i < 4; i++) {
			// Example: with the camera at x = 100 and the first offset of 5, coins land at 105,
			// 107.5, 110 and 112.5, and the last one becomes the trigger point for the next row.
			_LastCoinPos = _StartPosition + _DisFromCar + i * _DisBetwCoins;
				GenerateRandomObject (_LastCoinPos);
		}
	}

	private void ResetGamObject(){
			if(_CreatedObject.Count>0){
				for (int i = 0; i < _CreatedObject.Count; i++) {
					Destroy (_CreatedObject[i]);
				}
				_CreatedObject.Clear ();
			}
	}



	void Update () {
		if(GameModel._GameState==GameModel.GameState.GameStatePlaying){
			if (_CameraTransForm.position.x > _LastCoinPos) {
				// Only the first row spawns 5 units ahead; every later row spawns 15 units ahead
				// of the camera.
				_DisFromCar = 15;
				Create ();
			}
		}
		
		if (_CreatedObject.Count > 1) {
			RemoveObject ();
		}
	}

	private void GenerateRandomObject(float x){
		
			_ObjectPosition = new Vector3 (x, _CoinObject.transform.position.y, _CoinObject.transform.position.z);
			RecycleObject (_CoinObject);
	}


	private void AllocateObject(Vector3 position,GameObject obj) {
		GameObject newObj = Instantiate (obj, position, obj.transform.rotation) as GameObject;
		_CreatedObject.Add (newObj);
	}

	private void RecycleObject(GameObject trackObject){
		AllocateObject (_ObjectPosition, trackObject);
	}

	void OnGUI()
	{

	}

	private void RemoveObject(){
		// The bound stops one short of the end, so the newest coin is never checked. Coins are
		// dropped when they are more than 15 units behind the camera or above y = 5, where
		// collected coins end up after being flung.
		for(int i=0;i<_CreatedObject.Count-1;i++){
			var obj=_CreatedObject[i];
			if(obj.transform.position.x+15<_CameraTransForm.position.x || obj.transform.position.y>5){
				Destroy (_CreatedObject[i]);
				_CreatedObject.RemoveAt (i);
				Destroy (obj);
			}

		}
	}

}
