/*
 * Draws a full-screen rate-us popup for its owner. The owner sets IsRateUsShow, calls HandleInput
 * from Update and calls OnGui from OnGUI; both do nothing while the popup is hidden. A star blinks
 * between two textures. One button opens the store page for InitializeAddHandler.mPackageName, the
 * other opens a feedback email, and both store 1000 under "rate".
 */
using UnityEngine;

public class RateusPopup {
	private Texture2D[] _TextureStar = new Texture2D[2];	
	private Texture2D _TexturePopup;
	private Texture2D _BlackBg;
	
	private GuiButton _ButtonLike;
	private GuiButton _ButtonSuggestion;
	private Rect _RectPopup;	
	private Rect _RectStar;
	private int _StarIndex;
		
	/// <summary>
	/// Screen size is captured once here; the overlay and the popup keep these dimensions.
	/// </summary>
	private int _ScreenWidth;
	private int _ScreenHeight;
	private bool _isRateUsPopupShow;
	private int updatecount;
	
	public RateusPopup(){
		_ScreenWidth=Screen.width;
		_ScreenHeight=Screen.height;
		
		_TexturePopup = Resources.Load("rateus/bg", typeof(Texture2D)) as Texture2D;
		for(int i = 0 ; i < 2 ; i++){
			_TextureStar[i] = Resources.Load("rateus/star"+(i+1), typeof(Texture2D)) as Texture2D;
		}
		// A 1x1 texture that is stretched over the screen as a backdrop.
		_BlackBg = new Texture2D(1 ,1);
		_BlackBg.SetPixel(1,1,Color.black);
		_BlackBg.Apply ();
			
		float mWidth = _ScreenWidth;
		float mHeight = _ScreenHeight;
		
		// The popup spans the whole screen, so both offsets are 0.
		float mX=(_ScreenWidth-mWidth)/2f;
		float mY=(_ScreenHeight-mHeight)/2f;
		
		_RectPopup=new Rect (mX,mY,mWidth,mHeight);
	
		mWidth = ScaleX(_TextureStar[0].width);
		mHeight = ScaleY(_TextureStar[0].height);		
		
		mX=ScaleX(390);
		mY=ScaleY(140);
		

		_RectStar = new Rect(mX,mY,mWidth,mHeight);
		
		// Both buttons use id 1; each has its own handler, so the id is never read.
		_ButtonLike = new GuiButton("rateus/1",320,350, 1);
		_ButtonSuggestion = new GuiButton("rateus/2",550,350,1);
		_ButtonLike.ButtonPressedEvent += new GuiButton.ButtonPressed(ButtonLikeCliked);
		_ButtonSuggestion.ButtonPressedEvent += new GuiButton.ButtonPressed(ButtonSuggestionClick);
	}
		
	public bool IsRateUsShow{
		get{
			return _isRateUsPopupShow;
		}
		set{
			_isRateUsPopupShow=value;
		}
	}
	
	private void  ButtonLikeCliked ( int id  ){
		PlayerPrefs.SetInt("rate",1000);
		string urlPath = string.Empty;					
		urlPath = ("market://details?id="+InitializeAddHandler.mPackageName);
		Application.OpenURL(urlPath);	
	}
	
	private void  ButtonSuggestionClick ( int id  ){
		PlayerPrefs.SetInt("rate",1000);
		SendEmail();
	}
	
	private void  SendEmail (){
		string email = "support@game-studio.example";
		string subject = MyEscapeURL("Feedback for Jumping Hill Climb (A)");
		string body = MyEscapeURL("");
		Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
	}
	
	private string  MyEscapeURL ( string url  ){
		// EscapeURL turns spaces into '+'. They are replaced with %20 so the mailto subject shows
		// real spaces.
		return WWW.EscapeURL(url).Replace("+","%20");
	}
	
	public void  HandleInput (){
		if(_isRateUsPopupShow){	
			updatecount ++;
			// The star flips every 15 calls; at 60 calls a second that is four flips a second.
			if(updatecount >= 15){
				updatecount = 0;
				if(_StarIndex == 0)
					_StarIndex = 1;
				else
					_StarIndex = 0;
			}
			_ButtonLike.HandleInput();
			_ButtonSuggestion.HandleInput();
		}
	}
	
	public void  OnGui (){
		if(_isRateUsPopupShow){
			GUI.DrawTexture(new Rect(0,0,_ScreenWidth, _ScreenHeight),_BlackBg);
			GUI.DrawTexture(_RectPopup,_TexturePopup);	
			GUI.DrawTexture(_RectStar ,_TextureStar[_StarIndex]);
			_ButtonLike.OnGui();
			_ButtonSuggestion.OnGui();
		}
	}
	
	private float ScaleX(float x)
	{
		float mulBy=(Screen.width-800f)/800f*100f;
		float add=x*mulBy/100f;
		return (x+add);
	}
	
	private float ScaleY(float y)
	{
		float mulBy=(Screen.height-480)/480f*100;
		float add=y*mulBy/100f;
		return y+add;
	}
	
}
