/*
 * Runs the main menu scene with Unity's immediate-mode GUI. Start finds the menu audio player,
 * loads the textures and builds seven GuiButtons. Update plays an intro animation while
 * GameModel._GameState is GameMenu, then passes input to the buttons, or to the rate popup while
 * it is shown. OnGUI draws the screen that the shared game state selects. The intro is a chain of
 * boolean flags: the title drops in; play, store and score slide in from the right; share, help,
 * about and like rise from the bottom; then the truck drops and its lights pulse. Clicks reach
 * ButtonClicked by id, and all positions are given for an 800x480 layout and scaled to the screen.
 */
using UnityEngine;
using System.Collections;

public class Mainmenu : MonoBehaviour {

	/// <summary>
	/// LoadButton pairs these ids with button slots in this order, so texture Buttons/(i+1) gets
	/// the i-th id. ButtonClicked matches on the same values.
	/// </summary>
	const int BUTTON_ID_PLAY = 1;
	const int BUTTON_ID_STORE = 2;
	const int BUTTON_ID_SCORE = 3;
	const int BUTTON_ID_HELP = 4;
	const int BUTTON_ID_ABOUT = 5;
	const int BUTTON_ID_LIKE = 6;
	const int BUTTON_ID_SHARE = 7;
		
	private Texture2D _mTextureBg;
	private Rect _mRectBg;
	private Texture2D _mTextureGameName;
	private Rect _mRectGameName;
	/// <summary>
	/// Intro step flags. Each one is set when the previous step ends or passes a threshold, and it
	/// clears itself when its element reaches its resting place.
	/// </summary>
	private bool _mMoveTitle = true;
	private Rect _mRectTruck;
	private Texture2D _mTextureAbout;
	private Rect _mRectAbout;
	private Texture2D _mTextureHelp;
	private Rect _mRectHelp;
	private MainMenuAudioPlayer _AudioPlayer;
	private RateusPopup _RateUsPopup;

	private string subject =  "Action Game for You";
	private string body = "Hi! Please download exciting 'Action' game. https://share.example/action-game";
	/// <summary>
	/// True while ShareScreenshot runs, so a second share click does not start another coroutine.
	/// </summary>
	private bool mIsProcessing = false;

	private GuiButton[] mMenuButton = new GuiButton[7];

	private bool _MovePlayBtn;
	private bool _MoveStoreBtn;
	private bool _MoveScoreBtn;
	private bool _MoveShareBtn;
	private bool _MoveHelpBtn;
	private bool _MoveAboutBtn;
	private bool _MoveFbBtn;
	private bool _MoveTruck = false;
	private int _mTruckImg;
	private bool _mTruckAnnim = false;
	private int truckimgCounter = 0;
	private int updateCount;
	private Texture2D[] _mTextureTruck = new Texture2D[1];
	/// <summary>
	/// Alpha of the truck lights. OnGUI moves it back and forth between 0 and 1.
	/// </summary>
	private float _mLightShine = 1.0f;

	private bool _ShineInc = false;
	private bool _ShowLight;
	/// <summary>
	/// Both light slots load the same texture and differ only in position.
	/// </summary>
	private Texture2D[] _mTextureTruckLight = new Texture2D[2];
	private Rect[] _mRectTruckLight = new Rect[2];

