/*
 * Runs the end-of-run screen. Start picks a reason image from GameModel, loads textures, builds
 * three buttons and requests a remote score line, and OnGUI draws the results only while
 * GameModel._GameState is GameStateGameOver and no ad frame or submit popup is shown. The score
 * reply is parsed into a name, country and score, which sets _isAllScoreGot. The next Update then
 * starts, once, a two-step flag download in which the first response body is used as the address
 * of the flag image. Each frame Update routes input to the ad frame, the rate-us popup or the
 * buttons, in that order of priority, and handles nothing while the submit popup is open.
 */
using UnityEngine;
using System.Collections;




public class GameOver : MonoBehaviour {
		#region GlobalVar
		private string _GlobalName = "Not Found";
		private string _GlobalCountry = "Not Found";
		private string _GlobalScore = "00";
		/// <summary>
		/// The country name is appended after the equals sign by GetFlagfromServer.
		/// </summary>
		private string _FlagPageUrl = "http://flags.example/CountryFlag/Getflag.aspx?country=";
		#endregion
		#region Constants

		private const int BUTTON_ID_REPLAY 				= 1;
		private const int BUTTON_ID_SUBMIT				= 2;
		private const int BUTTON_ID_RATE_US 			= 3;

		
		#endregion
		#region Variables
		private Texture2D _TextureBG; 
		private Rect _RectBG;
		private Texture2D _TextureOverReason; 
		private Rect _RectOverReason;

		
		private GuiButton mButtonRePlay;
		private GuiButton mButtonSubmit;
		private GuiButton mButtonRateUs;
		
		private AudioPlayer1 _AudioPlayer;
		private int _mGameOverReason;
		private GUIStyle _SpeedStyle;
		private RateusPopup _RateUsPopup;

		private AddFullFrame _AddFrame;
		private bool _isAllScoreGot;
		private bool _isFlagGet;
		private Texture2D mFlagThumbnail;
		#endregion

		// Use this for initialization
		void Awake()
		{
			_AddFrame = GetComponent<AddFullFrame>();
	
	
		}

		void Start () {
				_SpeedStyle = new GUIStyle();
				// Integer font size scaled from a 480-pixel-wide design: at 960 pixels wide it is
				// 15 * 960 / 480 = 30.
				_SpeedStyle.fontSize 	= (15 * (Screen.width)) / 480;
				
				// Injury outranks fuel: an injured driver gives reason 2 even with an empty tank,
				// fuel below 1 gives 0, and anything else gives 1. LoadTexture uses this index, so
				// it must be set first.
				if(GameModel._mDriverInjured)
					_mGameOverReason = 2;
				else if(GameModel._Fuel <1 )
					_mGameOverReason = 0;
				else
					_mGameOverReason = 1;
				
		

				//Add Audio 
				GameObject obj = GameObject.FindGameObjectWithTag("AudioPlayer");
				// Needs a GameObject tagged AudioPlayer carrying AudioPlayer1 in the scene;
				// FindGameObjectWithTag returns null when none exists, and this line then throws.
				_AudioPlayer = obj.GetComponent<AudioPlayer1>();


				if(GameModel._isBGSoundEnabled){
						_AudioPlayer.PlaySound();
				}

				LoadTexture();
				LoadButton();
				_RateUsPopup = new RateusPopup();
				GetSCoreData();
		}
	
	
		#region LoadResources
		void LoadTexture(){
						_TextureBG = Resources.Load<Texture2D>("gameover/Background"); 
			
						// Image names are one-based: reason 0 loads gameover/1 and reason 2 loads
						// gameover/3.
						_TextureOverReason = Resources.Load<Texture2D>("gameover/"+ ((_mGameOverReason + 1))); 
						
						InitializeRect();	
		}
		void InitializeRect(){
					float w= Screen.width , h = Screen.height;
					float x = 0.0f,y = 0.0f;
					_RectBG 		= new Rect(x,y,w,h);

					w= ScaleX(_TextureOverReason.width) ;
					h= ScaleY(_TextureOverReason.height);
					// Right-aligned with a gap of 0.3 image widths from the screen edge, 10 design
					// pixels from the top.
					x= Screen.width - 1.30f * w;
					y= ScaleY(10f);
					_RectOverReason = new Rect(x,y,w,h);

			}

