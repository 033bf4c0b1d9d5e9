/*
 * Spawns a random copy of _Objects 30 units ahead each time the camera advances more than 30
 * units, and removes copies more than 20 units behind. When GameModel._RemoveNegObj is set, it
 * removes the newest copy. While playing, it sets GameModel._JumpNotice and _ObjPosX when the
 * oldest copy is near the camera. It clears GameModel._mJump once the wheel rises high enough
 * above that copy. On game over, all copies are destroyed once and one copy is placed a full
 * distance ahead.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ObjectController : MonoBehaviour {

	public GameObject[] _Objects;
	public Transform _CameraTransForm;

	private List<GameObject> _CreatedObject = new List<GameObject>();
	private int _PipeObjectIndex = 1;
	private float _StartPosition;   

	private float _distance = 30;
	private bool  isGeneratePipe ;
	private float _StartTime ;
	private bool isResetGameObject;

	private Vector3 _ObjectPosition;  
	private GameObject mCar;
	private GameObject mWheel;
	private bool create;
	private float _mExtraJump = 0.5f;
	private bool _ExJump;

	// Use this for initialization
	void Start () {
		isResetGameObject = false;
		int index = UnityEngine.Random.Range(0,_Objects.Length);
		// The first copy goes 15 units ahead, at half of _distance, and keeps the prefab's y and
		// z.
		_ObjectPosition = new Vector3(_CameraTransForm.position.x+_distance/2,_Objects[index].transform.position.y,_Objects[index].transform.position.z);

		RecycleObject(_Objects[index]);

		_StartPosition = _CameraTransForm.position.x;
		_StartTime = Time.time;
		// The car and wheel are looked up by tag; mWheel is read each playing frame below.
		mCar = GameObject.FindGameObjectWithTag("CarBody");
		mWheel = GameObject.FindGameObjectWithTag("Wheel");
	}
	
	private void ResetGamObject()
	{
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
			int index = UnityEngine.Random.Range(0,_Objects.Length);
			
			_ObjectPosition = new Vector3(_CameraTransForm.position.x+_distance,_Objects[index].transform.position.y,_Objects[index].transform.position.z);
			RecycleObject(_Objects[index]);
			index = UnityEngine.Random.Range(0,_Objects.Length);
			_StartPosition = _CameraTransForm.position.x;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(GameModel._GameState == GameModel.GameState.GameStatePlaying)
		{

			isResetGameObject = false;
			// Next copy: if the camera passes mark 100 and reaches 131, the new mark is 131 and
			// the copy lands at 161.
			if(_CameraTransForm.position.x > _StartPosition + _distance){
				_StartPosition = _CameraTransForm.position.x;
				GenerateRandomObject();
			}

			Remove();

			// The lookups are repeated each frame while the tagged objects are missing.
			if(mWheel==null)
			{
				mWheel = GameObject.FindGameObjectWithTag("Wheel");
			}
			if(mCar==null)
			{
				mCar = GameObject.FindGameObjectWithTag("CarBody");
			}
			if(_CreatedObject.Count != 0 && !GamePlay._StartjumpTime)
			 {
				// The window runs from 2.5 units behind to 6 units ahead: with the camera at 100,
				// a copy at 104 raises the notice, but a copy at 97 clears it.
				if(_CreatedObject[0].transform.position.x - _CameraTransForm.position.x <6 && _CameraTransForm.position.x - _CreatedObject[0].transform.position.x <2.5)
				{
					GameModel._JumpNotice =true;
					GameModel._ObjPosX = _CreatedObject[0].transform.position.x;
					// For a copy lower than the wheel, the wheel's current height is recorded.
					// _mJump is then cleared only after the wheel climbs more than 1 unit above
					// that height.
					if(_CreatedObject[0].transform.position.y < mWheel.transform.position.y)
					{
						_mExtraJump = mWheel.transform.position.y;
						_ExJump = true;
					}
				}
				else
				{
					GameModel._JumpNotice = false;
				}
			 
			 }
			if(_CreatedObject.Count != 0)
			{
				if(_ExJump == false) 
				{
					// Otherwise _mJump is cleared once the wheel is more than 2 units above the
					// oldest copy.
					if(mWheel.transform.position.y > _CreatedObject[0].transform.position.y+2)
					{
						GameModel._mJump =false;
					}
				}
				else
				{
					if(mWheel.transform.position.y > (_mExtraJump+1))
					{
						_ExJump =false;
						GameModel._mJump =false;
					}
				}
			}
			
		}

		else if(GameModel._GameState == GameModel.GameState.GameStateGameOver)
		{
			ResetGamObject();
		
		}

	
	}
	private void GenerateRandomObject()
	{
		_StartPosition = _CameraTransForm.position.x;
		int index = UnityEngine.Random.Range(0,_Objects.Length);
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
	private void Remove()
	{	for (int i=0; i < _CreatedObject.Count; i++)
		{
			if(_CreatedObject[0].transform.position.x < (_CameraTransForm.position.x - 20))
			{
				RemoveObject();
			}
		}
		// NegativeObj sets this flag on touching a Track; the flag is consumed here and the
		// last-appended copy is destroyed.
		if(GameModel._RemoveNegObj)
		{
			GameModel._RemoveNegObj = false;
			if(_CreatedObject.Count > 0)
				RemoveLastObject();
		}
	}
	private void RemoveLastObject()
	{
	  GameObject _DestroybleLastObj = _CreatedObject[_CreatedObject.Count-1];
	  Destroy(_CreatedObject[_CreatedObject.Count-1]);
		
	  _CreatedObject.RemoveAt(_CreatedObject.Count-1); 
	
	  Destroy(_DestroybleLastObj);
	}
	private void RemoveObject()
	{
		GameObject _TempPipeObj = _CreatedObject[0];
		Destroy(_CreatedObject[0]);
		
		_CreatedObject.RemoveAt(0); 
		
		Destroy(_TempPipeObj);
	}

	void OnGUI()
	{

	}


}