	// Use this for initialization
	void  Start (){
		GameObject audioPlayerHandle = GameObject.FindGameObjectWithTag("MainMenuAudioPlayer");
		_AudioPlayer = (MainMenuAudioPlayer)audioPlayerHandle.GetComponent("MainMenuAudioPlayer");
		
		// Music starts only when enabled and not already playing, so coming back to the menu does
		// not restart it.
		if(GameModel._isBGSoundEnabled == true && _AudioPlayer.IsAudioPlaying == false) {
			_AudioPlayer.PlaySound();
		}
				
		_RateUsPopup = new RateusPopup();		
		// SetPosition, called at the end of LoadTexture, reads texture sizes, so the textures must
		// load before any rect is built.
		LoadTexture();
		LoadButton();
	}	
	private void  LoadTexture (){
		_mTextureBg = (Texture2D)Resources.Load("Mainmenu/bg");		
		_mTextureGameName = (Texture2D)Resources.Load("Mainmenu/Name");
		_mTextureAbout = (Texture2D)Resources.Load("Mainmenu/About");
		_mTextureHelp = (Texture2D)Resources.Load("Mainmenu/help");

		for (int i = 0; i < _mTextureTruck.Length; i++)
			_mTextureTruck[i] = (Texture2D)Resources.Load("Mainmenu/" + "Truck/" + (i + 1));

		for (int i = 0; i < _mTextureTruckLight.Length; i++)
			_mTextureTruckLight[i] = (Texture2D)Resources.Load("Mainmenu/" + "Truck/" + "Light");

		SetPosition();
	}
	void SetPosition()
	{
		float MultipleX = ScaleX(_mTextureBg.width);
		float MultipleY = ScaleY(_mTextureBg.height);
		_mRectBg = new Rect(0,0,Screen.width,Screen.height);			

		MultipleX=ScaleX(_mTextureGameName.width);
		MultipleY=ScaleY(_mTextureGameName.height);
		// The title is centred horizontally and starts one scaled height above the screen; Update
		// drops it until y is no longer negative.
		_mRectGameName = new Rect((Screen.width-MultipleX)/2,-MultipleY,MultipleX,MultipleY);

		MultipleX=ScaleX(_mTextureTruck[0].width);
		MultipleY=ScaleY(_mTextureTruck[0].height);
		// The truck starts above the screen at layout x 366 and drops in Update until it reaches
		// layout y 148.
		_mRectTruck = new Rect(ScaleX(366),-MultipleY,MultipleX,MultipleY);
		
		_mRectAbout = new Rect(0,0,Screen.width, Screen.height);
		_mRectHelp = new Rect(0,0,Screen.width, Screen.height);
	
		MultipleX=ScaleX(_mTextureTruckLight[0].width);
		MultipleY=ScaleY(_mTextureTruckLight[0].height);
		_mRectTruckLight [0] = new Rect(ScaleX(400),ScaleY(140),MultipleX,MultipleY);

		MultipleX=ScaleX(_mTextureTruckLight[1].width);
		MultipleY=ScaleY(_mTextureTruckLight[1].height);
		_mRectTruckLight [1] = new Rect(ScaleX(455),ScaleY(140),MultipleX,MultipleY);
	}
	
	private void  LoadButton (){
		int[] lButtonId = new int[7] {BUTTON_ID_PLAY, BUTTON_ID_STORE,BUTTON_ID_SCORE, BUTTON_ID_HELP,BUTTON_ID_ABOUT,BUTTON_ID_LIKE,BUTTON_ID_SHARE};
		for(int i=0;i<mMenuButton.Length;i++){
			// Buttons are built at (0,0); SetButtonPosition then gives them their off-screen start
			// positions.
			mMenuButton[i] = new GuiButton("Mainmenu/Buttons/"+(i+1), 0, 0, lButtonId[i]);
			mMenuButton[i].ButtonPressedEvent += new GuiButton.ButtonPressed(ButtonClicked);
		}
		SetButtonPosition();
	}
	
	private void  SetButtonPosition (){
		float X = 0;
		float Y = 0;
		for(int i = 0; i < mMenuButton.Length; i++){
			
			
			// The first three buttons start one width past the right edge, at layout rows 121, 210
			// and 299. The rest start at the bottom edge at layout x 98, 178, 258 and 18, so share
			// (index 6) is the leftmost.
			if(i == 0){
				X = Screen.width + mMenuButton[i].Width;
				Y = ScaleY(121);
			}else if(i == 1){
				Y = ScaleY(210);
				X = Screen.width + mMenuButton[i].Width;
			}else if(i == 2){
				Y = ScaleY(299);
				X = Screen.width + mMenuButton[i].Width;
			}else if(i == 3){
				Y = Screen.height ;
				X = ScaleX(98);
			}else if(i == 4){
				Y = Screen.height ;
				X = ScaleX(178);
			}else if(i == 5){
				Y =  Screen.height ;
				X = ScaleX(258);
			}else{
				Y =  Screen.height ;
				X = ScaleX(18);
			}
			
			mMenuButton[i].X = X;
			mMenuButton[i].Y = Y;
		}
	}
	
