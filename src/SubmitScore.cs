/*
 * Shows a score-submission popup over the game-over screen, drawn with immediate-mode GUI. In it
 * the player edits a name with the on-screen keyboard, picks a country from a scrolling list, and
 * sends the score to a web service. Start loads textures, sizes rects to the screen, reads the
 * comma-separated country list and stored preferences, and fetches the country name and flag over
 * HTTP. Update routes input and OnGUI draws; both pick one of three modes from
 * _isCountryListShowing and _isAlerShowing. The submit reply is parsed into the alert text, and OK
 * then loads the game-over scene.
 */
using UnityEngine;
using System.Collections;
using System.Linq;



public class SubmitScore : MonoBehaviour
{
	/// <summary>
	/// Ids given to each GuiButton and handed back to ButtonClicked, which switches on them.
	/// </summary>
	private const int                BUTTON_ID_EDITNAME    = 1;
	private const int                BUTTON_ID_EDITCOUNTRY = 2;
	private const int                BUTTON_ID_SUBMIT      = 3;
	private const int                BUTTON_ID_OK          = 4;

	[SerializeField]
	private TextAsset _TextAsset;
	private Texture2D _TextureBg;
	private Texture2D _TexturePopup;
	private Texture2D _TextureFlagThumb;
	private Texture2D _TextureAlertPopup;
	private Texture2D _TextureFlag;

	/// <summary>
	/// "Not Found" is a placeholder that blocks submitting and is treated as having no country.
	/// </summary>
	private string mPlayerName   = "Not Found"; 
	private string mCountryName = "Not Found"; 

	private Rect _RectPopup;
	private Rect _RectFlag;
	private Rect _RectAlertPopup;

	/// <summary>
	/// These two flags choose the mode: country list, alert, or the edit popup when both are false.
	/// </summary>
	private bool _isCountryListShowing = false;
	private bool _isAlerShowing        = false;
	

	private int _ScreenWidth;
	private int _ScreenHeight;


	private GuiButton mButtonEditName;
	private GuiButton mButtonEditCountry;
	private GuiButton mButtonSubmit;
	private GuiButton mButtonOk;

	private TouchScreenKeyboard keyboardName;

	Vector2 _ScrollPosition = Vector2.zero;

	private GUIStyle FontScore;
	private GUIStyle FontLabel;

	private string[] _CountryList;
	
	private string _TextAssetString;

	/// <summary>
	/// The country name, with '#' and spaces turned into underscores, is appended to this base to
	/// ask for the flag image's address.
	/// </summary>
	private string _FlagPageUrl = "http://www.scores.example/CountryFlag/Getflag.aspx?country=";

	private string _AlertMessege = "Unable to establish connection. Please try again!";


	public Texture2D blackTexture;

	private Rect _RectScrollPosition;
	private Rect _RectScrollView;

	/// <summary>
	/// Static, so other code can open the popup; this class only clears it, on OK or Escape.
	/// </summary>
	public static bool isSubmitScorePopupIsOpen = false;

	#region start

