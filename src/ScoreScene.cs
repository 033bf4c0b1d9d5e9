/*
 * Shows the score screen, with the top remote player, the local player's name and best distance,
 * and a scrollable list of up to ten remote entries, each with a country flag. Start loads
 * textures and saved preferences, builds the buttons, and requests the score text, which
 * WaitForRequest hands to GetAllNameScoreAndCountry to fill the parallel name, country and score
 * arrays. Once parsing sets _isAllScoreGot, Update fetches flags one index at a time: a flag page
 * returns a URL, and that URL returns the texture. OnGUI and Update do nothing unless GameModel is
 * in the GameScore state, and isShowScoreList switches both between the summary view and the list
 * view.
 */
using UnityEngine;
using System.Collections;

public class ScoreScene : MonoBehaviour
{

    private Texture2D _TextureBlackBg;
    private Texture2D _MainBg;
    private Texture2D _TextureThumbnail;
    /// <summary>
    /// Flag textures stored by the same index as mName, mCountry and mScore; a slot stays null
    /// until its download succeeds.
    /// </summary>
    private Texture2D[] mFlagThumbnail = new Texture2D[10];

    private Rect _RectFlag;

	private GUIStyle FontScore;

    private GuiButton _ButtonMore;
    private GuiButton _ButtonEdit;

    private Color prevColor;

    private string mStrLocalName;
    private int _ScreenWidth;
    private int _ScreenHeight;
    private float mThumbnailWidth;
    private float mThumbnailHeight;

    private int mStrLocalScore;

    private int _BestScore;

    /// <summary>
    /// Top edge of each list row in scroll-view coordinates, filled once in Start.
    /// </summary>
    private float[] yCordinate = new float[10];

    /// <summary>
    /// Set after parsing finishes; while it is true and _isFlagGet is false, Update requests the
    /// flag at mFlagIndex.
    /// </summary>
    private bool _isAllScoreGot;
    /// <summary>
    /// Guards against starting a second flag request while one is pending; cleared after each
    /// successful texture so that the next index is fetched.
    /// </summary>
    private bool _isFlagGet;
    private bool isShowScoreList;

    static string mGameCode = "JumpingHillClimb_U";

    static string mScoreLink = "http://www.scores.example/score/TopTenScore.aspx?mode=1&ecount=10&order=desc&Gamecode=" + mGameCode;
		
        private Vector2 scrollPosition = Vector2.zero;

    private string[] mName = new string[10];
    private string[] mCountry = new string[10];
    private string[] mScore = new string[10];

    private string _PlayerName = "Not Found";

    private string _FlagPageUrl = "http://www.scores.example/CountryFlag/Getflag.aspx?country=";

    private TouchScreenKeyboard keyboardName = null;

    private float y = 0.0f;
    private int mCounter = 0;
    /// <summary>
    /// Static, so its value is shared by every instance; it is reset to 0 at the end of each parse.
    /// </summary>
    private static int mFlagIndex = 0;

    /// <summary>
    /// Appends the current fixed time as an extra query parameter, so the URL changes whenever that
    /// time has moved on.
    /// </summary>
    public static string GetScoreLink()
    {
        string tempScoreLink = mScoreLink;

        tempScoreLink = tempScoreLink + "&junk=" + Time.fixedTime;

        return tempScoreLink;
    }

