/*
 * Swaps which of two path colliders is solid: at start the first is solid and the second a
 * trigger, and once a "Wheel" stops touching this object, the roles swap. Nothing here swaps them
 * back.
 */
using UnityEngine;

public class RightCircle : MonoBehaviour {
	
	public Collider2D _PathCollider1;
	public Collider2D _PathCollider2;
	// Use this for initialization
	void Start () {
		_PathCollider1.isTrigger = false;
		_PathCollider2.isTrigger = true;
	}
	void OnCollisionExit2D(Collision2D coll)
	{
		if(coll.gameObject.tag == "Wheel")
		{
			
			_PathCollider1.isTrigger = true;
			_PathCollider2.isTrigger = false;
			
		}
	}

	void OnGUI()
	{
	}
}
