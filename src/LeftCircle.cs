using UnityEngine;

public class LeftCircle : MonoBehaviour
{
	public Collider2D _PathCollider1;

	// Use this for initialization
	void Start () {
		_PathCollider1.isTrigger=true;
	}
	
	// Update is called once per frame
	void Update () {
		_PathCollider1.isTrigger=false;
	}
}