    /// <summary>
    /// Caches the screen size, so later layout uses the size from startup.
    /// </summary>
    void Start()
    {

        _ScreenWidth = Screen.width;
        _ScreenHeight = Screen.height;
		
		FontScore = new GUIStyle();
		FontScore.fontSize = (int) ScaleX(20);
		
        _MainBg = Resources.Load("ScoreScreen/scorebg") as Texture2D;
        _TextureThumbnail = Resources.Load("ScoreScreen/thumbnail") as Texture2D;
        _RectFlag = new Rect(ScaleX(650), ScaleY(103), ScaleX(84), ScaleY(84));

        _TextureBlackBg = new Texture2D(1, 1);
        _TextureBlackBg.SetPixel(1, 1, Color.black);
        _TextureBlackBg.Apply();

        // The thumbnail size is the texture size plus padding, scaled to the screen; it sets both
        // the list flag size and the row spacing.
        mThumbnailWidth = ScaleX(_TextureThumbnail.width + 30.0f);
        mThumbnailHeight = ScaleY(_TextureThumbnail.height + 20.0f);

        prevColor = Camera.main.backgroundColor;

        float tempY = 0.0f;

        // Each row starts one thumbnail height plus a scaled 40-unit gap below the previous one,
        // so row i starts at i times that step.
        for (int i = 0; i < 10; i++)
        {
            yCordinate[i] = tempY;
            tempY = tempY + mThumbnailHeight + ScaleY(40.0f);
        }

        // With no saved name, the placeholder text is shown.
        if (PlayerPrefs.HasKey("PlayerName"))
        {
            _PlayerName = PlayerPrefs.GetString("PlayerName");
        }
        else
        {
            _PlayerName = "Not Found";
        }

        if (PlayerPrefs.HasKey("LocalBestTraveleDis"))
        {
            _BestScore = PlayerPrefs.GetInt("LocalBestTraveleDis");
        }
        else
        {
            _BestScore = 0;
        }

        LoadButton();

        // Requests the scores last, because parsing fills the arrays that OnGUI and Update read.
        GetSCoreData();
    }

    private void LoadButton()
    {
        // Both buttons start at 0,0 and are then placed in the 800x480 layout through ScaleX and
        // ScaleY.
        _ButtonMore = new GuiButton("ScoreScreen/more", 0, 0, 1);
        _ButtonEdit = new GuiButton("ScoreScreen/edit", 0, 0, 1);

        _ButtonMore.X = ScaleX(570.0f);
        _ButtonMore.Y = ScaleY(255.0f);

        _ButtonEdit.X = ScaleX(570.0f);
        _ButtonEdit.Y = ScaleY(410.0f);

        _ButtonMore.ButtonPressedEvent += ButtonMoreClicked;
        _ButtonEdit.ButtonPressedEvent += ButtonEditClicked;
    }

    /// <summary>
    /// Ignores the press while a keyboard opened here is still active; otherwise it opens a new
    /// keyboard pre-filled with the saved name.
    /// </summary>
    private void ButtonEditClicked(int id)
    {
        if (keyboardName != null)
        {
            if (keyboardName.active)
            {
                return;
            }
        }
        
        _PlayerName = string.Empty;

        _PlayerName = PlayerPrefs.GetString("PlayerName");

        keyboardName = TouchScreenKeyboard.Open(_PlayerName);
    }

    /// <summary>
    /// Switches to the list only after at least the first entry has been parsed; both banners are
    /// hidden so they do not cover the list.
    /// </summary>
    private void ButtonMoreClicked(int id)
    {
        if (!string.IsNullOrEmpty(mName[0]))
        {
            InitializeAddHandler._GoogleBannerTopAd.HideGoogleBanner();
            InitializeAddHandler._GoogleBannerBottomAd.HideGoogleBanner();

            isShowScoreList = true;
        }
    }
	