	void Start()
	{
		_ScreenWidth                 = Screen.width;
		_ScreenHeight                = Screen.height;
		
		// Textures must load first, because the flag default and the popup rects below depend on
		// their sizes.
		LoadTexture ();
		_TextureFlag                 = _TextureFlagThumb;

		FontScore                    = new GUIStyle();
		// Font sizes scale with width against an 800-pixel design using integer division: at width
		// 1600, 25 * 1600 / 800 gives 50.
		FontScore.fontSize           = 25 * _ScreenWidth / 800;
		FontLabel                    = new GUIStyle();
		FontLabel.fontSize           = 21 * _ScreenWidth / 800;

		float width                      = ScaleX (_TexturePopup.width);
		float height                     = ScaleY (_TexturePopup.height);
		// Centres the popup, scaled from its texture size, on the screen.
		_RectPopup                       = new Rect ((_ScreenWidth  - width)  / 2, (_ScreenHeight - height) / 2, width, height);

		width                      = ScaleX (_TextureAlertPopup.width);
		height                     = ScaleY (_TextureAlertPopup.height);
		_RectAlertPopup            = new Rect ((_ScreenWidth  - width)  / 2, (_ScreenHeight - height) / 2, width, height);

		mButtonEditName              = new GuiButton ("SubmitPopUp/edit"   , _RectPopup .x , 145 , BUTTON_ID_EDITNAME);
		mButtonEditCountry           = new GuiButton ("SubmitPopUp/edit"   , _RectPopup .x , 285 , BUTTON_ID_EDITCOUNTRY);
		mButtonSubmit                = new GuiButton ("SubmitPopUp/submit" , 104, 342 ,BUTTON_ID_SUBMIT);
		mButtonOk                    = new GuiButton ("SubmitPopUp/ok"         ,0                    ,0,BUTTON_ID_OK);

		// Puts OK ScaleY(18) above the alert popup's bottom edge and centres it horizontally.
		mButtonOk.Y                  = _RectAlertPopup.y + _RectAlertPopup.height - mButtonOk.Height  - ScaleY (18);
		mButtonOk.X                  = (_ScreenWidth - mButtonOk.Width) / 2;
		mButtonSubmit.X              = (_ScreenWidth - mButtonSubmit.Width) / 2;


		mButtonEditName.ButtonPressedEvent         += ButtonClicked;
		mButtonEditCountry.ButtonPressedEvent      += ButtonClicked;
		mButtonSubmit.ButtonPressedEvent           += ButtonClicked;
		mButtonOk.ButtonPressedEvent               += ButtonClicked;

		_TextAssetString                       = _TextAsset.text;

		
		// The asset text must be read first, and the list must exist before the scroll view height
		// below uses its length.
		GetAllCountryList ();

		_RectScrollPosition                    = new Rect (0 , 0 , _ScreenWidth , _ScreenHeight); 
		// The content height gives each country ScaleY(60), the same step OnGUI uses between rows,
		// so the last row can be scrolled into view.
		_RectScrollView                        = new Rect (0 , 0 , _ScreenWidth , _CountryList.Length * ScaleY (60)); 

		if(PlayerPrefs.HasKey("PlayerName"))
		{
			mPlayerName = PlayerPrefs.GetString("PlayerName") ;
		}
		else
		{
		    mPlayerName = "Not Found";
		}

		// A saved country only needs its flag; without one, the country is first asked from the
		// server, and its reply then fetches the flag.
		if(PlayerPrefs.HasKey("Country"))
		{
			mCountryName = PlayerPrefs.GetString("Country") ;
			GetFlagfromServer ();
		}
		else
		{
		    mCountryName = "Not Found";
			GetCountryNameFromSever ();
		}

		// The flag rect comes from 800x480 design coordinates: at 1600x960 it becomes (996, 460,
		// 180, 140).
		_RectFlag    = new Rect (ScaleX (498) , ScaleY (230) , ScaleX (90) , ScaleY (70));
	}

	#endregion

	#region Load Texture

	private void LoadTexture()
	{
		_TextureBg                   = Resources.Load ("MenuIcons/Menu-bg") as Texture2D;
		_TexturePopup                = Resources.Load ("SubmitPopUp/popup") as Texture2D;
		_TextureFlagThumb            = Resources.Load ("SubmitPopUp/thumbnail") as Texture2D;
		_TextureAlertPopup           = Resources.Load ("SubmitPopUp/Alert") as Texture2D;
	}

#endregion

	
#region Get all country Name

	private void GetAllCountryList ()
	{
		// Every comma starts a new entry, and no trimming is done, so spaces around commas stay in
		// the names.
		_CountryList                 = _TextAssetString.Split (',');
	}

#endregion

#region Calling Event On Button CLick