		void LoadButton(){

					float x= 0.0f,y = 0.0f;
					
					mButtonSubmit = new GuiButton("gameover/Buttons/Submit", x, y, BUTTON_ID_SUBMIT);
					// Buttons are placed right to left by multiples of their own width from the
					// right edge: Rate-Us at 1.8, Replay at 3 and Submit at 4.2 widths.
					// Equal-width buttons are left 0.2 width apart, all 5 design pixels above the
					// bottom.
					mButtonSubmit.X = Screen.width - 4.2f * mButtonSubmit.Width;
					mButtonSubmit.Y = Screen.height - mButtonSubmit.Height - ScaleY(5);
					
					
					mButtonRePlay = new GuiButton("gameover/Buttons/Replay", x, y, BUTTON_ID_REPLAY);
					mButtonRePlay.X = Screen.width - 3f * mButtonRePlay.Width;
					mButtonRePlay.Y = Screen.height - mButtonRePlay.Height- ScaleY(5);
					
					
					mButtonRateUs = new GuiButton("gameover/Buttons/Rate-Us", x, y, BUTTON_ID_RATE_US);
					mButtonRateUs.X = Screen.width - 1.8f * mButtonRateUs.Width;
					mButtonRateUs.Y = Screen.height - mButtonRateUs.Height- ScaleY(5);
					




					// All three buttons share one handler that switches on the id each was built
					// with.
					mButtonSubmit.ButtonPressedEvent += ButtonClicked;
					mButtonRePlay.ButtonPressedEvent +=ButtonClicked;
					mButtonRateUs.ButtonPressedEvent +=ButtonClicked;

		}
		#endregion

		#region EventHandlers
		void ButtonClicked(int id){
	
					switch(id)
					{
					case BUTTON_ID_SUBMIT:
						InitializeAddHandler._GoogleBannerTopAd.HideGoogleBanner();
						// Only raises the static popup flag; Update and OnGUI stop handling this
						// screen until that flag is cleared.
						SubmitScore.isSubmitScorePopupIsOpen = true;

						break;
					case BUTTON_ID_REPLAY:
		
						_AudioPlayer.StopSound();
						InitializeAddHandler._GoogleBannerTopAd.HideGoogleBanner();
						Application.LoadLevel("GamePlay");
						break;
				case BUTTON_ID_RATE_US:
						_RateUsPopup.IsRateUsShow = true;
						break;
					}
		}
		#endregion
		#region GameLoop
		// Update is called once per frame
		void Update () {

				if(!_AddFrame.isSHowingFrameAdd)
				{
						if(!SubmitScore.isSubmitScorePopupIsOpen)
						{
								if(!_RateUsPopup.IsRateUsShow)
								{
										// Escape with no popup open leaves for the path scene,
										// while Escape inside the rate-us popup only closes it.
										if(Input.GetKeyDown(KeyCode.Escape))
										{		
											InitializeAddHandler._GoogleBannerTopAd.HideGoogleBanner();
											Application.LoadLevel("path");
										}
										mButtonSubmit.HandleInput();
										mButtonRePlay.HandleInput();
										mButtonRateUs.HandleInput();
										// _isFlagGet is set before the request starts, so the flag
										// fetch begins once even though this check runs every
										// frame.
										if(_isAllScoreGot && !_isFlagGet)
										{
											_isFlagGet = true;
											GetFlagfromServer();	
										}
				
								}
								else
								{
									_RateUsPopup.HandleInput();
									if(Input.GetKeyDown(KeyCode.Escape))
									{
										_RateUsPopup.IsRateUsShow = false;
									}
								}
						}
				}
				else
				{
					if(Input.GetKeyDown(KeyCode.Escape))
					{
						_AddFrame.StopFetchingAdd();
						InitializeAddHandler._GoogleBannerTopAd.ShowGoogleBannerAdd();
					}
				}
		}
		void OnGUI(){
			if(GameModel._GameState == GameModel.GameState.GameStateGameOver && !_AddFrame.isSHowingFrameAdd && !SubmitScore.isSubmitScorePopupIsOpen){
				if(!_RateUsPopup.IsRateUsShow){
					GUI.DrawTexture (_RectBG , _TextureBG);
				
					GUI.DrawTexture (_RectOverReason , _TextureOverReason);
					mButtonSubmit.OnGui();
					mButtonRePlay.OnGui();
					mButtonRateUs.OnGui();
					string str = "DISTANCE : " + GetTextFromInt(GameModel._DistanceMileStone)+ "m";
					Vector2 size = _SpeedStyle.CalcSize(new GUIContent(str));
					float x = ScaleX(50);
					float y = ScaleY (210);
					GUI.Label(new Rect(x , y , size.x, size.y),"<color=White>" + str + "</color>",_SpeedStyle );
				
				
					string speedTxt = "COIN : " + GetTextFromInt(GameModel._Coins);
					size = _SpeedStyle.CalcSize(new GUIContent(speedTxt));
					x = ScaleX(50);
					y = ScaleY (250);
					GUI.Label(new Rect(x , y , size.x, size.y),"<color=White>" + speedTxt + "</color>",_SpeedStyle );


					string airTimeTxt = "AIR TIME : " + GetTextFromInt(GameModel._mAirTime);
					size = _SpeedStyle.CalcSize(new GUIContent(airTimeTxt));
					x = ScaleX(50);
					y = ScaleY (290);
					GUI.Label(new Rect(x , y , size.x, size.y),"<color=White>" + airTimeTxt + "</color>",_SpeedStyle );

					// The total is distance plus twice the coins plus 25 per air-time unit: 100 m,
					// 50 coins and 2 air time give 100 + 100 + 50 = 250.
					string totalScore = "TOTAL SCORE : " + GetTextFromInt(GameModel._DistanceMileStone + 2 * GameModel._Coins + GameModel._mAirTime * 25);
					size = _SpeedStyle.CalcSize(new GUIContent(totalScore));
					x = ScaleX(50);
					y = ScaleY (330);
					GUI.Label(new Rect(x , y , size.x, size.y),"<color=White>" + totalScore + "</color>",_SpeedStyle );



				

				// Name and country are capitalised and cut to 12 characters; the score text is
				// shown as received.
				string name = FirstCharToUpper (_GlobalName);
				name = maxString12(name);
				string score = _GlobalScore;
				string country = FirstCharToUpper(_GlobalCountry);
				GUI.Label (new Rect (ScaleX (425),ScaleY (260),ScaleX (200), ScaleY (60)),"<color=White>Name : " + name  + "</color>", _SpeedStyle );
					GUI.Label (new Rect (ScaleX (425),ScaleY (304),ScaleX (200), ScaleY (60)), "<color=White>Country : " + maxString12(country) + "</color>", _SpeedStyle );
					GUI.Label (new Rect (ScaleX (425),ScaleY (344),ScaleX (200), ScaleY (60)), "<color=White>Score : " + score+ "</color>", _SpeedStyle );
					if(mFlagThumbnail != null)
					{
						GUI.DrawTexture(new Rect(ScaleX(680),ScaleY(180),ScaleX(84), ScaleY (84)), mFlagThumbnail);
					}
					// The banner is asked to show on every OnGUI call while this screen is
					// visible.
					InitializeAddHandler._GoogleBannerTopAd.ShowGoogleBannerAdd();
				}
				else{
						_RateUsPopup.OnGui();
						InitializeAddHandler._GoogleBannerTopAd.ShowGoogleBannerAdd();
				}


			}
		}
		#endregion

