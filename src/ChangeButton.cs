using UnityEngine;

public class ChangeButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}

}
