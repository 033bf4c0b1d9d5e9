/*
 * Builds the endless road for the route in GameModel._PathSelected and plays its music. Start
 * takes a fixed slice of the _playerTrack prefabs for that route, instantiates them as templates,
 * gives each a pool and spawns five segments in a row. RecycleTrack picks the next template, moves
 * the running x position _TrackPosition forward and spawns from that template's pool into
 * GameManager's AllocatedTrackList, retiring the oldest once more than six are live. Update calls
 * it again each time the camera passes the fourth live segment, and stops or restarts the route
 * music with the pause state.
 */
using UnityEngine;

public class TrackCollection : MonoBehaviour {
	public Transform _CameraTransfrom;
    [SerializeField]
    private GameObject[] _playerTrack;
    [SerializeField]
    private AudioClip[] _BackGroundSound;
    /// <summary>
    /// One instantiated template per prefab in the route's slice; these hold the pools that
    /// RecycleTrack spawns from.
    /// </summary>
    private GameObject[] tracks;
    private Vector3 _TrackPosition = new Vector3(0f,0f,0f);
    /// <summary>
    /// Gap added between consecutive segments. Start overwrites it, first with the route's opening
    /// offset and then with the normal spacing.
    /// </summary>
    private float _distance = 10.0f;
    private float _StartPosition;
    private float _StartTime;
    private GameObject _mCar;
    private float _BoxPos;
    private int _mBgSound;
    /// <summary>
    /// Extra x added to every spawned segment; only route 8 sets it, to 6.8.
    /// </summary>
    private float _mExtraDis = 0.0f;

    private int start,end;
    /// <summary>
    /// _mPoolTime and _mSimpleTrackid are countdowns that decide which template RecycleTrack picks;
    /// _mCircleTurn is a third countdown used only by route 8.
    /// </summary>
    private int _mPoolTime = 10;
    private int _mSimpleTrackid = 5;
    private int _mCircleTurn = 2;
    private bool isRightAdded;
    private float tempdis;
    /// <summary>
    /// Index of the previous segment, so a route can change the gap when special segments follow
    /// each other.
    /// </summary>
    private int tempid;
	
	void Awake ()
	{
	}	
	public static float _MainCameraPos = 0;

