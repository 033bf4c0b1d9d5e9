/*
 * Keeps a background-music AudioSource alive across scene loads and lets other scripts play
 * _SoundBg, stop it, or ask whether it is playing.
 */
using UnityEngine;
public class AudioPlayer1 : MonoBehaviour {
	
	[SerializeField]
	private AudioClip _SoundBg;
	
	void Start () 
	{
		DontDestroyOnLoad(gameObject);
	}
	
	public void PlaySound()
	{
		GetComponent<AudioSource>().clip = _SoundBg;
		GetComponent<AudioSource>().Play();
	}
	
	public bool IsAudioPlaying
	{
		get
		{
			return GetComponent<AudioSource>().isPlaying;
		}
	}
	
	public void StopSound()
	{
		GetComponent<AudioSource>().Stop();
	}
	
	void Update () {
		
	}
}
