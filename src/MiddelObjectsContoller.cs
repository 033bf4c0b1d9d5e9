/*
 * Spawns copies of prefabs from _Objects ahead of a moving camera and destroys them once they fall
 * behind, but only when GameModel._PathSelected is 6 or 9. Path 6 draws from indices 0 to 5, and
 * path 9 draws from index 6 to the end of the array. Start places two copies, Update adds one each
 * time the camera passes a quarter of _distance beyond the last spawn point and drops the oldest
 * copy, and on game over everything is cleared once and a single copy is placed ahead again.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MiddelObjectsContoller : MonoBehaviour {

	public GameObject[] _Objects;
	public Transform _CameraTransForm;

	private List<GameObject> _CreatedObject = new List<GameObject>();
	private int _PipeObjectIndex = 1;
	private float _StartPosition;   

	private float _distance = 220;

	private Vector3 _ObjectPosition;  
	
	private bool  isGeneratePipe ;
	private float _StartTime ;
	private bool isResetGameObject;

	private int _minIndex;
	private int _maxIndex;
	void Awake(){  
		
		if(GameModel._PathSelected != 9 && GameModel._PathSelected != 6)
		{
			// Any other path removes only this component, not its GameObject.
			Destroy(this);
			
		}
		else
		{
			if(GameModel._PathSelected == 6)
			{
				_minIndex = 0;
				// Integer Random.Range excludes the upper bound, so path 6 picks indices 0 to 5
				// and path 9 picks 6 to the last index.
				_maxIndex = 6;
			}
			else
			{
				_minIndex = 6;
				_maxIndex = _Objects.Length ;
			}
		}
		
	}
	// Use this for initialization
	void Start () {
		isResetGameObject = false;
		int index = UnityEngine.Random.Range(_minIndex,_maxIndex);
		// The first copy goes a quarter of _distance (55 units) ahead of the camera and keeps the
		// prefab's own y and z.
		_ObjectPosition = new Vector3(_CameraTransForm.position.x+_distance/4,_Objects[index].transform.position.y,_Objects[index].transform.position.z);
		
		RecycleObject(_Objects[index]);
		index = UnityEngine.Random.Range(_minIndex,_maxIndex);
		
		// The second copy goes half of _distance (110 units) ahead.
		_ObjectPosition = new Vector3(_CameraTransForm.position.x+_distance/2,_Objects[index].transform.position.y,_Objects[index].transform.position.z);
		RecycleObject(_Objects[index]);
		
		_StartPosition = _CameraTransForm.position.x;
		_StartTime = Time.time;
	}
	
	private void ResetGamObject()
	{
		// The flag lets the reset run once per game-over stretch; Update clears it on every
		// playing frame.
		if(isResetGameObject == false)
		{
			
			if(_CreatedObject.Count >0)
			{
				foreach (GameObject item in _CreatedObject) {
					
					Destroy(item);
					
				}
				
				_CreatedObject.Clear();
				
			}
			
			isResetGameObject = true;
			_StartTime = Time.time;
			int index = UnityEngine.Random.Range(_minIndex,_maxIndex);
			
			_ObjectPosition = new Vector3(_CameraTransForm.position.x+_distance,_Objects[index].transform.position.y,_Objects[index].transform.position.z);
			RecycleObject(_Objects[index]);
			index = UnityEngine.Random.Range(_minIndex,_maxIndex);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(GameModel._GameState == GameModel.GameState.GameStatePlaying)
		{
			
			isResetGameObject = false;
			// With _distance 220, a copy is added each time the camera gets more than 55 units
			// past the last spawn mark, and it lands 220 units past that mark.
			if(_CameraTransForm.position.x > _StartPosition + _distance/4){
				GenerateRandomObject();
				_StartPosition = _CameraTransForm.position.x;
			}
			
			
			if(_CreatedObject.Count != 0)
			 {
			   
			   // Copies are appended in spawn order, so index 0 is the oldest; at most one copy is
			   // removed per frame, once it is more than 140 units behind.
			   if(_CreatedObject[0].transform.position.x < _CameraTransForm.position.x - 140)
			   {
				   RemoveObject();
			   }
			 
			 }
		}
		
		else if(GameModel._GameState == GameModel.GameState.GameStateGameOver)
		{
			ResetGamObject();
			
		}
		
		
	}
	void OnGUI()
	{
		// Shows the live copy count at the top left on every GUI pass.
		GUI.Label(new Rect(10,50, 100, 100), "middleobj "+_CreatedObject.Count);
	}
	private void GenerateRandomObject()
	{  
		int index = UnityEngine.Random.Range(_minIndex,_maxIndex);
		// _StartPosition still holds the previous mark here, because Update updates it only after
		// this call.
		_ObjectPosition = new Vector3(_StartPosition+_distance,_Objects[index].transform.position.y,_Objects[index].transform.position.z);
		
		RecycleObject(_Objects[index]);
		
	}       
	private void AllocateObject(Vector3 position ,GameObject obj) {
		GameObject _TempObj = Instantiate(obj,position,obj.transform.rotation) as GameObject;
		
		_CreatedObject.Add(_TempObj);
	}
	private void RecycleObject(GameObject trackObject) {
		
		AllocateObject(_ObjectPosition,trackObject);
	}
	private void RemoveObject()
	{
		GameObject _TempPipeObj = _CreatedObject[0];
		Destroy(_CreatedObject[0]);
		
		// Removing entry 0 shifts the next oldest copy into that slot.
		_CreatedObject.RemoveAt(0); 
		
		Destroy(_TempPipeObj);
	}
	
}