    void OnGUI()
    {
        // Lower depth values draw on top, so this GUI appears in front of GUI scripts with a
        // higher depth.
        GUI.depth = -1;
        if (GameModel._GameState == GameModel.GameState.GameScore)
        {
            if (!isShowScoreList)
            {

                Camera.main.backgroundColor = prevColor;

                GUI.DrawTexture(new Rect(0, 0, _ScreenWidth, _ScreenHeight), _MainBg);


                if (!string.IsNullOrEmpty(mName[0]))
                {
                    _ButtonMore.OnGui();
                }

                _ButtonEdit.OnGui();

                // Copies the keyboard text every frame while it is not blank and saves it to
                // PlayerPrefs, so the name persists without a confirm step.
                if (keyboardName != null)
                {
                    if (keyboardName.text.Trim() != string.Empty)
                    {
                        _PlayerName = keyboardName.text;

                        PlayerPrefs.SetString("PlayerName", _PlayerName);
                    }
                }

                //First Player
                if (!string.IsNullOrEmpty(mName[0]) && !string.IsNullOrEmpty(mScore[0]))
                {
                    string tempStr1 = FirstCharToUpper(mName[0]);

                    tempStr1 = maxString12(tempStr1);

                    string tempStr2 = mScore[0];

                    string tempStr3 = FirstCharToUpper(mCountry[0]);

                    GUI.Label(new Rect(ScaleX(528), ScaleY(175), ScaleX(200), ScaleY(60)), "<color=White>Name : " + maxString12(tempStr1) + "</color>", FontScore);
                    
                    GUI.Label(new Rect(ScaleX(528), ScaleY(218.5f), ScaleX(200), ScaleY(60)), "<color=White>Country : " + tempStr3 + "</color>", FontScore);
                    
                    GUI.Label(new Rect(ScaleX(528), ScaleY(196.5f), ScaleX(200), ScaleY(60)), "<color=White>Score : " + tempStr2 + "</color>", FontScore);

                    // Draws the first flag; until its download finishes, this slot is still null.
                    GUI.DrawTexture(_RectFlag, mFlagThumbnail[0]);
                }
                else
                {
                    GUI.Label(new Rect(ScaleX(528), ScaleY(175), ScaleX(200), ScaleY(60)), "<color=White>Name : Not Found</color>", FontScore);
                    
                    GUI.Label(new Rect(ScaleX(528), ScaleY(218.5f), ScaleX(200), ScaleY(60)), "<color=White>Country : Not Found</color>", FontScore);
                    
                    GUI.Label(new Rect(ScaleX(528), ScaleY(196.5f), ScaleX(200), ScaleY(60)), "<color=White>Score : 0</color>", FontScore);
                }

                // Text longer than 12 characters is cut to 12 and followed by "..".
                string tempPlayerName = FirstCharToUpper(_PlayerName);

                tempPlayerName = maxString12(tempPlayerName);

                GUI.Label(new Rect(ScaleX(528), ScaleY(352), ScaleX(200), ScaleY(60)), "<color=White>Name : " + maxString12(tempPlayerName) + "</color>", FontScore);
                
                GUI.Label(new Rect(ScaleX(528), ScaleY(375), ScaleX(200), ScaleY(60)), "<color=White>Score : " + _BestScore + "</color>", FontScore);

                // While the system keyboard is up, the screen is blacked out and the typed text is
                // echoed at the top left.
                if (TouchScreenKeyboard.visible)
                {
                    GUI.DrawTexture(new Rect(0, 0, _ScreenWidth, _ScreenHeight), _TextureBlackBg);
                   
                    GUI.Label(new Rect(ScaleX(0), ScaleY(0), ScaleX(200), ScaleY(60)), "<color=White>" + keyboardName.text + "</color>", FontScore);
                }
            }
            else if (isShowScoreList)
            {
                InitializeAddHandler._GoogleBannerTopAd.HideGoogleBanner();

                GUI.DrawTexture(new Rect(0, 0, _ScreenWidth, _ScreenHeight), _TextureBlackBg);

                // The content rect is twice the screen height, which gives the ten rows room to
                // scroll; Update also moves scrollPosition from touch drags.
                scrollPosition = GUI.BeginScrollView(
           new Rect(0, 0, _ScreenWidth, _ScreenHeight),
           scrollPosition,
           new Rect(0, 0, _ScreenWidth, _ScreenHeight * 2),
           false,
           true
           );

                // Each non-empty row resets tempY to its own top, so empty slots leave gaps
                // instead of shifting later rows up.
                float tempY = yCordinate[0];

                    for (int i = 0; i < 10; i++)
                    {
                        if (!string.IsNullOrEmpty(mName[i]))
                        {
                            tempY = yCordinate[i];

                            GUI.DrawTexture(new Rect(ScaleX(5.0f), yCordinate[i] + ScaleY(0.8f), mThumbnailWidth, mThumbnailHeight), mFlagThumbnail[i]);

                            float textX = mThumbnailWidth + ScaleX((30.0f));

                            // Starts the text one quarter of the thumbnail height, less 10 scaled
                            // units, below the row top.
                            float deltaY = (mThumbnailHeight - ScaleY((10.0f))) / (4);

                            tempY = tempY + deltaY;

                            // Measures each line before drawing it, so the next line starts one
                            // scaled unit below the measured height.
                            Vector2 size = FontScore.CalcSize(new GUIContent(FirstCharToUpper(mName[i])));

                            GUI.Label(new Rect(textX, tempY, ScaleX(200), ScaleY(60)), "<color=White>" + FirstCharToUpper(mName[i]) + "</color>", FontScore);

                            tempY = tempY + ScaleY(1) + size.y;

                            size = FontScore.CalcSize(new GUIContent(FirstCharToUpper(mCountry[i])));

                            GUI.Label(new Rect(textX, tempY, ScaleX(200), ScaleY(60)), "<color=White>" + FirstCharToUpper((mCountry[i])) + "</color>", FontScore);

                            tempY = tempY + ScaleY(1) + size.y;

                            size = FontScore.CalcSize(new GUIContent(mScore[i]));

                            GUI.Label(new Rect(textX, tempY, ScaleX(200), ScaleY(60)), "<color=White>" + mScore[i] + "</color>", FontScore);
                            tempY = tempY + (size.y);

                            // Draws a full-width underscore line below the score as a row
                            // separator.
                            GUI.Label(new Rect(0, tempY, _ScreenWidth, ScaleY(60)), "<color=White>" + "_________________________________________________________________________" + "</color>", FontScore);
                        }
                    }

                GUI.EndScrollView();

            }
        }
    }

