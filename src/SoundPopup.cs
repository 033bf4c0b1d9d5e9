/*
 * Shows the start-up sound choice over the dimmed main menu background while the game state is
 * GameSoundPopUp. Start loads textures, scales the popup and its two buttons from an 800x480
 * layout to the screen, and wires both buttons to ButtonClicked. A choice writes the sound flags
 * into GameModel. ShowRateUsPopup then uses a counter kept in PlayerPrefs under "rate" to either
 * switch to the rate popup or move the state to GameMenu. Update routes input, and OnGUI
 * draws, to the sound popup or the rate popup depending on IsRateUsShow.
 */
using UnityEngine;

public class SoundPopup : MonoBehaviour 
{
	private const int BUTTON_ID_OK = 1;
	private const int BUTTON_ID_NO = 2;
	private const int ADD_BUTTON_ID = 8;
	private Texture2D _TexturePopup;
	private Texture2D _mainMenuBg;
	private Texture2D blackTexture;
	private int _ScreenWidth;
	private int _ScreenHeight;
	private Rect _RectPopup;
	private GuiButton mButtonSoundOk;
	private GuiButton mButtonSoundNo;
	private GuiButton mAddButton;
	private MainMenuAudioPlayer _AudioPlayer;
	private RateusPopup _RateUsPopup;
	/// <summary>
	/// Starts at 1 so that, with no saved "rate" key, the first choice counts as the first run.
	/// </summary>
	private int _RateusCount = 1;
	
	private void Start () 
	{
        _ScreenWidth = Screen.width;
        _ScreenHeight = Screen.height;        
		_mainMenuBg = Resources.Load("Mainmenu/bg") as Texture2D;
		_TexturePopup = Resources.Load("SoundPopUp/bg") as Texture2D;
		float w = ScaleX(_TexturePopup.width);
		float h = ScaleY(_TexturePopup.height);
		// Centres the popup. The OK button sits 30 scaled units in from its left edge and 20 up
		// from its bottom, and No mirrors it on the right at the same height.
		_RectPopup = new Rect((Screen.width - w) / 2.0f,(Screen.height - h) / 2.0f,w,h);
		mButtonSoundOk = new GuiButton("SoundPopUp/1",0.0f,450.0f,BUTTON_ID_OK);
		mButtonSoundOk.X = _RectPopup.x + ScaleX(30.0f);
		mButtonSoundOk.Y = _RectPopup.y + h - mButtonSoundOk.Height - ScaleY(20.0f);
		mButtonSoundNo = new GuiButton("SoundPopUp/2",328.0f,450.0f,BUTTON_ID_NO);
		mButtonSoundNo.X = _RectPopup.x + w - mButtonSoundNo.Width - ScaleX(30.0f); 
		mButtonSoundNo.Y = mButtonSoundOk.Y;
		
		mButtonSoundOk.ButtonPressedEvent += new GuiButton.ButtonPressed(ButtonClicked);
		mButtonSoundNo.ButtonPressedEvent += new GuiButton.ButtonPressed(ButtonClicked);
		// A 1x1 black texture stretched over the whole screen in OnGUI gives the dimming layer.
		blackTexture = new Texture2D(1,1);
		blackTexture.SetPixel(0,0,Color.black);
		blackTexture.Apply();		
		 
        // Expects an object tagged MainMenuAudioPlayer in the scene; otherwise audioPlayerHandle is
        // null and the next line throws.
        GameObject audioPlayerHandle = GameObject.FindGameObjectWithTag("MainMenuAudioPlayer");
		_AudioPlayer = audioPlayerHandle.GetComponent<MainMenuAudioPlayer>();
		
		_RateUsPopup = new RateusPopup();
		
		InitializeAddHandler._GoogleBannerTopAd.ShowGoogleBannerAdd();
		
		SetAddButton();
	}
	
    private void SetAddButton()
    {
        mAddButton = new GuiButton("SoundPopUp/AD", 0.0f, 0.0f, ADD_BUTTON_ID);
        // Centres horizontally: the button width is already scaled to the screen.
        mAddButton.X = (Screen.width - mAddButton.Width) / 2.0f;
        mAddButton.Y = ScaleY(10.0f);
        mAddButton.ButtonPressedEvent +=new GuiButton.ButtonPressed(Add_ButtonPressedEvent);
    }
    private void Add_ButtonPressedEvent(int id)
    {
        switch(id)
        {
            case ADD_BUTTON_ID:
                  Application.OpenURL("http://www.apps.example/links/goto_app.aspx?platform=wp");
                break;
        } 
    }
    