	void Start ()
    {
        if(GameModel._PathSelected == 8)
        {
            _mExtraDis = 6.8f;
        }
        
        // X offset of the first spawned segment for the route; it is applied only by the first
        // RecycleTrack call.
        float temp = 0.0f;
        // Each route maps to a half-open range [start, end) of _playerTrack and a tracks array of
        // end - start entries. Route 3, for example, uses prefabs 29 to 36 in 8 entries.
        // _playerTrack must hold at least end prefabs for the chosen route.
        switch(GameModel._PathSelected)
        {
            case 0:
                tracks = new GameObject[9];
                temp = 26.2f;
                start = 0;
                end = 9;
                break;
            case 1:
                tracks = new GameObject[10];
                temp = -62.05f;
                start = 10;
                end = 20;
                break;
            case 2:
                tracks = new GameObject[9];
                temp = -3.5f;
                start = 20;
                end = 29;
                break;
            case 3:
                tracks = new GameObject[8];
                temp = 58.8f;
                start = 29;
                end = 37;
                break;
            case 4:
                tracks = new GameObject[10];
                temp = 18.5f;
                start = 37;
                end = 47;
                break;
            case 5:
                tracks = new GameObject[8];
                temp = 18.5f;
                start = 47;
                end = 55;
                break;
            case 6:
                tracks = new GameObject[9];
                temp = 4.7f;
                start = 55;
                end = 64;
                break;
            case 7:
                tracks = new GameObject[10];
                temp = -2.9f;
                start = 64;
                end = 74;
                break;
            case 8:
                tracks = new GameObject[9];
                temp = -47.3f;
                start = 74;
                end = 83;
                break;
            case 9:
                tracks = new GameObject[9];
                temp = 55.25f;
                start = 84;
                end = 93;
                break;
        }
                
        int a = 0;
        // Places the templates. Index 0 goes to x 0 and index 1 to x 10. Every later pass moves
        // index 2 back to -10 and the current one to -50, so index 2 ends at -10 and the rest
        // stack at -50, behind the start.
        for (int i = start; i < end; i++)
        {
            tracks[a] = Instantiate(_playerTrack[i]) as GameObject;
            if(a < 2)
            {
                tracks[a].transform.position = new Vector3(a * _distance,tracks[a].transform.position.y,tracks[a].transform.position.z);
            }
            else
            {
                tracks[2].transform.position = new Vector3(-10.0f,tracks[2].transform.position.y,tracks[2].transform.position.z);
                tracks[a].transform.position = new Vector3(-50.0f,tracks[a].transform.position.y,tracks[a].transform.position.z);
            }
            a++;
        }

        // The run starts from the first prefab's own position, not from any instantiated template.
        _TrackPosition = new Vector3(_playerTrack[start].transform.position.x,_playerTrack[start].transform.position.y,_playerTrack[start].transform.position.z);
		_StartTime = Time.time;
        _StartPosition = _CameraTransfrom.position.x;
        // Pools must exist before the first RecycleTrack, which spawns from them.
        CreateTracksPool();
        // The first spawn uses the route's opening offset; route 3, for example, places it 58.8
        // past the first prefab's x. After that the spacing drops to 10, or to 3.2 on route 8, for
        // the remaining four, giving five segments before play.
        _distance = temp;
        RecycleTrack();
        if(GameModel._PathSelected == 8)
        {
            _distance = 3.2f;
        }
        else
        {
           _distance = 10.0f;
        }
        RecycleTrack();
        RecycleTrack();
        RecycleTrack();
        RecycleTrack();
        
        if(GameModel._isBGSoundEnabled)
        {
            // The clip index equals the route number modulo 4, so route 9 plays clip 1. Nothing is
            // chosen or played here when background sound is off.
            if(GameModel._PathSelected == 0 ||GameModel._PathSelected == 4 || GameModel._PathSelected == 8)
            {
                _mBgSound = 0;
            }
            else if(GameModel._PathSelected == 1 ||GameModel._PathSelected == 5 || GameModel._PathSelected == 9)
            {
                _mBgSound = 1;
            }
            else if(GameModel._PathSelected == 2 ||GameModel._PathSelected == 6)
            {
                _mBgSound = 2;
            }
            else if(GameModel._PathSelected == 3 ||GameModel._PathSelected == 7)
            {
                _mBgSound = 3;
            }
             
            GetComponent<AudioSource>().clip = _BackGroundSound[_mBgSound];
            GetComponent<AudioSource>().Play();
        }
        
        // Expects an object tagged CarBody in the scene.
        _mCar = GameObject.FindGameObjectWithTag("CarBody");
        _BoxPos = _mCar.transform.position.x;
	}
    public void RecycleTrack()
    {
        // The list holds live segments oldest first. Removing one once there are more than six,
        // before adding, keeps at most seven alive.
        if (GameManager.Instance.AllocatedTrackList.Count > 6)
        {
            RemoveTrack();
        }
        int a = 0;
        // _mPoolTime counts down from 10; on the call after it reaches 0, the last template is
        // used and the count restarts. _mSimpleTrackid draws a random index every third call, the
        // first time on the fifth call, and all other calls use template 0. Traced from the start:
        // calls 1-4 give 0, 5 is random, 6-7 give 0, 8 is random, 9-10 give 0, 11 gives the last
        // template and 12 is random.
        if (_mPoolTime == 0)
        {
            _mPoolTime = 10;
            a = tracks.Length - 1;
        }
        else
        {
            _mSimpleTrackid--;
            _mPoolTime--;
            if (_mSimpleTrackid == 0)
            {
                _mSimpleTrackid = 3;
                // Range over ints excludes the maximum, so the random draw never yields the last
                // template, which is left to the pool countdown.
                a = UnityEngine.Random.Range(0, tracks.Length - 1);
                // Route 8 adds rules. After the last template, the draw is redone from [0,
                // Length-3). The second random draw, and every third one after it, is forced to
                // template 2, and _mSimpleTrackid is set to 1 so that the very next call draws
                // again. Right after template 2 the draw is redone. A result equal to Length-3
                // becomes 0.
                if(GameModel._PathSelected == 8)
                {
                    if(tempid == (tracks.Length - 1))
                    {
                        a = UnityEngine.Random.Range(0, tracks.Length - 3);
                    }
                    _mCircleTurn--;
                    if (_mCircleTurn == 0)
                    {
                        a = 2;
                        _mSimpleTrackid = 1;
                    }
                    if (tempid == 2)
                    {
                        a = UnityEngine.Random.Range(0, tracks.Length - 3);
                    }
                    if (_mCircleTurn == 0)
                    {
                        _mCircleTurn = 3;
                    }
                    if(a == tracks.Length - 3)
                    {
                        a = 0;
                    }
                }
            }
            else
            {
                a = 0;
            }
        }
        
        // Per-route gap corrections for templates Length-2 and Length-3 (only Length-2 on routes 3
        // and 9). Placing one adds a gap, placing one right after another adds more, and the next
        // ordinary segment gets a further shift. For example, on route 1 (10 templates), 7 after 0
        // adds 5.04, 8 after 7 adds 9.94, and 0 after 8 adds 4.9. Routes 0, 2, 5 and 6 have no
        // case and leave tempid unchanged.
        switch(GameModel._PathSelected)
        {
            case 1:
                if(a == tracks.Length - 3 || a == tracks.Length - 2)
                {
                    if(tempid == tracks.Length - 2 || tempid == tracks.Length - 3)
                    {
                        _TrackPosition.x = _TrackPosition.x + 5.04f + 4.9f;
                    }
                    else
                    {  
                        _TrackPosition.x = _TrackPosition.x + 5.04f;
                    }
                    tempid = a;
                }
                else
                {
                    if(tempid == tracks.Length - 2 || tempid == tracks.Length - 3)
                    {
                        _TrackPosition.x = _TrackPosition.x + 4.9f;
                    }
                    tempid = a;
                }
                break;
            case 3:
                if(a == tracks.Length - 2)
                {
                    if(tempid == tracks.Length - 2)
                    {
                        _TrackPosition.x = _TrackPosition.x + 5.0f + 4.9f;
                    }
                    else
                    {  
                        _TrackPosition.x = _TrackPosition.x + 5.2f;
                    }
                    tempid = a;
                }
                else
                {
                    if(tempid == tracks.Length - 2)
                    {
                        _TrackPosition.x = _TrackPosition.x + 4.6f;
                    }
                    tempid = a;
                }
                break;
            case 4:
                if(a == tracks.Length - 2 || a == tracks.Length - 3)
                {
                    if(tempid == (tracks.Length - 2) || tempid == (tracks.Length - 3))
                    {
                        _TrackPosition.x = _TrackPosition.x + 5.1f + 4.9f;
                    }
                    else
                    {  
                        _TrackPosition.x = _TrackPosition.x + 5.0f;
                    }
                    tempid = a;
                }
                else
                {
                    if(tempid == tracks.Length - 2 || tempid == tracks.Length - 3)
                    {
                        _TrackPosition.x = _TrackPosition.x + 4.9f;
                    }
                    tempid = a;
                }
                break;
            case 7:
                if(a == tracks.Length - 3 || a == tracks.Length - 2)
                {
                    if(tempid == tracks.Length - 2 || tempid == tracks.Length - 3)
                    {
                        _TrackPosition.x = _TrackPosition.x + 4.09f + 4.9f;
                    }
                    else
                    {  
                        _TrackPosition.x = _TrackPosition.x + 4.9f;
                    }
                    tempid = a;
                }
                else
                {
                    if(tempid == tracks.Length - 2 || tempid == tracks.Length - 3)
                    {
                        _TrackPosition.x = _TrackPosition.x + 4.9f;
                    }
                    tempid = a;
                }
                break;
            case 8:
                if(a == tracks.Length - 2)
                {
                    if(tempid == tracks.Length - 2)
                    {
                        _TrackPosition.x = _TrackPosition.x + 4.9f + 4.9f;
                    }
                    else
                    {  
                        _TrackPosition.x = _TrackPosition.x + 4.9f;
                    }
                    tempid = a;
                }
                else if(a == tracks.Length - 3)
                {
                    // On route 8 this template pulls the road back by 1.4, and the segment after
                    // it pulls back a further 1.54.
                    _TrackPosition.x = _TrackPosition.x - 1.4f ;
                    tempid = a;
                }
                else
                {
                    if(tempid == tracks.Length - 2)
                    {
                        _TrackPosition.x = _TrackPosition.x + 4.9f;
                    }
                    else if(tempid == tracks.Length - 3)
                    {
                        _TrackPosition.x = _TrackPosition.x - 1.54f ;
                    }
                    tempid = a;
                }
                break;
            case 9:
                if(a == tracks.Length - 2)
                {
                    if(tempid == tracks.Length - 2)
                    {
                        _TrackPosition.x = _TrackPosition.x + 5.0f + 4.9f;
                    }
                    else
                    {  
                        _TrackPosition.x = _TrackPosition.x + 4.9f;
                    }
                    tempid = a;
                }
                else
                {
                    if(tempid == tracks.Length - 2)
                    {
                        _TrackPosition.x = _TrackPosition.x + 5.05f;
                    }
                    tempid = a;
                }
                break;        
        }
        // The segment's x is the previous end plus the gap and route 8's extra distance; y comes
        // from the template and z from the run.
        Vector3 position = new Vector3(_distance + _TrackPosition.x + _mExtraDis , tracks[a].transform.position.y, _TrackPosition.z);
        
        // _TrackPosition moves by the same amount, but 1.6 less on the call that brings _mPoolTime
        // to 0 and 3.0 less on the last-template call that resets it to 10. These reductions only
        // affect where the next segment starts: with a gap of 10 at x 40, the segment sits at 50
        // and the next base is 48.4.
        if(_mPoolTime == 0)
        {
            _TrackPosition.x = _distance + _TrackPosition.x + _mExtraDis -1.6f;
        }
        else if(_mPoolTime == 10)
        {
            _TrackPosition.x = _distance + _TrackPosition.x + _mExtraDis -3.0f;
        }
        else
        {
            _TrackPosition.x = _distance + _TrackPosition.x + _mExtraDis;
        }
        
        Track track = tracks[a].GetComponent<Track>().Spawn(position);
        
        // Appended last, so index 0 is the oldest, which RemoveTrack retires first.
        GameManager.Instance.AllocatedTrackList.Add(track.gameObject);
    }
    private void RemoveTrack()
    {
        // Returns the oldest segment to its pool and drops it from the list.
        GameObject tempTrack = GameManager.Instance.AllocatedTrackList[0];
        tempTrack.GetComponent<Track>().Recycle();
        GameManager.Instance.AllocatedTrackList.Remove(tempTrack);
    }	
	void Update () 
    { 
	    // Once the camera reaches the fourth live segment a new one is added, which keeps three
	    // segments beyond the one the camera just passed.
	    if(GameManager.Instance.AllocatedTrackList.Count > 4)
        {
            if(_CameraTransfrom.position.x >= GameManager.Instance.AllocatedTrackList[3].transform.position.x)
            {
                _StartPosition = _CameraTransfrom.position.x;
                RecycleTrack();
            }
        }
        // Pausing stops the music; back in play it is restarted from the beginning of the clip
        // when background sound is on.
        if (GameModel._GameState == GameModel.GameState.GameStatePaused)
        {
           GetComponent<AudioSource>().Stop();
        }
        else if (GameModel._GameState == GameModel.GameState.GameStatePlaying)
        {
            if(!GetComponent<AudioSource>().isPlaying && GameModel._isBGSoundEnabled)
            {
                GetComponent<AudioSource>().clip = _BackGroundSound[_mBgSound];
                GetComponent<AudioSource>().Play();
            }
        }
        
	}   
    void OnGUI()
    {  
    }
    /// <summary>
    /// Builds one pool per template's Track component; Start calls it once, before spawning.
    /// </summary>
    private void CreateTracksPool()
    {
        foreach (GameObject _track in tracks)
        {
            _track.GetComponent<Track>().CreatePool();
        }
    }    
}