	private void ButtonClicked (int id)
	{

        // Presses are ignored while the name keyboard is open, so no request or scene change
        // starts mid-typing.
        if (keyboardName != null && keyboardName.active)
        {
            return;
        }
		switch (id)
		{
			case BUTTON_ID_EDITNAME:
				mPlayerName  = string.Empty;
				// The saved name is reloaded so the keyboard opens with it as its starting text.
				mPlayerName  = PlayerPrefs.GetString ("PlayerName");
			    keyboardName = TouchScreenKeyboard.Open (mPlayerName);
				break;
			case BUTTON_ID_EDITCOUNTRY:
				_isCountryListShowing            = true;
				break;
			case BUTTON_ID_SUBMIT:
					// Submitting is skipped while the name is empty or still the placeholder.
					if (!string.IsNullOrEmpty (mPlayerName) && mPlayerName.CompareTo ("Not Found") != 0)
				{
					// Spaces become underscores for the query string; RemoveSpaceAndOtherSymbol
					// turns them back into spaces for display.
					string _name                 = mPlayerName .Replace(' ', '_');
					string _Country              = mCountryName.Replace(' ', '_');
					
					// Score is distance + 2 × coins + 25 × air time: 100 distance, 10 coins and 2
					// air time give 170.
					string flagXmlURL            = ScoreScene.GetScoreLink () + "&Name=" + _name + "&Country=" + _Country + "&Score=" + ((GameModel._DistanceMileStone + (2 * GameModel._Coins)) + (GameModel._mAirTime * 25));
					WWW www                      = new WWW (flagXmlURL);
					StartCoroutine(WaitForRequest(www));
				}
                break;
				case BUTTON_ID_OK:
				
				// OK closes the popup and returns to the GameOver scene in game-over state.
				GameModel._GameState = GameModel.GameState.GameStateGameOver;
				_isAlerShowing       = false;
				isSubmitScorePopupIsOpen = false;
				Application.LoadLevel ("GameOver");
			
				break;
		}
	}

#endregion

#region Get Data from server

	/// <summary>
	/// Waits for the submit reply, builds the alert text from it, and then shows the alert whether
	/// the request worked or not.
	/// </summary>
	IEnumerator WaitForRequest(WWW www)
	{
		yield return www;
		
		// A null error means success; on failure, ShowingMsg(null) keeps the connection-failure
		// text.
		if (www.error == null)
		{
			string ss = www.text;
			ShowingMsg (ss);
			print ("WWW Ok!: " + www.text);
		} 
		else 
		{
			print ("WWW Error: " + www.error);
			ShowingMsg (null);
		}

		print (www.isDone);
		www.Dispose ();
		// Switches Update and OnGUI to alert mode, where only OK and Escape respond.
		_isAlerShowing       = true;
	}

	/// <summary>
	/// Builds _AlertMessege from the reply, starting from the connection-failure text that stays if
	/// str is null.
	/// </summary>
	private void ShowingMsg (string str)
	{	
		string _str = "Connection failure";
		_AlertMessege = "Unable to establish connection.\n\n Please try again!";
		if (str != null)
		{
			// Drops the last five characters and then splits on '#' into name, country, score and
			// rank. A reply under five characters throws here, and fewer than four fields throws
			// when they are indexed.
			str          = str.Remove(str.Length - 5 ,5);

			string[] strArray = str.Split ('#');

			string mName      = strArray[0];
			string mCountry   = strArray[1];
			string mScore     = strArray[2];
			string mRank      = strArray[3];

			print ("mName" + mName + "mCountry" + mCountry + "mScore" + mScore + "mRank" + mRank);


			// int.Parse throws on a non-numeric rank. Rank 1 and rank 0 get their own messages,
			// and any other value gets the top-ten one.
			int _rank = int.Parse (mRank);
			if(_rank == 1)
			{
				_str = "Congratulations";
				// These country values count as no country, so the message leaves the country out.
				if(mCountry == "other" || mCountry == "Not Found" || mCountry == "OTHER" || mCountry == "Other")
				{
					_AlertMessege = "Hello! \n\n" + maxString12 (RemoveSpaceAndOtherSymbol (FirstCharToUpper (mName))) + "! you have highest\n\nscore in the World.";
				}
				else
				{
					_AlertMessege = "Hello \n\n" + maxString12 (RemoveSpaceAndOtherSymbol (FirstCharToUpper (mName))) + "! you made your country\n( " + RemoveSpaceAndOtherSymbol (mCountry) + " ) proud since \nyou have highest\nscore in the World.";
				}
			}
			else if(_rank == 0)
			{
				_str = "Try again";
				if(mCountry == "other" || mCountry == "Not Found" || mCountry == "OTHER" || mCountry == "Other")
				{
					_AlertMessege = maxString12 (RemoveSpaceAndOtherSymbol (FirstCharToUpper (mName))) + " has highest score " + mScore + ".\nNow its your turn :)";
				}
				else
				{
					// When a named country holds the top score, the local player is greeted and
					// the leader's name, country and score are shown.
					_AlertMessege = "Hello! \n\n" + maxString12 (RemoveSpaceAndOtherSymbol (FirstCharToUpper (mPlayerName))) + " ,\n" + RemoveSpaceAndOtherSymbol (FirstCharToUpper (mName)) + " from " + RemoveSpaceAndOtherSymbol (mCountry) + "\nhas highest score " + mScore + ".\nNow its your turn :)";
				}
			}
			else
			{
				_str = "Congratulations";
				_AlertMessege = "Hello! \n\n" + maxString12 (RemoveSpaceAndOtherSymbol (FirstCharToUpper (mPlayerName))) + "! You are among\nthe top 10 scorers in the world :)";
			}
		}
	}

