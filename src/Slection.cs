/*
 * Runs the car selection screen. It reads the saved car choice and the per-car unlock flags from
 * PlayerPrefs, draws the car name, the coin count and the sound, share and settings buttons with
 * immediate-mode GUI, and plays an engine clip for each car. Update and OnGUI branch the same way
 * on two popups, so in each frame only the buy popup, the rate popup or the main screen takes
 * input and draws. GameModel.minButtonNum holds the highlighted car and is also read and written
 * outside this class. Selecting an unlocked car saves it and loads the "path" scene; selecting a
 * locked one opens the buy popup.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Slection : MonoBehaviour {
	/// <summary>
	/// Ids handed back through ButtonPressedEvent; ButtonClicked switches on them, so each button
	/// needs a distinct value.
	/// </summary>
	private const int BUTTON_ID_CARSOUND_ON = 4;
	private const int BUTTON_ID_CARSOUND_OFF = 5;
	private const int BUTTON_ID_BGSOUND_ON = 6;
	private const int BUTTON_ID_BGSOUND_OFF = 7;
	private const int BUTTON_ID_SHAREAPP = 8;
	private const int BUTTON_ID_RATE_US = 9;
	
	private GuiButton mButtonCarSoundOn;
	private GuiButton mButtonCarSoundOff;
	private GuiButton mButtonBgSoundOn;
	private GuiButton mButtonBgSoundOff;
	private GuiButton mButtonShareApp;
	private GuiButton mButtonSetting;
	/// <summary>
	/// Subject and text sent by ShareScreenshot in the Android share intent.
	/// </summary>
	string subject = "Action Game for You";
	string body = "Hi! Please download exciting 'Action' game. https://share.example/game";
	
	private Texture2D _mTextureCarNameBg;
	/// <summary>
	/// Ten car name images, picked by GameModel.minButtonNum, so that index has to stay below 10.
	/// </summary>
	private Texture2D[] _mTextureCarName = new Texture2D[10];
	
	private Rect _mRectCarNameBg;
	private Rect _mRectCarName;
	
	[SerializeField]
	private AudioClip[] _mCarSounds;
	private AudioPlayer1 _AudioPlayer;
	/// <summary>
	/// Index of the car whose clip is loaded now; Update compares it with GameModel.minButtonNum to
	/// detect a new selection.
	/// </summary>
	private int _mFirstCar;
	private bool _mCarSound;
	private bool _mBgSound;
	
	private RateusPopup _RateUsPopup;
	
	// For Lock
	public Button[] LockBttn;
	public Button[] CarRate;
	
	[SerializeField]
	private GUISkin _GuiSkin;
	private GUIStyle _SpeedStyle;
	
	private int _Coins;
	
	private BuyPopUP mBuyPopUP;
	
	private void Awake()
	{
		// Awake runs before Start, so SoundHandler and the first GUI pass already see the saved
		// car; a missing key reads as 0, the first car.
		GameModel.minButtonNum = PlayerPrefs.GetInt("SelectedCar");
	}
	
	// Use this for initialization
	void Start () 
	{
		_SpeedStyle = new GUIStyle();
		_SpeedStyle.fontSize = (int)ScaleX(33);
		
		// LoadTexture has to come before any GUI pass, because IniTializeRect reads the name board
		// size.
		LoadTexture();
		LoadButton();
		SoundHandler();
		_RateUsPopup = new RateusPopup();
		
		// For lock purpose
		for (int i = 0; i < GameModel._mLockCar.Length; i++) 
		{
			// A missing key reads as 0, which means locked; 1 means unlocked.
			GameModel._mLockCar[i] = PlayerPrefs.GetInt("Car" + i);
		}
	
		
		// The first car is forced unlocked whatever was saved, but this value is not written back
		// to PlayerPrefs.
		GameModel._mLockCar[0] = 1;
		CheckCarLock();
		InitializeAddHandler._GoogleBannerTopAd.ShowGoogleBannerAdd();
		
		_Coins = PlayerPrefs.GetInt("TotalCoins");	
		
		mBuyPopUP = new BuyPopUP();
	}

	/// <summary>
	/// Hides the rate and lock overlays of every unlocked car, so CarRate and LockBttn need at
	/// least as many entries as GameModel._mLockCar. It never turns an overlay back on, and because
	/// Update calls it each frame, a car unlocked while the screen is open loses its overlays on
	/// the next frame.
	/// </summary>
	private void CheckCarLock()
	{
		for (int i = 0; i < GameModel._mLockCar.Length; i++) 
		{
			
			if(GameModel._mLockCar[i] == 1)
			{
				CarRate[i].GetComponent<RectTransform>().gameObject.SetActive(false);
				LockBttn[i].GetComponent<RectTransform>().gameObject.SetActive(false);
			}
		}
	}
	
	private void SoundHandler()
	{
		// An object tagged AudioPlayer has to exist in the scene; without it _AudioPlayerObj is
		// null and the next line throws.
		GameObject _AudioPlayerObj = GameObject.FindGameObjectWithTag("AudioPlayer");
		_AudioPlayer = _AudioPlayerObj.GetComponent<AudioPlayer1>();
		// Music starts only when it is enabled and not already playing, so a running track is not
		// restarted.
		if(GameModel._isBGSoundEnabled && !_AudioPlayer.IsAudioPlaying)
		{
			_AudioPlayer.PlaySound();
		}
		_mFirstCar = GameModel.minButtonNum;
		// The clip is indexed by car, so _mCarSounds needs an entry for each selectable car.
		this.GetComponent<AudioSource>().clip = _mCarSounds[GameModel.minButtonNum];
		if(GameModel._isCarSoundEnabled)
		{
			this.GetComponent<AudioSource>().Play();
		}
	}
	
	private void LoadTexture()
	{
		_mTextureCarNameBg = Resources.Load<Texture2D>("Selection/carselection/Name-Board");
		
		for(int i=0;i<_mTextureCarName.Length;i++)
		{
			// File names count from 1: index 0 loads "name/1" and index 9 loads "name/10".
			_mTextureCarName[i] = Resources.Load<Texture2D>("Selection/carselection/name/"+(i+1));
		}
		
		IniTializeRect();
	}
	
	private void IniTializeRect()
	{
		float width = ScaleX(_mTextureCarNameBg.width);
		float height = ScaleY(_mTextureCarNameBg.height);
		var x = (Screen.width - width) / 2;
		// A negative y puts the top ScaleY(33) pixels of the name board above the screen edge.
		var y = -ScaleY(33); 
		
		_mRectCarNameBg = new Rect(x, y, width, height);
	}
	
	/// <summary>
	/// Each button is created at 0,0 and then moved, because its Width and Height are needed to
	/// place it. Each on/off pair shares one spot, and Update and OnGUI only handle and draw the
	/// one that matches the current flag.
	/// </summary>
	private void LoadButton()
	{
		float _X = 0;
		float _Y = 0;
		mButtonCarSoundOn = new GuiButton("Selection/carselection/sound-on", _X, _Y, BUTTON_ID_CARSOUND_ON);
		mButtonCarSoundOn.X = ScaleX(10);
		mButtonCarSoundOn.Y = Screen.height - mButtonCarSoundOn.Height - ScaleY(10);
		
		mButtonCarSoundOff = new GuiButton("Selection/carselection/sound-off", _X, _Y, BUTTON_ID_CARSOUND_OFF);
		mButtonCarSoundOff.X = ScaleX(10);
		mButtonCarSoundOff.Y = Screen.height - mButtonCarSoundOff.Height - ScaleY(10);
		
		mButtonBgSoundOn = new GuiButton("Selection/carselection/music", _X, _Y, BUTTON_ID_BGSOUND_ON);
		// The music button sits right of the car sound button, offset by its own width plus a 15
		// px gap.
		mButtonBgSoundOn.X = mButtonCarSoundOn.X + mButtonBgSoundOn.Width + ScaleX(15);
		mButtonBgSoundOn.Y = Screen.height - mButtonBgSoundOn.Height - ScaleY(10);
		
		mButtonBgSoundOff = new GuiButton("Selection/carselection/music-off", _X, _Y, BUTTON_ID_BGSOUND_OFF);
		mButtonBgSoundOff.X = mButtonCarSoundOn.X + mButtonBgSoundOff.Width + ScaleX(15);
		mButtonBgSoundOff.Y = Screen.height - mButtonBgSoundOff.Height - ScaleY(10);
		
		mButtonShareApp = new GuiButton("Selection/carselection/share-button",_X, _Y, BUTTON_ID_SHAREAPP);
		mButtonShareApp.X = Screen.width - mButtonShareApp.Width - ScaleX(10);
		mButtonShareApp.Y = Screen.height - mButtonShareApp.Height - ScaleY(10);
		
		mButtonSetting = new GuiButton("Selection/carselection/settings",_X, _Y, BUTTON_ID_RATE_US);
		// Settings sits 15 scaled pixels left of the share button, which is pinned to the
		// bottom-right corner.
		mButtonSetting.X = mButtonShareApp.X - mButtonSetting.Width - ScaleX(15);
		mButtonSetting.Y = Screen.height - mButtonSetting.Height - ScaleY(10);
		
		mButtonCarSoundOn.ButtonPressedEvent += ButtonClicked;
		mButtonCarSoundOff.ButtonPressedEvent += ButtonClicked;
		mButtonBgSoundOn.ButtonPressedEvent += ButtonClicked;
		mButtonBgSoundOff.ButtonPressedEvent += ButtonClicked;
		mButtonShareApp.ButtonPressedEvent += ButtonClicked;
		mButtonSetting.ButtonPressedEvent += ButtonClicked;
	}
	
	private void ButtonClicked(int id)
	{
		// An "on" button is shown only while its sound is enabled, so pressing it turns that sound
		// off, and the matching "off" button turns it back on.
		switch(id)
		{
			case BUTTON_ID_CARSOUND_ON: 
					GameModel._isCarSoundEnabled = false;
					this.GetComponent<AudioSource>().Stop();
					break;
			case BUTTON_ID_CARSOUND_OFF: 
					GameModel._isCarSoundEnabled = true;
					this.GetComponent<AudioSource>().Play();
					break;
			case BUTTON_ID_BGSOUND_ON: 
					GameModel._isBGSoundEnabled = false;
					_AudioPlayer.StopSound();
					break;
			case BUTTON_ID_BGSOUND_OFF: 
					GameModel._isBGSoundEnabled = true;
					_AudioPlayer.PlaySound();
					break;
			case BUTTON_ID_SHAREAPP: 
					// mIsProcessing keeps a second share from starting while the coroutine is
					// still running.
					if(!mIsProcessing)
					{
						// The coroutine is started by name, so its method has to stay named
						// ShareScreenshot.
						StartCoroutine("ShareScreenshot");
					}
					break;
			// The settings button carries this id, so pressing it opens the rate-us popup.
			case BUTTON_ID_RATE_US: 
				_RateUsPopup.IsRateUsShow = true;
					break;
		}
	}
	
	bool mIsProcessing;
	
	/// <summary>
	/// Sends text, not an image. After the end of the frame it builds an ACTION_SEND intent of type
	/// text/plain with the subject and body, then starts it from the Unity activity. In the editor
	/// the Android calls are skipped and only the flag toggles.
	/// </summary>
	public IEnumerator ShareScreenshot()
	{
		mIsProcessing = true;
		yield return new WaitForEndOfFrame();

		if(!Application.isEditor)
		{
			AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
			AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
			intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
			intentObject.Call<AndroidJavaObject>("setType","text/plain");
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TITLE"), "Share Via");
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), body);
			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			currentActivity.Call("startActivity", intentObject);
		}

		mIsProcessing = false;

	}
	
	public void SelectCar()
	{
		if(GameModel._mLockCar[GameModel.minButtonNum]==1)
		{
			// The banner is hidden and the engine sound stopped before the scene changes.
			InitializeAddHandler._GoogleBannerTopAd.HideGoogleBanner();
			this.GetComponent<AudioSource>().Stop();
			GameModel._CarSelected = GameModel.minButtonNum;
			PlayerPrefs.SetInt("SelectedCar",GameModel._CarSelected);
			Application.LoadLevel("path");
		}
		
		else
		{
			// Both the popup's own flag and GameModel._IsBuyPopUpOpen are set, and CheckValue
			// receives the locked car's index.
			mBuyPopUP.mBuyPopUpShow = true;
			GameModel._IsBuyPopUpOpen = true;
			mBuyPopUP.CheckValue(GameModel.minButtonNum);
		}
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Precedence: an open buy popup takes all input, then the rate popup, and only then the
		// main screen.
		if (!mBuyPopUP.mBuyPopUpShow) 
		{
			if (!_RateUsPopup.IsRateUsShow) 
			{
				CheckCarLock();
				// Coins are re-read every frame, so a change to TotalCoins shows without reopening
				// the screen.
				_Coins = PlayerPrefs.GetInt ("TotalCoins");
				if (GameModel._isCarSoundEnabled) {
					mButtonCarSoundOn.HandleInput ();
				}
				else {
					mButtonCarSoundOff.HandleInput ();
				}

				if (GameModel._isBGSoundEnabled) {
					mButtonBgSoundOn.HandleInput ();
				} else {
					mButtonBgSoundOff.HandleInput ();
				}
				mButtonShareApp.HandleInput ();
				mButtonSetting.HandleInput ();
				// When GameModel.minButtonNum has changed, this swaps in that car's clip once per
				// change and plays it only if car sound is on.
				if (_mFirstCar != GameModel.minButtonNum) {
					_mFirstCar = GameModel.minButtonNum;
					this.GetComponent<AudioSource> ().clip = _mCarSounds [GameModel.minButtonNum];
					if (GameModel._isCarSoundEnabled) {
						this.GetComponent<AudioSource> ().Play ();
					}
				}
				// Escape stops both sounds and returns to the main menu.
				if (Input.GetKeyDown (KeyCode.Escape)) {
					_AudioPlayer.StopSound ();
					this.GetComponent<AudioSource> ().Stop ();
					GameModel._GameState = GameModel.GameState.GameMenu;
					Application.LoadLevel ("MainMenu");
				}
		} 
		else 
		{
			_RateUsPopup.HandleInput();
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				// Here Escape only closes the rate popup; the scene stays.
				_RateUsPopup.IsRateUsShow = false;
			}
		}
		}
		else
		{
			mBuyPopUP.Update();
		}
	}
	
	
	//GUI Render Methords
	private void OnGUI() 
	{		
		// Nothing is drawn while GameModel._GameScene still holds its enum default.
		if(GameModel._GameScene == default(GameModel.GameScene))
		{
			return;
		}
		if(!mBuyPopUP.mBuyPopUpShow)
		{
			if(!_RateUsPopup.IsRateUsShow)
			{
				GUI.DrawTexture(_mRectCarNameBg,_mTextureCarNameBg);
	
				// The name image is centered horizontally: at 1600 px wide, a 200 px image scales
				// to 400 px and x becomes 600.
				float width = ScaleX(_mTextureCarName[GameModel.minButtonNum].width);
				float height = ScaleY(_mTextureCarName[GameModel.minButtonNum].height);
				float x = (Screen.width - width) / 2;
				float y = ScaleY(48); 
		
				GUI.DrawTexture( new Rect(x, y, width, height),_mTextureCarName[GameModel.minButtonNum]);

				if(GameModel._isCarSoundEnabled)
				{
					mButtonCarSoundOn.OnGui();
				}
				else
				{
					mButtonCarSoundOff.OnGui();
				}
					
				if(GameModel._isBGSoundEnabled)
				{
					mButtonBgSoundOn.OnGui();
				}
				else
				{
					mButtonBgSoundOff.OnGui();
				}
				
				mButtonShareApp.OnGui();
				mButtonSetting.OnGui();
				
				GUI.skin = _GuiSkin;
				
				string _CoinScore = GetTextFromInt(_Coins);
				Vector2 TextSize = _SpeedStyle.CalcSize(new GUIContent(_CoinScore));
				// The label's left edge sits at the horizontal center, so the text extends right
				// of center.
				x = Screen.width / 2;
				y = Screen.height  - ScaleY(34);
				GUI.Label(new Rect(x, y, TextSize.x, TextSize.y), "<color=Black> -"+_CoinScore+"</color>", _SpeedStyle);
				
				// The banner show call repeats on every GUI pass, in all three branches.
				InitializeAddHandler._GoogleBannerTopAd.ShowGoogleBannerAdd();
			}
			else
			{
				_RateUsPopup.OnGui();
				InitializeAddHandler._GoogleBannerTopAd.ShowGoogleBannerAdd();
			}
		}
		else
		{
			mBuyPopUP.Draw();
			InitializeAddHandler._GoogleBannerTopAd.ShowGoogleBannerAdd();
		}
	}
	
	/// <summary>
	/// Zero-pads the coin count: 7 gives "007", 42 gives "042" and 1234 gives "01234". Three
	/// digits, and five or more, come back unchanged.
	/// </summary>
	private string GetTextFromInt(int score)
	{
		string str =  ""+score;
		
		if(str.Length <= 3)
		{
			if(str.Length == 1)
			{
				str = "00"+str;
			}
			else if(str.Length == 2)
			{
				str = "0"+str;
			}
			else if(str.Length == 3)
			{
				str = ""+str;
			}
		}
		else if(str.Length == 4)
		{
			str = "0"+str;
		}
		
		return str;
	}
	
	/// <summary>
	/// Scales a value laid out for an 800 px wide screen by Screen.width/800: at 800 it returns x,
	/// at 1600 it returns 2x, and at 400 it returns half of x.
	/// </summary>
	private float ScaleX(float x)
	{
		float _ScaleH = ((Screen.width - 800.0f) / 800.0f) * 100;;
		float _Offset = (x * _ScaleH) / 100;
		
		return (x + _Offset);
	}
	
	/// <summary>
	/// The same scaling against a 480 px height: at 960 px high, ScaleY(10) returns 20.
	/// </summary>
	private float ScaleY(float y)
	{
		float _ScaleV = ((Screen.height - 480.0f) / 480.0f) * 100;
		float _Offset = (y * _ScaleV) / 100;
		
		return (y + _Offset);
	}
}