	/// <summary>
	/// Receives the id of whichever GuiButton raised ButtonPressedEvent.
	/// </summary>
	private void  ButtonClicked ( int id  ){
		switch(id){

		case BUTTON_ID_PLAY:					
			InitializeAddHandler._GoogleBannerTopAd.HideGoogleBanner();
			_AudioPlayer.StopSound();
			// Carries the saved car choice into the shared index before loading the selection
			// scene.
			GameModel.minButtonNum = PlayerPrefs.GetInt("SelectedCar");
			Application.LoadLevel("SelectionScene");		
			break;
		case BUTTON_ID_STORE:
			string url = "http://games-store.example/UC.ASPX?type=2";
			Application.OpenURL(url);		
			break;
			
		case BUTTON_ID_SCORE:
			// Score, help and about load no scene; they only change the shared state that Update
			// and OnGUI switch on.
			GameModel._GameState = GameModel.GameState.GameScore;
			break;
			
		case BUTTON_ID_HELP:
			InitializeAddHandler._GoogleBannerTopAd.HideGoogleBanner();
			InitializeAddHandler._GoogleBannerBottomAd.HideGoogleBanner();
			GameModel._GameState = GameModel.GameState.Gamehelp;
			break;
			
		case BUTTON_ID_ABOUT:
			InitializeAddHandler._GoogleBannerTopAd.HideGoogleBanner();
			InitializeAddHandler._GoogleBannerBottomAd.HideGoogleBanner();
			GameModel._GameState = GameModel.GameState.GameAbout;
			break;
		case BUTTON_ID_LIKE:
			Application.OpenURL("https://www.facebook.com/pages/Example-Game-Studio/000000000000000");			
			break;
		case BUTTON_ID_SHARE:
			// The banners are hidden even if a share is already running.
			if(!mIsProcessing)
				StartCoroutine("ShareScreenshot");
			InitializeAddHandler._GoogleBannerTopAd.HideGoogleBanner();
			InitializeAddHandler._GoogleBannerBottomAd.HideGoogleBanner();
			break;
		}
	}	
	
	
	/// <summary>
	/// Waits for the end of the frame. Outside the editor it then builds an Android ACTION_SEND
	/// text intent with the subject and body, and starts it from the Unity player's current
	/// activity. mIsProcessing stays true across the whole span.
	/// </summary>
	public IEnumerator ShareScreenshot()
	{
		mIsProcessing = true;
		yield return new WaitForEndOfFrame();
			
			if(!UnityEngine.Application.isEditor)
			{
				
				AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
				AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
				intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
				intentObject.Call<AndroidJavaObject>("setType", "text/plain");
				intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TITLE"), "Share Via");
				
				
				intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
				intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), body);
				
				AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
				