	/// <summary>
	/// Cuts names longer than 12 characters: "ABCDEFGHIJKLMNO" becomes "ABCDEFGHIJKL..".
	/// </summary>
	private string maxString12 (string str)
	{
		if(str.Length > 12)
		{
			return str.Substring(0,12) + "..";
		}
		else
		{
		    return str;
		}
	}

	/// <summary>
	/// Turns '#' and '_' back into spaces for display.
	/// </summary>
	private string RemoveSpaceAndOtherSymbol (string str)
	{
		str = str.Replace ('#', ' ');
		return str  = str.Replace ('_', ' ');
	}


	/// <summary>
	/// Uppercases the first character ("sam" becomes "Sam"), and gives "Not Found" for null or
	/// empty input.
	/// </summary>
	private string FirstCharToUpper(string input)
	{
		if (!string.IsNullOrEmpty(input))
			return input.Substring(0, 1).ToUpper()+ input.Substring(1,input.Length -1);
		return "Not Found";
	}
	
#endregion

#region OnGUI

	private void OnGUI()
	{
		// Draws only during game over while the popup is open, so the rest of the scene is left
		// alone otherwise.
		if (GameModel._GameState == GameModel.GameState.GameStateGameOver && isSubmitScorePopupIsOpen )
		{
			GUI.DrawTexture (new Rect (0 , 0 , _ScreenWidth , _ScreenHeight) , blackTexture);

			if (!_isCountryListShowing)
			{
				Color _color             = GUI.color;
				// Draws the menu background and the black overlay at 30% alpha, then restores the
				// previous GUI colour.
				GUI.color                = new Color (_color.r , _color.g , _color.b , 0.3f);
				GUI.DrawTexture (new Rect (0 , 0 , _ScreenWidth , _ScreenHeight) , _TextureBg);
				GUI.DrawTexture (new Rect (0 , 0 , _ScreenWidth , _ScreenHeight) , blackTexture);
				GUI.color                = _color;

				if (!_isAlerShowing)
				{
					GUI.DrawTexture (_RectPopup , _TexturePopup);
					// While the keyboard is visible, only the typed name is drawn at the top-left;
					// otherwise the full form is drawn.
					if (!TouchScreenKeyboard.visible)
					{
						mButtonSubmit.OnGui ();
                        // Every frame, non-blank keyboard text is copied into mPlayerName and
                        // saved, so the name persists without a confirm step.
                        if (keyboardName != null && keyboardName.text.Trim() != string.Empty)
						{
							mPlayerName = keyboardName.text;
							PlayerPrefs.SetString ("PlayerName" , mPlayerName);

						}
						GUI.DrawTexture (_RectFlag  , _TextureFlag);
						GUI.Label (new Rect (ScaleX (230) , ScaleY (135) , ScaleX (400) , ScaleY (60)), "<color=White>" + maxString12(mPlayerName) + 
						           "</color>", FontScore);
						GUI.Label (new Rect (ScaleX(230) , ScaleY(275) , ScaleX (400) , ScaleY (60)), "<color=White>" + maxString12(mCountryName) + 
						           "</color>", FontScore);
						
					}
					else
					{
                        if (keyboardName != null && keyboardName.text.Trim() != string.Empty)
						{
							mPlayerName = keyboardName.text;
							PlayerPrefs.SetString ("PlayerName" , mPlayerName);
						}
						GUI.Label (new Rect (ScaleX(0) , ScaleY(0) , ScaleX (400) , ScaleY (60)), "<color=White>" + mPlayerName + 
						           "</color>", FontScore);
					}
				}
				else
				{
					GUI.DrawTexture (_RectAlertPopup , _TextureAlertPopup);
					GUI.Label (new Rect (_RectAlertPopup.x + (ScaleX(40)) , _RectAlertPopup.y + (ScaleY(70)) , ScaleX (200) , 	ScaleY (60)), "<color=White>" + _AlertMessege + 
						           "</color>", FontLabel);
					mButtonOk.OnGui ();
				}
			}
			else
			{
				float top        = 0;
				// Each country is a button ScaleY(25) tall at a ScaleY(60) step. Picking one saves
				// it, closes the list and fetches its flag.
				_ScrollPosition  = GUI.BeginScrollView (_RectScrollPosition, _ScrollPosition, _RectScrollView);
				for (int i = 0; i < _CountryList.Length; i++) 
				{

                    if (GUI.Button(new Rect(0, top, _ScreenWidth, ScaleY(25)), "<color=white>" + _CountryList[i] + "</color>", FontScore))
					{
						mCountryName = _CountryList[i];
						_isCountryListShowing = false;
						PlayerPrefs.SetString ("Country" , mCountryName);
						GetFlagfromServer ();
					}
                    top += ScaleY(60);
                }
			
				GUI.EndScrollView  ();
			}
		}
	}

#endregion

#region  Update