		#region GlobalUtils
		/// <summary>
		/// Pads to at least three digits and pads four-digit values to five: 7 gives 007, 42 gives
		/// 042 and 1234 gives 01234, while 123 and 12345 stay as they are.
		/// </summary>
		private string GetTextFromInt(int score){
				string str = string.Empty + score;
				if (str.Length <= 3) {
						if (str.Length == 1)
								str = "00" + str;
						else if (str.Length == 2)
								str = "0" + str;
						else if (str.Length == 3)
								str = string.Empty + str;
				} else if (str.Length == 4) {
						str = "0" + str;
				}
				return str;	
		}
		#endregion

		#region getHighestScore
		private void GetSCoreData(){
			
				// The coroutine keeps running after this returns; the results land in the _Global
				// fields when the reply arrives.
				WWW www = new WWW(ScoreScene.GetScoreLink());
				StartCoroutine(WaitForRequest(www));

		
		}
		IEnumerator WaitForRequest(WWW www)
		{
				// check for errors
				yield return www;
		
		
				if (www.error == null)
				{
						string str = www.text;
						Debug.Log("WWW Ok!: " + www.text);
						GetAllNameScoreAndCountry(str);
		
				}
				else {
						Debug.Log("WWW Error: "+ www.error);
				}  
				Debug.Log(www.isDone);
				www.Dispose();
		} 
		#endregion
		#region GetFlagTexture
		private void GetFlagfromServer(){
			if(_GlobalCountry == null || _GlobalCountry.Length <= 0)
			{
				// An empty or null country clears _isAllScoreGot and sends no request.
				_isAllScoreGot = false;
				return;
			}
			
			// Spaces and '#' in the country become underscores, and the current Time.time is added
			// as a count parameter, so each request URL differs.
			string link = _FlagPageUrl + RemoveSpace(_GlobalCountry) + "&count=" + UnityEngine.Time.time;
			WWW www = new WWW (link.Trim ());
			StartCoroutine (WaitForRequestFlagLink (www));
		}

		private string RemoveSpace(string str){
			char c;
			c = '#';
			string  str1 = str.Replace(c,'_');
			str1 = str1.Replace(c,'_');
			str1 = str1.Replace(' ','_');
			return str1;
		}

