/*
 * Draws a black full-screen backdrop with a centred, looping 12-frame animation while the static
 * `_isProgressRuning` flag is set, and hides both ad banners during that time. Start loads 12
 * frame textures and 3 further textures from Resources, then sizes the frame rect from the first
 * frame plus padding, scaled against an 800x480 reference. FixedUpdate advances the frame indices
 * on every fourth physics step whether or not the flag is set. OnGUI draws only while some other
 * script holds the flag on.
 */
using UnityEngine;

public class LoadingProgress : MonoBehaviour {
	
	
	/// <summary>
	/// Set from other scripts: WrapperAddScript turns it on in Start and off when an ad is shown or
	/// the wrapper exits. It gates both drawing and banner hiding.
	/// </summary>
	public  static bool _isProgressRuning=false;
	private Texture2D _BalckBgTexture;
	
	private Texture2D[] mProgressTexture = new Texture2D[12];

	private Rect _mProgressRect;
	
	private Texture2D[] mTextureProcessing=new Texture2D[3];
	
	private Rect _mRectProcessing;
	
	private int _ScreenWidth;
	
	private int _ScreenHeight;
	
	private int 		_Width;
	private int 		_Height;
	
	private int 		_Index=0;
	private int 		_IndexProcessing=0;
	private int 		mCounter;
	
	// Use this for initialization
	void Start () {
		
		_ScreenWidth	=	Screen.width;
		_ScreenHeight	=	Screen.height;
		
		for(int i=0;i<mProgressTexture.Length;i++)
		{
			// Frame i is loaded from "Progress/(i+1)", so the files run from 1 to 12 while the
			// array indices run from 0 to 11.
			mProgressTexture[i]=						Resources.Load("Progress/"+(i+1), typeof(Texture2D)) as Texture2D;
				
		}
		
		for(int i=0;i<mTextureProcessing.Length;i++)
		{
			mTextureProcessing[i]=						Resources.Load("Progress/proc"+(i+1), typeof(Texture2D)) as Texture2D;
				
		}
		
		

		//part render progress frame
		_Width				=	mProgressTexture[0].width	+	40;
		_Height				=	mProgressTexture[0].height	+	40;

		// Centred by subtracting the scaled size from the screen size and halving. For example, a
		// 200x200 frame padded to 240x240 on an 800x480 screen stays 240x240 and sits at
		// (280,120).
		_mProgressRect		=	new Rect(
										(_ScreenWidth-	ScaleX(_Width))/2,
										(_ScreenHeight-	ScaleY(_Height))/2,
										ScaleX(_Width),
										ScaleY(_Height)
										);
		
		
		//part render processing frame
		_Width				=	mTextureProcessing[0].width	+	90;
		_Height				=	mTextureProcessing[0].height	+	40;
		
		
		// `_Width` and `_Height` are reused here for the padded processing size (+90, +40). The
		// size is scaled linearly by screen/800 and screen/480 in integer arithmetic, and the rect
		// sits 20 reference pixels below the frame rect.
		_mRectProcessing		=	new Rect(
										(_ScreenWidth-	_Width*_ScreenWidth/800)/2,
										(_mProgressRect.y+_mProgressRect.height+20*_ScreenHeight/480),
										(_Width*_ScreenWidth/800),
										(_Height*_ScreenHeight/480)
										);
		
		// A one-pixel texture stretched over the whole screen serves as the black backdrop.
		_BalckBgTexture					=	new Texture2D(1,1);
		_BalckBgTexture.SetPixel(1,1,	Color.black);
		_BalckBgTexture.Apply();
		
		
		
		
	}
	
	void OnGUI()
	{
		if(_isProgressRuning)
		{
			GUI.DrawTexture(	new Rect(0,0,_ScreenWidth,_ScreenHeight),_BalckBgTexture);
			
			GUI.DrawTexture(_mProgressRect,mProgressTexture[_Index]);
			
		}
	}
	
	void FixedUpdate()
	{
		
		mCounter++;
		
		// The indices advance on every fourth call, when mCounter reaches 4. The frame index wraps
		// from 11 to 0 over the 12 frames, and the processing index wraps from 2 to 0.
		if(mCounter>3)
		{
			
			_Index++;
			
			if(_Index>11)
			{
				_Index=0;
			}
			
			mCounter=0;
			
			_IndexProcessing++;
			
			if(_IndexProcessing>2)
			{
				_IndexProcessing=0;
			}
			
		}
		
		// Banners are hidden on every physics step while the flag holds, so a banner shown in the
		// meantime is hidden again within one step.
		if(_isProgressRuning)
		{
			InitializeAddHandler._GoogleBannerTopAd.HideGoogleBanner();
			InitializeAddHandler._GoogleBannerBottomAd.HideGoogleBanner();
		}
		
		
	}
	
	
	/// <summary>
	/// The percentage factor cancels out, so this returns x*Screen.width/800. For example, 240 at
	/// width 1280 gives 384.
	/// </summary>
	float ScaleX(float x){
		float fScaledFactor = (Screen.width - 800.0f) / 800.0f * 100.0f;
		float fScaled = x * fScaledFactor / 100.0f;
		return x + fScaled;
		
	}
	
	/// <summary>
	/// Same as ScaleX, using Screen.height over a 480 reference.
	/// </summary>
	float ScaleY(float y){
		
		float fScaledFactor = (Screen.height - 480.0f) / 480.0f * 100.0f;
		float fScaled = y * fScaledFactor / 100.0f;
		return y + fScaled;
		
		
	}
	
}