	private void ButtonClicked(int id)
	{
		switch(id)
		{
			case BUTTON_ID_OK:
                GameModel._isBGSoundEnabled = true;
                GameModel._isCarSoundEnabled = true;
                // Starts the menu music only if it is not already playing, so choosing OK never
                // restarts it.
                if(!_AudioPlayer.IsAudioPlaying)
                {
                    _AudioPlayer.PlaySound();
                }				
				break;
			case BUTTON_ID_NO:
                GameModel._isBGSoundEnabled = false;
                GameModel._isCarSoundEnabled = false;
				break;
		}
		// Both choices fall through to the rate check, so this screen is left whichever button was
		// pressed.
		ShowRateUsPopup();
	}
	
	private void ShowRateUsPopup()
	{
		if(PlayerPrefs.HasKey("rate"))
		{
			_RateusCount = PlayerPrefs.GetInt("rate");
		}
		// The rate popup appears only for saved values 2 to 999. On the very first run the value
		// is 1, so the else branch stores 2 and opens the menu; on the next run 2 shows the popup
		// and stores 3. Each pass adds one either way, so from 1000 on the menu opens directly.
		if(_RateusCount > 1 && _RateusCount < 1000)
		{
			_RateusCount = _RateusCount + 1;
			PlayerPrefs.SetInt("rate",_RateusCount);
            _RateUsPopup.IsRateUsShow = true;
		}
		else
		{
			_RateusCount = _RateusCount + 1;
			PlayerPrefs.SetInt("rate",_RateusCount);
            GameModel._GameState= GameModel.GameState.GameMenu;
		}
	}
	
	private void Update()
	{
        if(GameModel._GameState == GameModel.GameState.GameSoundPopUp)
        {
            if(!_RateUsPopup.IsRateUsShow)
            {
				mButtonSoundOk.HandleInput();
                mButtonSoundNo.HandleInput();
                // Escape here turns both sounds on without leaving the popup.
                if(Input.GetKeyDown(KeyCode.Escape))
                {
                    GameModel._isBGSoundEnabled = true;
                    GameModel._isCarSoundEnabled = true;  
                }
            }
            else
            {
                // Escape on the rate popup closes it and goes straight to the menu before the
                // popup's own input is handled.
                if(Input.GetKeyDown(KeyCode.Escape))
                {
                   _RateUsPopup.IsRateUsShow = false;
                   GameModel._GameState = GameModel.GameState.GameMenu;
                }
                _RateUsPopup.HandleInput();
            }
		}
	}
	
	private void OnGUI()
	{
        if(GameModel._GameState == GameModel.GameState.GameSoundPopUp)
        {
            GUI.DrawTexture(new Rect(0.0f,0.0f,_ScreenWidth,_ScreenHeight),_mainMenuBg);
            // The previous GUI colour is saved and restored so that only the black layer is drawn
            // at 80% alpha.
            Color tempColor = GUI.color;
            GUI.color = new Color(tempColor.r,tempColor.g,tempColor.b,0.8f);
            GUI.DrawTexture(new Rect(0.0f,0.0f,_ScreenWidth,_ScreenHeight),blackTexture);
            GUI.color = tempColor; 
            if(!_RateUsPopup.IsRateUsShow)
            {
				GUI.DrawTexture(_RectPopup,_TexturePopup);
			    mButtonSoundOk.OnGui();
			    mButtonSoundNo.OnGui();
            }
            else
            {
                _RateUsPopup.OnGui();
            }
		}   
	}
			
	/// <summary>
	/// Scales a size laid out for an 800-pixel width: the result equals x * Screen.width / 800. For
	/// example, 30 on a 1600-wide screen gives scaleOfX 100, so 30 + 30 = 60.
	/// </summary>
	private float ScaleX(float x)
	{
		float scaleOfX = ((Screen.width - 800) / 800.0f) * 100.0f;
		float scaleXVal = (x * scaleOfX)/100.0f;
		return x + scaleXVal;
	}
	
	/// <summary>
	/// Same as ScaleX for heights against 480, so 20 on a 720-high screen gives scaleOfY 50 and
	/// returns 30.
	/// </summary>
	private float ScaleY(float y)
	{
		float scaleOfY = ((Screen.height - 480) / 480.0f) * 100.0f;
		float scaleYVal = (y * scaleOfY)/100.0f;
		return y + scaleYVal;
	}
}
