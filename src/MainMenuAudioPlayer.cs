using UnityEngine;

public class MainMenuAudioPlayer : MonoBehaviour {

	[SerializeField]
	private AudioClip _SoundBg;

	// Use this for initialization
	void Start () {
	}

	public void PlaySound(){
		GetComponent<AudioSource> ().clip = _SoundBg;
		GetComponent<AudioSource>().Play ();
	}

	public bool IsAudioPlaying{
		get{
			return GetComponent<AudioSource>().isPlaying;
		}
	}

	public void StopSound(){
		GetComponent<AudioSource>().Stop ();

	}
	// Update is called once per frame
	void Update () {
	}
}
