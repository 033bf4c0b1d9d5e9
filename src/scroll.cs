/*
 * Scrolls the background texture by car speed during play and stretches the quad to match the
 * camera's field of view and the screen aspect.
 */
using UnityEngine;

public class scroll : MonoBehaviour {
	public float _mBgSpeed;
    public static float _mSpeedConst = 0.002f;
    Vector2 offset;
    public GameObject mCity;
    private int _mTempDis;
    private float _ExtraSize= 1.0f;
    void Start () 
    {
        offset = new Vector2(0f,0f);
        mCity.layer = 1;
        if(GameModel._PathSelected == 1)
        {
            _ExtraSize = 1.25f;
        }
        else
        {
            _ExtraSize = 1.0f;
        }
	}
	
	void Update () 
    {
        if(GameModel._GameState==GameModel.GameState.GameStatePlaying)
        {
            // A car speed of 5000 gives a step of 0.005 per frame while GameModel.mMoveBg is set.
            _mSpeedConst = GameModel._mCarSpeed / 1000000.0f;
            if(GameModel.mMoveBg)
            {
                _mBgSpeed -= _mSpeedConst;
            }
            offset.x = _mBgSpeed;
            GetComponent<Renderer>().material.mainTextureOffset = offset;
            if(offset.x >= 2.0f)
            {
                _mBgSpeed = _mSpeedConst;
            }
            _mTempDis = GameModel._DistanceMileStone;
            
            Scale();
        }
	}
    
    void Scale()
    {
        // For example, a field of view of 60 on route 1 gives height 60*2*1.25*2 = 300, and on
        // 1920x1080 a width of 300/1080*1920*0.8 ≈ 426.7.
        float height = Camera.main.fieldOfView * 2.0f * _ExtraSize * 2.0f;
        float width = height / Screen.height * Screen.width * 0.8f;
        transform.localScale = new Vector3(width, height, 1f);
    } 
}