				currentActivity.Call("startActivity",intentObject);
			}
		mIsProcessing = false;	
	}	
	
	
	private void  Update (){
		switch(GameModel._GameState){
		case GameModel.GameState.GameMenu:		
			// While the rate popup is shown, the intro freezes and Escape only closes the popup.
			if(_RateUsPopup.IsRateUsShow == false){				
				if(_mMoveTitle == true)	 {		
					// The title moves down 20 layout units per frame; once y reaches 0 or more it
					// stops and the play button starts.
					if(_mRectGameName.y < 0)		{
						_mRectGameName.y += ScaleY(20);				
					} else {
						_mMoveTitle = false;
						_MovePlayBtn = true;
					}
				}		
				
				if(_MovePlayBtn){
					if(mMenuButton[0].X> ScaleX(85)){
						mMenuButton[0].X -= ScaleX(30);
					}else		{
						_MovePlayBtn = false;
					}
					
					// Store starts as soon as play passes layout x 920, so the buttons move
					// together. On an 800-wide screen play starts at 800 plus its width; after one
					// 30-unit step it is below 920 if it is narrower than 150, so store starts on
					// the first frame.
					if(mMenuButton[0].X < ScaleX(920))
						_MoveStoreBtn = true;	
				}
				
				if(_MoveStoreBtn){
					if(mMenuButton[1].X> ScaleX(85)){
						mMenuButton[1].X -= ScaleX(30);
					}else		{
						_MoveStoreBtn = false;
					}
					
					if(mMenuButton[1].X < ScaleX(920))
						_MoveScoreBtn = true;	
				}
				

				if(_MoveScoreBtn){
					// Unlike play and store, score must fully arrive at x 85 before share starts.
					if(mMenuButton[2].X > ScaleX(85))
						mMenuButton[2].X -= ScaleX(30);
					else{
						_MoveScoreBtn = false;					
						_MoveShareBtn = true;
					}
				}
				
				if(_MoveShareBtn){
					// Bottom buttons rise 20 units per frame to layout y 389. The next one starts
					// once this one's top is more than half its height above the bottom edge.
					if(mMenuButton[6].Y>ScaleY(389))
						mMenuButton[6].Y -= ScaleY(20);
					else{
						_MoveShareBtn = false;
					}					
					if(mMenuButton[6].Y  <Screen.height-mMenuButton[6].Height/2)
						_MoveHelpBtn = true;
				}
				
				if(_MoveHelpBtn){
					if(mMenuButton[3].Y>ScaleY(389))
						mMenuButton[3].Y -= ScaleY(20);
					else{
						_MoveHelpBtn = false;
					}					
					if(mMenuButton[3].Y  <Screen.height-mMenuButton[3].Height/2)
						_MoveAboutBtn = true;
				}
				
				if(_MoveAboutBtn){
					if(mMenuButton[4].Y>ScaleY(389))
						mMenuButton[4].Y -= ScaleY(20);
					else{
						_MoveAboutBtn = false;
					}
					
					if(mMenuButton[4].Y  <Screen.height-mMenuButton[4].Height/2)
					{
						_MoveFbBtn = true;
					}
				}
				
				if(_MoveFbBtn){
					if(mMenuButton[5].Y>ScaleY(389))
						mMenuButton[5].Y -= ScaleY(20);
					else{
						_MoveFbBtn = false;		
						_MoveTruck = true;
					}
				}
				
				if(_MoveTruck){
					// The truck drops until layout y 148, then the lights are switched on.
					if(_mRectTruck.y < ScaleY(148))					
						_mRectTruck.y += ScaleY(20);
					else{
						_MoveTruck = false;		
						_ShowLight = true;
					}
				}
				
				
				// Buttons take input on every menu frame, even while they are still moving.
				for(int i=0;i<mMenuButton.Length;i++){
					mMenuButton[i].HandleInput();
				}
				
				// Escape leaves for the Pramotion scene only after more than five menu frames.
				// Help, about and score reset the counter, so the count starts again when the menu
				// returns.
				updateCount ++;
				if(updateCount > 5)
					if(Input.GetKeyDown(KeyCode.Escape))
					{	
						InitializeAddHandler._GoogleBannerTopAd.HideGoogleBanner();
						InitializeAddHandler._GoogleBannerBottomAd.HideGoogleBanner();
						Application.LoadLevel("Pramotion");
					}
			}else{
				if(Input.GetKeyDown(KeyCode.Escape))
					_RateUsPopup.IsRateUsShow = false;	
				_RateUsPopup.HandleInput();
			}			
		break;
		case GameModel.GameState.Gamehelp:
			updateCount = 0;
			if(Input.GetKeyDown(KeyCode.Escape))
				GameModel._GameState = GameModel.GameState.GameMenu;
			break;
		case GameModel.GameState.GameAbout:
			updateCount = 0;
			if(Input.GetKeyDown(KeyCode.Escape))
				GameModel._GameState = GameModel.GameState.GameMenu;
			break;
		case GameModel.GameState.GameScore:
			updateCount = 0;
			break;
		}		
	}
	
	private void  OnGUI (){
		switch(GameModel._GameState){
		case GameModel.GameState.GameMenu:			
			if(_RateUsPopup.IsRateUsShow == false){
				// Alpha falls by 0.02 until it is no longer positive, then rises until it reaches
				// 1, and repeats; one half-cycle is about 50 steps. Steps happen per OnGUI call,
				// which Unity may make more than once a frame.
				if(_ShineInc == false){
					if(_mLightShine>0)
						_mLightShine -= 0.02f;
					else
						_ShineInc = true;
				}
				if(_ShineInc == true){
					if(_mLightShine<1)
						_mLightShine += 0.02f;
					else
						_ShineInc= false;
				}
				GUI.DrawTexture(_mRectBg , _mTextureBg);
				GUI.DrawTexture(_mRectGameName, _mTextureGameName);	
				for(int i=0;i<mMenuButton.Length;i++){
					mMenuButton[i].OnGui();
				}
				
				
				GUI.DrawTexture(_mRectTruck ,_mTextureTruck[_mTruckImg] );
				// GUI.color is saved and restored so only the lights get the pulsing alpha.
				Color color  = GUI.color;
				Color fcol = GUI.color;
				fcol.a = _mLightShine;
				GUI.color = fcol;
				
				if(_ShowLight)
				{
					GUI.DrawTexture(_mRectTruckLight [0],_mTextureTruckLight[0]);
					GUI.DrawTexture(_mRectTruckLight [1],_mTextureTruckLight[1]);
				}
				GUI.color = color;
				
				InitializeAddHandler._GoogleBannerTopAd.ShowGoogleBannerAdd();
			}else{
				_RateUsPopup.OnGui();
				InitializeAddHandler._GoogleBannerTopAd.ShowGoogleBannerAdd();
				}
			break;
		case GameModel.GameState.GameAbout:
			GUI.DrawTexture(_mRectAbout,_mTextureAbout);
			InitializeAddHandler._GoogleBannerTopAd.ShowGoogleBannerAdd();
			break;
		case GameModel.GameState.Gamehelp:
			GUI.DrawTexture(_mRectHelp,_mTextureHelp);
			InitializeAddHandler._GoogleBannerTopAd.ShowGoogleBannerAdd();
			break;
		}
	}
	/// <summary>
	/// Returns x·W/800 for screen width W. For example, with W = 1280, x = 366 gives 366 +
	/// 366·60/100 = 585.6.
	/// </summary>
	private float  ScaleX ( float x  ){
		float mulBy=(Screen.width-800f)/800f*100f;
		float add=x*mulBy/100f;
		return x+add;
	}
	
	/// <summary>
	/// Returns y·H/480. For example, with H = 720, y = 140 gives 140 + 140·50/100 = 210.
	/// </summary>
	private float  ScaleY ( float y  ){
		float mulBy=(Screen.height-480f)/480f*100f;
		float add=y*mulBy/100f;
		return y+add;
	}
}