		IEnumerator WaitForRequestFlagLink (WWW www)
		{

			// check for errors
			yield return www;
		
		
			if (www.error == null)
			{

				string retstr = www.text;
				_isFlagGet = true;
				// The reply body is not the image itself but the address of the image, which the
				// next request downloads.
				GetFlagTextureFromServer(retstr);
		
			} else {
					Debug.Log("WWW Error: " + www.error);	
				
			} 
			www.Dispose();

		}
		private void GetFlagTextureFromServer(string str){
				
					WWW www = new WWW(str.Trim());
					StartCoroutine(WaitForRequestFlagTexture(www));	
											
			}
		IEnumerator WaitForRequestFlagTexture(WWW www)
			{
					// check for errors
					yield return www;
					
					if (www.error == null)
					{
						// Once this is set, OnGUI starts drawing the flag at its fixed spot.
						mFlagThumbnail = www.texture;
					}
					else
					{
						Debug.Log("WWW Error: " + www.error);
					}
					www.Dispose();
			}
		#endregion
		


		#region GlobalScore Handler
		/// <summary>
		/// Reads only the first record of a reply shaped like name#country#score&lt;br/&gt;,
		/// turning underscores into spaces in the name and country. For example,
		/// A_B#C_D#500&lt;br/&gt; gives name A B, country C D and score 500. Score characters are
		/// gathered until the &lt;br/&gt; check at the end of the loop matches, which stores the
		/// score and stops the loop.
		/// </summary>
		public void GetAllNameScoreAndCountry(string str){
				if(str == null)
						return;
				Debug.Log("Score Screen" + str);
				char[] chsArray = str.ToCharArray();
			
				int startCount, count;
				int index;
				startCount = count = 0;
				index = 0;
				string result = string.Empty;
				bool isName = true;
				bool isCountry = false;
				char ch = '#';
				for(int i = 0;i < chsArray.Length;i++)
				{
						if(chsArray[i] != ch && isName)
						{
								if(chsArray[i] == '_')
										result +=' ';
								else
										result += chsArray[i];
								continue;
						}
						else if(chsArray[i] == ch && isName)
						{
							_GlobalName = result;
							result = string.Empty;
							isName = false;
							isCountry = true;
							continue;
						}
						else if(chsArray[i] != ch && isCountry)
						{
								if(chsArray[i] == '_')
										result +=' ';
								else
										result += chsArray[i];
								continue;
						}
						else if(chsArray[i] == ch && isCountry)
						{
							_GlobalCountry = result;
							result = string.Empty;
							isName = false;
							isCountry = false;
							continue;
						}
						else if(!isName && !isCountry)
						{
								if(chsArray[i] == ch || chsArray[i] == '<' || chsArray[i + 1] == 'b' || chsArray[i + 2] == 'r' || chsArray[i + 3] == '/' || chsArray[i + 4] == '>')
										;
								else
								{
										result +=(chsArray[i]);
										continue;
								}
								
						}
						if(chsArray[i] == '<' && chsArray[i + 1] == 'b' && chsArray[i + 2] == 'r' && chsArray[i + 3] == '/' && chsArray[i + 4] == '>')
						{
							_GlobalScore= result;
							result = string.Empty;
							isName = true;
							isCountry = false;
							i+=5;
							break;
						}
					
				}
				// Set whenever str is not null, even if no field was filled, so the flag step in
				// Update can begin with the defaults still in place.
				_isAllScoreGot = true;
		}

		private string FirstCharToUpper(string input)
		{
				if(!string.IsNullOrEmpty(input))
				{
					
					// Empty or null input shows as Not Found rather than as a blank label.
					return input.Substring(0,1).ToUpper()+ input.Substring(1,input.Length - 1);
				}
			else 
					return "Not Found";
		}
			
			private string ReplaceSpaceAndOtherSymbol(string str){
					char c;
					c = '#';
					str = str.Replace(c,'_');
					return str = str.Replace(' ','_');
					
					
			}
		public string maxString12(string str){
						
			// Longer strings keep their first 12 characters plus two dots, so a 20-character
			// country shows as 14 characters.
			if(str.Length > 12)
							return str.Substring(0,12) + "..";
			
					return str;
		}
		
		#endregion
		
		#region Utils
		public float ScaleX(float x)
		{
			// Equivalent to x * Screen.width / 800: on a 1280-wide screen FactorX is 60, and
			// ScaleX(50) returns 50 + 30 = 80. ScaleY does the same against a height of 480.
			float FactorX = (Screen.width - 800) / 800f * 100;
			float finalx = (x * FactorX ) / 100 ;
			return x + finalx;
		}
		
		public float ScaleY(float y)
		{
			float FactorY = (Screen.height - 480) / 480f * 100;
			float finaly = (y * FactorY ) / 100 ;
			return (y + finaly);
		}
		#endregion
		
		
}
