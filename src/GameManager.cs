/*
 * Holds the scene's single GameManager, set in Awake, and the list of live road segments that
 * TrackCollection fills oldest first.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameManager : MonoBehaviour 
{
    private static GameManager instance;
    public static GameManager Instance { get { return instance; } }
    public List<GameObject> AllocatedTrackList { get { return allocatedTrackList; } }
    private List<GameObject> allocatedTrackList;
    void Awake() 
    { 
        instance = this;
        allocatedTrackList = new List<GameObject>();
    }
}