    void Update()
    {
        if (GameModel._GameState == GameModel.GameState.GameScore)
        {
            // The flag chain runs one request at a time. A success below index 9 increments
            // mFlagIndex and clears _isFlagGet, so the next frame starts the next flag. It stops
            // at an empty country, at index 9, or after any failed request, because then
            // _isFlagGet stays true.
            if (_isAllScoreGot && !_isFlagGet)
            {
                _isFlagGet = true;
                GetFlagfromServer();
            }

            if (!isShowScoreList)
            {


                if (!string.IsNullOrEmpty(mName[0]))
                {
                    _ButtonMore.HandleInput();
                }

                _ButtonEdit.HandleInput();

                // Escape on the summary view returns to the menu state.
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    GameModel._GameState = GameModel.GameState.GameMenu;
                }
            }
            else if (isShowScoreList)
            {
                if (Input.touchCount > 0)
                {
                    Touch touch = Input.GetTouch(0);

                    switch (touch.phase)
                    {
                        case TouchPhase.Began:

                            break;

                        case TouchPhase.Moved:

                            // Scales the finger movement by the ratio of frame time to touch time.
                            // A zero touch delta gives Infinity and 0/0 gives NaN, so both fall
                            // back to 1, as does a zero ratio.
                            float correctionMobile = Time.deltaTime / touch.deltaTime;

                            if (correctionMobile == 0 || float.IsNaN(correctionMobile) || float.IsInfinity(correctionMobile))
                            {
                                correctionMobile = 1;
                            }

                            Vector2 deltaMoveMobile = touch.deltaPosition * correctionMobile;
                            scrollPosition.y += deltaMoveMobile.y;

                            break;
                    }
                }

                // Escape on the list restores only the top banner and goes back to the summary
                // view.
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    InitializeAddHandler._GoogleBannerTopAd.ShowGoogleBannerAdd();

                    isShowScoreList = false;
                }

            }
        }
    }

    private void GetSCoreData()
    {
        WWW request = new WWW(GetScoreLink());
        StartCoroutine(WaitForRequest(request));
    }

    /// <summary>
    /// Parsing runs only when the request reports no error; on failure the arrays stay empty, and
    /// the summary shows "Not Found".
    /// </summary>
    IEnumerator WaitForRequest(WWW www)
    {
        yield return www;

        // check for errors
        if (www.error == null)
        {
            string text = www.text;

            Debug.Log("WWW Ok! get text from server: " + www.text);

            GetAllNameScoreAndCountry(text);
        }
        else
        {
            Debug.Log("WWW Error: in respond in server " + www.error);
        }
    }

    /// <summary>
    /// Reads repeated name#country#score&lt;br/&gt; records, turning underscores in the name and
    /// country into spaces. Example: "bob_x#united_states#120&lt;br/&gt;" gives mName[0]="bob x",
    /// mCountry[0]="united states", mScore[0]="120". Parsing stops once an array would go past ten
    /// entries.
    /// </summary>
    public void GetAllNameScoreAndCountry(string str)
    {
        if (str == null)
        {
            return;
        }


        Debug.Log("Score Screen" + str);

        char[] tempArry = str.ToCharArray();

        int playerNameIndex = 0;
        int playerCountryIndex = 0;
        int playerScoreIndex = 0;

        string tempStr = string.Empty;

        bool isName = true;
        bool isCountry = false;

        char tempCharIdentifier = '#';

        // The index moves forward inside each branch, so the loop header has no increment.
        for (int index = 0; index < tempArry.Length; )
        {
            if (tempArry[index] != tempCharIdentifier && isName)
            {
                if (tempArry[index] == '_')
                {
                    tempStr = tempStr + ' ';
                }
                else
                {
                    tempStr = tempStr + tempArry[index];
                }

                index = index + 1;
            }

            else if (tempArry[index] == tempCharIdentifier && isName)
            {
                // Before a slot is written, each store checks its array bound and ends parsing at
                // the eleventh record.
                if (playerNameIndex >= mName.Length)
                {
                    break;
                }

                mName[playerNameIndex++] = tempStr;
                tempStr = string.Empty;
                isName = false;
                isCountry = true;
                index = index + 1;
            }
            else if (tempArry[index] != tempCharIdentifier && isCountry)
            {
                if (tempArry[index] == '_')
                {
                    tempStr = tempStr + ' ';
                }
                else
                {
                    tempStr = tempStr + tempArry[index];
                }

                index = index + 1;
            }
            else if (tempArry[index] == tempCharIdentifier && isCountry)
            {
                if (playerCountryIndex >= mCountry.Length)
                {
                    break;
                }

                mCountry[playerCountryIndex++] = tempStr;
                tempStr = string.Empty;
                isName = false;
                isCountry = false;
                index = index + 1;
            }
            else if (!isName && !isCountry && tempArry[index] != tempCharIdentifier && tempArry[index] != '<' && CharAt(tempArry, index + 1) != 'b' && CharAt(tempArry, index + 2) != 'r' && CharAt(tempArry, index + 3) != '/' && CharAt(tempArry, index + 4) != '>')
            {
                tempStr = tempStr + tempArry[index];
                index = index + 1;
            }
            else if (tempArry[index] == '<' && CharAt(tempArry, index + 1) == 'b' && CharAt(tempArry, index + 2) == 'r' && CharAt(tempArry, index + 3) == '/' && CharAt(tempArry, index + 4) == '>')
            {
                if (playerScoreIndex >= mScore.Length)
                {
                    break;
                }

                mScore[playerScoreIndex++] = tempStr;
                tempStr = string.Empty;
                isName = true;
                isCountry = false;
                index = index + 5;
            }
            else
            {
                index = index + 1;
            }
        }

        // Restarts flag downloads from the first entry for the newly parsed data.
        mFlagIndex = 0;
        _isAllScoreGot = true;
    }

    /// <summary>
    /// Returns '\0' past the end, so the lookahead checks near the end of the text do not index
    /// outside the array.
    /// </summary>
    private static char CharAt(char[] chars, int index)
    {
        return index < chars.Length ? chars[index] : '\0';
    }

    /// <summary>
    /// An empty country at the current index ends the flag chain by clearing _isAllScoreGot.
    /// </summary>
    private void GetFlagfromServer()
    {
        if (string.IsNullOrEmpty(mCountry[mFlagIndex]))
        {
            _isAllScoreGot = false;
            return;
        }

        // Spaces in the country become underscores, and the current time is added as an extra
        // parameter.
        string tempFlagUrl = _FlagPageUrl + RemoveSpace(mCountry[mFlagIndex]) + "&count=" + Time.time;

        WWW request = new WWW(tempFlagUrl.Trim());
        StartCoroutine(WaitForRequestFlagLink(request));
    }

    private string RemoveSpace(string str)
    {
        string tempStr = str.Replace('#', '_');

        tempStr = tempStr.Replace('#', '_');

        tempStr = tempStr.Replace(' ', '_');

        return tempStr;
    }

    /// <summary>
    /// The flag page's response text is treated as the image URL and trimmed before the second
    /// request.
    /// </summary>
    IEnumerator WaitForRequestFlagLink(WWW www)
    {
        yield return www;

        // check for errors
        if (www.error == null)
        {
            string text = www.text;

            GetFlagTextureFromServer(text);
        }
        else
        {
            Debug.Log("WWW Error: " + www.error);
        }
        www.Dispose();
    }

    private void GetFlagTextureFromServer(string str)
    {
        WWW request = new WWW(str.Trim());
        StartCoroutine(WaitForRequestFlagTexture(request));
    }

    /// <summary>
    /// Stores the texture at mFlagIndex; the index advances only below 9, so slot 9 is the last one
    /// filled.
    /// </summary>
    IEnumerator WaitForRequestFlagTexture(WWW www)
    {
        yield return www;

        // check for errors
        if (www.error == null)
        {
            mFlagThumbnail[mFlagIndex] = www.texture;

            if (mFlagIndex < 9)
            {
                mFlagIndex++;
                _isFlagGet = false;
            }
        }
        else
        {
            Debug.Log("WWW Error: " + www.error);
        }
        www.Dispose();
    }

    /// <summary>
    /// Returns "Not Found" for null or empty input, which is why list rows with no country show
    /// that text.
    /// </summary>
    private string FirstCharToUpper(string input)
    {
        if (!string.IsNullOrEmpty(input))
        {
            return input.Substring(0, 1).ToUpper() + input.Substring(1, input.Length - 1);
        }

        return "Not Found";
    }

    private string ReplaceSpaceAndOtherSymbol(string str)
    {
        str = str.Replace('#', '_');

        return str = str.Replace(' ', '_');
    }

    /// <summary>
    /// Example: a 14-character name keeps its first 12 characters, followed by "..".
    /// </summary>
    public string maxString12(string str)
    {
        if (str.Length > 12)
        {
            return str.Substring(0, 12) + "..";
        }
        else
        {
            return str;
        }
    }

    /// <summary>
    /// A string longer than 17 characters keeps its first 18 characters, followed by "..".
    /// </summary>
    public string maxString18(string str)
    {
        if (str.Length > 17)
        {
            return str.Substring(0, 18) + "..";
        }
        else
        {
            return str;
        }
    }

    /// <summary>
    /// Scales a coordinate from the 800-wide layout to the screen; this equals x * Screen.width /
    /// 800, so at 1600 pixels ScaleX(20) gives a change of 100, a delta of 20, and a result of 40.
    /// </summary>
    float ScaleX(float x)
    {
        float Change = ((Screen.width - 800f) / 800f) * 100;  // Change of screen width to 800
        float Delta = (x * Change) / 100;        // Delta change of X

        return (x + Delta);            // Return New X
    }

    /// <summary>
    /// Same scaling against a 480-high layout; at 960 pixels, ScaleY(175) returns 350.
    /// </summary>
    float ScaleY(float y)
    {
        float Change = ((Screen.height - 480f) / 480f) * 100;  // Change of screen height to 480
        float Delta = (y * Change) / 100;        // Delta change of Y

        return (y + Delta);
    }
}
