/*
 * Shows the same dimmed-background spinner overlay, but it is triggered by WrapperAddScript, whose
 * exit path raises `_isLaodingScene`. FixedUpdate consumes that flag, latches `_isSceneThis`,
 * hides both banners and starts a coroutine. After one second the coroutine loads the scene named
 * in `InitializeAddHandler._Screen` and hides the banners again. Nothing here clears
 * `_isSceneThis`, so once triggered the overlay is drawn for the rest of this component's life.
 */
using UnityEngine;
using System.Collections;

public class LoadingScriptOnAdd : MonoBehaviour {
	
	[SerializeField]
	private Texture2D 	_TextureBg;
	private Texture2D[] mTextureProcessing=new Texture2D[3];
	
	private Rect		_mRectProcessing;
	/// <summary>
	/// Static trigger raised from outside. It is read and cleared in FixedUpdate, so each raise
	/// starts exactly one load.
	/// </summary>
	public  static	    bool _isLaodingScene=false;
	
	private int 			_IndexProcessing=0;
	
	private int 		_ScreenWidth;
	private int 		_ScreenHeight;
	/// <summary>
	/// Per-instance latch that keeps the overlay drawn after the static trigger has been consumed.
	/// </summary>
	private bool		_isSceneThis;
	
	
	private Texture2D blackTexture;

	
	private int 		mCounter;
	
	// Use this for initialization
	void Start () {
		
		_ScreenWidth	=	Screen.width;
		_ScreenHeight	=	Screen.height;
		
		for(int i=0;i<mTextureProcessing.Length;i++)
		{
			mTextureProcessing[i]=						Resources.Load("Loading/"+(i+1), typeof(Texture2D)) as Texture2D;
				
		}
		
		
		// The spinner is sized from its first frame with ScaleX/ScaleY against 800x480, then
		// centred on screen.
		float width		=	ScaleX(mTextureProcessing[0].width);
		float height	=	ScaleY(mTextureProcessing[0].height);
		
		_mRectProcessing	=	new Rect(
										(_ScreenWidth-width)/2,
										(_ScreenHeight-	height)/2,width,height
										);
		
		blackTexture					=	new Texture2D(1,1);
		blackTexture.SetPixel(0,0,	Color.black);
		blackTexture.Apply();
	}
	
	void FixedUpdate()
	{
		if(_isLaodingScene)
		{
			
			_isSceneThis			=	true;
			_isLaodingScene			=	false;
			
			// Banners are hidden before the one-second wait so they do not appear over the
			// overlay.
			InitializeAddHandler._GoogleBannerTopAd.HideGoogleBanner();
			
			InitializeAddHandler._GoogleBannerBottomAd.HideGoogleBanner();
			
			StartCoroutine(LoadGameLevel());
		}
	}
	
	void OnGUI()
	{
		
		mCounter++;
		
		// Steps on every eleventh OnGUI call, which is slower than LoadingScreen's spinner.
		if(mCounter>10)
		{
			mCounter=0;
			
			_IndexProcessing++;
			
			if(_IndexProcessing>2)
			{
				_IndexProcessing=0;
			}
		}
		
		if(_isSceneThis)
		{
			// Draw order matters: background first, then the half-alpha black layer, then the
			// spinner on top. GUI.color is restored between layers.
			GUI.DrawTexture(new Rect(0,0,_ScreenWidth,_ScreenHeight),_TextureBg);
			
			Color  c=GUI.color;
			
			GUI.color=new Color(c.r,c.g,c.b,0.5f);
			
			GUI.DrawTexture(new Rect(0,0,_ScreenWidth,_ScreenHeight),blackTexture);
			
			GUI.color=c;
			
			GUI.DrawTexture(_mRectProcessing,mTextureProcessing[_IndexProcessing]);
		}
	}
	
	
	IEnumerator LoadGameLevel()
	{
		yield return new WaitForSeconds(1);
		
		Application.LoadLevel(InitializeAddHandler._Screen);
		
		_IndexProcessing=2;
		
		// The banners are hidden again after the load call, in addition to the hide in
		// FixedUpdate.
		InitializeAddHandler._GoogleBannerTopAd.HideGoogleBanner();
			
		InitializeAddHandler._GoogleBannerBottomAd.HideGoogleBanner();
		
	}
	
	float ScaleX(float x){
		float fScaledFactor = (Screen.width - 800.0f) / 800.0f * 100.0f;
		float fScaled = x * fScaledFactor / 100.0f;
		return x + fScaled;
		
	}
	
	float ScaleY(float y){
		
		float fScaledFactor = (Screen.height - 480.0f) / 480.0f * 100.0f;
		float fScaled = y * fScaledFactor / 100.0f;
		return y + fScaled;
		
	}
	
}
