/*
 * Freezes the wheel's 2D body while paused and raises the shared dust flag while it touches a
 * surface tagged Track or Path.
 */
using UnityEngine;

public class WheelJump : MonoBehaviour { 
	
	void Start () {	
	}
	
	void Update () {
        if (GameModel._GameState == GameModel.GameState.GameStatePaused)
        {
            GetComponent<Rigidbody2D>().isKinematic = true;
        }
        else
        {
            if (GetComponent<Rigidbody2D>().isKinematic)
            {
                GetComponent<Rigidbody2D>().isKinematic = false;
            }
        }
    }
    /// <summary>
    /// Runs each physics step for every contact; once no contact remains, the flag keeps its last
    /// value.
    /// </summary>
    void OnCollisionStay2D(Collision2D coll)
    {
        if ((coll.gameObject.tag == "Track")||(coll.gameObject.tag == "Path"))
        {
            GameModel._mDustRise = true;
        }
        else
        {
            GameModel._mDustRise = false;
        }        
	}    
}