	/// <summary>
	/// Polls only the buttons of the current mode, and gives Escape a different meaning in each
	/// mode.
	/// </summary>
	private void Update()
	{
		if (isSubmitScorePopupIsOpen) 
		{
			if(!_isCountryListShowing)
			{
				if(!_isAlerShowing)
				{
					mButtonEditName     .HandleInput();
					mButtonEditCountry  .HandleInput();
					mButtonSubmit       .HandleInput();
					
					if(Input.GetKeyDown (KeyCode.Escape))
					{
						isSubmitScorePopupIsOpen = false;
						// Escape on the form closes the popup and shows the top banner ad again.
						InitializeAddHandler._GoogleBannerTopAd.ShowGoogleBannerAdd ();
					}
				}
				else
				{
					mButtonOk           .HandleInput ();
					if(Input.GetKeyDown (KeyCode.Escape))
					{
						GameModel._GameState = GameModel.GameState.GameMenu;
						// Escape on the alert goes to the main menu instead of the game-over
						// scene.
						Application.LoadLevel ("MainMenu");
					}
				}
			}
			else
			{
				if(Input.GetKeyDown (KeyCode.Escape))
				{
					_isCountryListShowing = false;
				}
				
				// The list is also scrolled by dragging: the first touch's movement is added to
				// the vertical scroll offset.
				if(Input.touchCount > 0)
				{
					Touch touch = Input.GetTouch(0); 
					
					switch (touch.phase)
					{
					case TouchPhase.Began:
						break;
					case TouchPhase.Moved:
						// Scales the touch movement to this frame's time. With Time.deltaTime
						// 0.016 and touch.deltaTime 0.032 the factor is 0.5, so a 20-pixel move
						// scrolls 10.
						float dragFactor  = Time.deltaTime/touch.deltaTime ;
						
						// A zero touch.deltaTime gives infinity, and 0/0 gives NaN; these cases
						// and a zero factor fall back to 1.
						if (dragFactor == 0 || float.IsNaN (dragFactor) || float.IsInfinity (dragFactor))
						{
							dragFactor = 1;
						}
						Vector2 delta     = touch.deltaPosition  * dragFactor;
						_ScrollPosition.y += delta.y;
						break;
					}
				}
			}
		}
	}

#endregion

#region GetCountry Flag

