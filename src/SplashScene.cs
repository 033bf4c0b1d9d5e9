/*
 * Shows a full-screen splash image until three seconds have passed or the screen is touched. It
 * then sets the game state and hands over to the ad handler with "MainMenu" as the target.
 */
using UnityEngine;

public class SplashScene : MonoBehaviour {
	private Texture2D _TextureBg;
	
	private int _ScreenWidth;
	private int _ScreenHeight;
	
	// Use this for initialization
	void Start () 
	{
		// Screen size is read once, so the image keeps its starting size.
		_ScreenWidth = Screen.width;
		_ScreenHeight = Screen.height;
		
		_TextureBg = Resources.Load("SplashScreen/splash") as Texture2D;
	}
	
	// Update is called once per frame
	void FixedUpdate () 
	{
		// Time.time counts from app start, not from when this scene loaded.
		if(Time.time > 3 || Input.touchCount > 0)
		{
			GameModel._GameState = GameModel.GameState.GameSoundPopUp;
			InitializeAddHandler.StartSkipFullAdd(
				InitializeAddHandler.AddPosition.Start,"MainMenu");
		}
	}
	
	private void OnGUI() 
	{
		GUI.DrawTexture(new Rect(0, 0, _ScreenWidth, _ScreenHeight), _TextureBg);
	}
	
	private float ScaleX(float x)
	{
		float _ScaleH = ((Screen.width - 800.0f) / 800.0f) * 100;;
		float _Offset = (x * _ScaleH) / 100;
		
		return (x + _Offset);
	}
	
	private float ScaleY(float y)
	{
		float _ScaleV = ((Screen.height - 480.0f) / 480.0f) * 100;
		float _Offset = (y * _ScaleV) / 100;
		
		return (y + _Offset);
	}
}