	/// <summary>
	/// First step of a two-step flag fetch: this request's reply text is the image address, which
	/// the second request downloads.
	/// </summary>
	private void GetFlagfromServer ()
	{
		string flagXmlURL            = _FlagPageUrl + RemoveSpace (mCountryName);
		WWW www                      = new WWW (flagXmlURL.Trim());
		StartCoroutine(WaitForRequestFlagLink(www));
	}

	/// <summary>
	/// Turns '#' and spaces into underscores so the country name fits in the query string.
	/// </summary>
	private string RemoveSpace (string str)
	{
		str = str.Replace ('#', '_');
		str = str.Replace ('#', '_');
		return str = str.Replace (' ', '_');
	}

	IEnumerator WaitForRequestFlagLink(WWW www)
	{
		yield return www;
		
		if (www.error == null)
		{
			print ("WWW Ok!: " + www.text);
			// The reply body is trimmed and used as the flag image address; on error, the current
			// flag stays.
			GetFlagTextureFromServer (www.text);
		} 
		else 
		{
			print ("WWW Error: " + www.error);
		}    
		www.Dispose ();
	}

	private void GetFlagTextureFromServer (string str)
	{
		WWW www                      = new WWW (str.Trim());
		StartCoroutine(WaitForRequestFlagTexture (www));
	}

	IEnumerator WaitForRequestFlagTexture (WWW www)
	{
		yield return www;
		
		if (www.error == null)
		{

			// _TextureFlag holds the same object as the thumbnail, so loading the image into it
			// replaces that texture's pixels, and the flag rect shows the download.
			www.LoadImageIntoTexture (_TextureFlag);
			print ("WWW Ok!: " + www.text);
		} 
		else 
		{
			print ("WWW Error: " + www.error);
		}    
		www.Dispose ();
	}


#endregion

#region Getting Country Name from IP address

	/// <summary>
	/// Used only when no country is saved, to get a country name from the server.
	/// </summary>
	private void GetCountryNameFromSever ()
	{

	    string countryURl                     = "http://www.scores.example/score/TopTenScore.aspx?ScoreModule=1";
		WWW www                      = new WWW (countryURl);
		StartCoroutine(WaitForCountry(www));
	}

	IEnumerator WaitForCountry (WWW www)
	{
		yield return www;
		if (www.error == null)
		{
			string s       = www.text;

			// The whole reply body becomes the country name and is saved, so later launches skip
			// this request and fetch only the flag.
			mCountryName    = s;
			PlayerPrefs.SetString ("Country" , mCountryName);
			GetFlagfromServer();
			print ("WWW Ok!: " + www.text);
		}
		else 
		{
			print ("WWW Error: " + www.error);
		} 
		www.Dispose ();
	}

#endregion


#region Resolution Independence Function

	private float ScaleX (float x)
	{
		// Maps an X value from an 800-pixel-wide layout to the screen; the result equals x *
		// Screen.width / 800. At width 1200, OneUnit is 50 and ScaleX(100) returns 150.
		float OneUnit = ((Screen.width - 800.0f) / 800.0f) * 100;
		return x + (x * OneUnit / 100);
	}
	
	//Calculates and returns scaled Y co-ordinate 
	private float ScaleY (float y)
	{
		
		// Like ScaleX but for a 480-pixel-high layout: at height 720, OneUnit is 50 and ScaleY(60)
		// returns 90.
		float OneUnit = ((Screen.height - 480.0f) / 480.0f) * 100;
		return y + (y * OneUnit / 100);
	}
#endregion
}
