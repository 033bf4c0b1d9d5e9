/*
 * Runs one driving session. Start resets the per-run values in GameModel, spawns every car prefab
 * and keeps only the selected one active, then loads HUD textures and sizes their rectangles
 * against an 800x480 reference screen. Update advances the state machine held in
 * GameModel._GameState (playing, paused, game over): it drains fuel, turns camera travel into
 * metres, raises the distance target, closes jump windows, and switches to game over once fuel or
 * health reaches 1 or below. FixedUpdate reads touches while playing, and after game over waits
 * 101 steps, saves coins and records to PlayerPrefs, then loads the GameOver scene. OnGUI draws
 * the HUD, the target banner, the air-time bonus and the pause or game-over overlays.
 */
using System;
using UnityEngine;


public class GamePlay : MonoBehaviour
{

    /// <summary>
    /// Ids given to each pause-menu GuiButton and matched again in ButtonClicked.
    /// </summary>
    private const int BUTTON_ID_RESUME = 1;
    private const int BUTTON_ID_NEWGAME = 2;
    private const int BUTTON_ID_RATEUS = 3;

    /// <summary>
    /// Only the x position of this transform is read; CalculateDistance turns its movement into
    /// distance.
    /// </summary>
    [SerializeField]
    private Transform _CameraTransform;

    /// <summary>
    /// By use: index 0 is the brake sound, 1 the game-over sound, 2 the jump sound.
    /// </summary>
    [SerializeField]
    private AudioClip[] _GamePlaySound;
    /// <summary>
    /// Pedal areas in GUI coordinates, with the origin at the top left; HandleInput flips touch y
    /// to match them.
    /// </summary>
    private Rect mRaceRect;
    private Rect mBreakRect;


    Texture2D _DistanaceIcon, _TextureCoinIcon,
        _TextureBestScoreIcon, _TextureHealthBg, _TextureHealth,
        _TextureHealthIcon, _TexturePauseBg, _TexturePauseTitle, _TextureGameOverCause,_TextureFuelLowNotiFica;

    Rect _RectDistanceIcon, _RectCoinIcon,
        _RectHealthBg, _RectHealth, _RectHealthIcon, _RectTapToJumpIcon, _RectPauseBg, _RectPauseTitle ,_RectGameOverCause,_RectFuelLowNotiFica;

    /// <summary>
    /// Two frames per pedal: 0 idle and 1 pressed, picked by mRaceImage and mBreakImage. The
    /// tap-to-jump frames alternate.
    /// </summary>
    Texture2D[] _mReceTexture = new Texture2D[2];
    Texture2D[] _mBreakTexture = new Texture2D[2];
    Texture2D[] _TextureTapToJumpIcon = new Texture2D[2];

    [SerializeField]
    private GameObject[] _tempplayerCar;

    /// <summary>
    /// Instances created in SetCar from _tempplayerCar, one for each prefab.
    /// </summary>
    private GameObject[] _playerCar;

    public GameObject[] _BGBeforeSky;
    private GuiButton[] mPauseButton = new GuiButton[3];
    /// <summary>
    /// Best distance over all runs. It is read from and written back to the "LocalBestTraveleDis"
    /// key.
    /// </summary>
    private int _mLocalTopTravDist;
    /// <summary>
    /// True from a jump tap until Update has counted 70 frames of jumpTimer.
    /// </summary>
    public static bool _StartjumpTime = false;
    private int mLoacaEarnedCoins;
    public bool start;
    /// <summary>
    /// When OnGUI sees a value above 1, it lowers it by one and starts an air-time notice. Jump
    /// taps set it to 1 so that they start no notice.
    /// </summary>
    int _AirTimeTime = 2;
    private RateusPopup _RateUsPopup;
    private int _AirTimeSize;
    private float _mFuelWidth;
    [SerializeField]
    private GUISkin _GuiSkin;
    int counter;
    int TapTOjumpImgCntr;
    int TapTOjumpImg;
    float y;
    int jumpTimer;
    int counters, counterss;
    int p;
    /// <summary>
    /// Vertical gap between pause buttons, in reference pixels before ScaleY.
    /// </summary>
    int margin = 40;
    private Vector2 _StartTouch = new Vector2(0, 0);
    private Vector2 _EndTouch = new Vector2(0, 0);
    private bool _WaitForNotice;
    private int _mGameOverWaitConter;
    GameObject[] obs;
    GameObject[] obs1;
    private bool _mGameOverSound;
    private bool _mLevelCompleteNotice;
    int Pausecounter;
    float _mAirTime;
    /// <summary>
    /// Starts true so the first target banner shows as soon as play begins.
    /// </summary>
    private bool _mTargetDistance = true;
    /// <summary>
    /// Banner rotation in degrees. Target raises it by 2 per frame, from -90 up to 0.
    /// </summary>
    private int _mAngle = -90;
    string _Notice = string.Empty;
    int _mGameOverReason;
    private bool _FuelZoom = true;

    /// <summary>
    /// Fractional distance carried between frames. Only whole units become metres.
    /// </summary>
    double mDistanceInPixel;
    float mPrevoiusCamaeraPos;
    double mBackDistanceInPixel;
    float mBackPrevoiusCamaeraPos;
    float _mTrvlDis;

    private int mRaceImage;
    private int mBreakImage;
    GUIStyle _SpeedStyle;
    float _mTextX, _mTextY;
    int _mDiscounter;
    /// <summary>
    /// Lowered on every OnGUI call while an air-time notice shows. A nonzero value later marks that
    /// a notice has run and its 25 coins are due.
    /// </summary>
    int size;
    int _MsizeCountr;
    /// <summary>
    /// Distance in metres that completes the current level. It is raised in steps of 200.
    /// </summary>
    int TargetDistance;

    void Start()
    {
        // Must run before anything below reads GameModel, so a reloaded scene starts from fresh
        // values.
        InitilizeAllParameter();

        _SpeedStyle = new GUIStyle();
        // Font size scales with screen width: 15 at 480 px wide, so 1920 px gives 60.
        _SpeedStyle.fontSize = (15 * Screen.width) / 480;

        // Only the background whose index equals _PathSelected stays active; all others are
        // hidden.
        for (int i = 0; i < _BGBeforeSky.Length; i++)
        {
            if (i == GameModel._PathSelected)
            {
                _BGBeforeSky[i].SetActive(true);
            }
            else
            {
                _BGBeforeSky[i].SetActive(false);
            }
        }

        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        SetCar();

        // Order matters here. LoadTexture ends in InitializeRect, which reads texture sizes, and
        // LoadButton needs the screen size to place buttons.
        LoadTexture();
        LoadButton();
        TargetDistance = PlayerPrefs.GetInt("TargetDistance");
        // PlayerPrefs.GetInt returns 0 for a missing key, so a first run starts at 200 m.
        if (TargetDistance == 0)
        {
            TargetDistance = 200;
        }
        _RateUsPopup = new RateusPopup();
        _mLocalTopTravDist = PlayerPrefs.GetInt("LocalBestTraveleDis");

        // A start value of 2 lets OnGUI, at its first chance, lower the value to 1 and show one
        // air-time notice. When that notice ends, the run earns 25 coins.
        if (GameModel._PathSelected == 9)
        {
            _AirTimeTime = 2;
        }
        else
        {
            _AirTimeTime = 1;
        }
        GameModel._BackDistanceMileStone = 0;
        GameModel._GameState = GameModel.GameState.GameStatePlaying;
        GameModel._GameScene = GameModel.GameScene.GameStateStanding;
        LoadingScreen._isLaodingScene = false;
        InitializeAddHandler._GoogleBannerTopAd.HideGoogleBanner();
        InitializeAddHandler._GoogleBannerBottomAd.HideGoogleBanner();

    }

    /// <summary>
    /// Instantiates every prefab and leaves only the instance at _CarSelected active; an index
    /// outside the array leaves all of them inactive.
    /// </summary>
    private void SetCar()
    {
        this._playerCar = new GameObject[_tempplayerCar.Length];
        // Current health starts at 20, which matches the maximum GameModel._Health that the health
        // bar divides by.
        GameModel._PlayerHealth = 20f;
        for (int i = 0; i < _tempplayerCar.Length; i++)
        {
            this._playerCar[i] = Instantiate(_tempplayerCar[i]);
        }

        for (int j = 0; j < _playerCar.Length; j++)
        {
            if (GameModel._CarSelected == j)
            {
                _playerCar[j].SetActive(true);
            }
            else
            {
                _playerCar[j].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Resets the per-run values. Fuel starts at 20, and Update ends the run once it falls to 1 or
    /// below.
    /// </summary>
    private void InitilizeAllParameter()
    {
        GameModel._Coins = 0;
        GameModel._DistanceMileStone = 0;
        GameModel._Health = 20f;
        GameModel._mCarSpeed = 0f;
        GameModel._Fuel = 20f;
        GameModel._JumpNotice = false;
        GameModel._JumpNoticeFuel = false;
        GameModel._mJump = false;
        GameModel._RemoveNegObj = false;
        GameModel._mAirTime=0;
        GameModel.mTouchRace = false;
        GameModel.mTouchBreak = false;
        GameModel._mDriverInjured = false;

    }

    private void LoadTexture()
    {
        for (int j = 0; j < _mReceTexture.Length; j++)
        {
            // Loads "GamePlay/image/race/1" and "/2", the idle and pressed race frames; the brake
            // frames follow the same pattern.
            _mReceTexture[j] = Resources.Load("GamePlay/image/race/" + (j + 1)) as Texture2D;
        }
        for (int j = 0; j < _mBreakTexture.Length; j++)
        {
            _mBreakTexture[j] = Resources.Load("GamePlay/image/Break/" + (j + 1)) as Texture2D;
        }
        this._TextureHealthBg = Resources.Load<Texture2D>("GamePlay/health/bar");
        this._TextureHealth = Resources.Load<Texture2D>("GamePlay/health/healthbar");
        this._TextureHealthIcon = Resources.Load<Texture2D>("GamePlay/health/healthicon");
        this._DistanaceIcon = Resources.Load<Texture2D>("GamePlay/distance");
        this._TextureCoinIcon = Resources.Load<Texture2D>("GamePlay/coin");
        this._TextureBestScoreIcon = Resources.Load<Texture2D>("GamePlay/best");
        for (int i = 0; i < _TextureTapToJumpIcon.Length; i++)
        {
            this._TextureTapToJumpIcon[i] = Resources.Load<Texture2D>("GamePlay/TapToJump/" + (i + 1));
        }
        // A 1x1 texture with all channels scaled by 0.6 gives black at 60% alpha. GUI.DrawTexture
        // stretches it over the screen as the pause and game-over backdrop.
        _TexturePauseBg = new Texture2D(1, 1);
        _TexturePauseBg.SetPixel(0, 0, Color.black * 0.6f);
        _TexturePauseBg.Apply();
        _TexturePauseTitle = Resources.Load<Texture2D>("GamePause/Game-Paused");
        _TextureFuelLowNotiFica = Resources.Load<Texture2D>("GamePlay/fuel/fuelicon");

        // Needs every texture above loaded, because each rectangle is sized from a texture's width
        // and height.
        InitializeRect();
    }

    private void LoadButton()
    {
        int[] _ButtonId = new int[] { BUTTON_ID_RESUME, BUTTON_ID_NEWGAME, BUTTON_ID_RATEUS };
        for (int i = 0; i < mPauseButton.Length; i++)
        {
            // Button i loads the art at "GamePause/Buttons/i+1" and gets the id at the same index.
            // Its event goes to ButtonClicked.
            mPauseButton[i] = new GuiButton("GamePause/Buttons/" + (i + 1), 0, 0, _ButtonId[i]);
            mPauseButton[i].ButtonPressedEvent += new GuiButton.ButtonPressed(ButtonClicked);
        }
        SetButtonPosition();
    }
    /// <summary>
    /// Resume returns to play. New game reloads the GamePlay scene, so Start resets everything.
    /// Rate-us sets the flag that makes Update and OnGUI hand control to the popup.
    /// </summary>
    void ButtonClicked(int id)
    {
        switch (id)
        {
            case BUTTON_ID_RESUME:
                GameModel._GameState = GameModel.GameState.GameStatePlaying;
                break;

            case BUTTON_ID_NEWGAME:
                Application.LoadLevel("GamePlay");
                break;

            case BUTTON_ID_RATEUS:
                _RateUsPopup.IsRateUsShow = true;
                break;

        }
    }

    /// <summary>
    /// Places the buttons against the right edge, stacked around the vertical centre. With a screen
    /// 480 high, 60 px buttons and a scale of 1, their tops fall at 150, 220 and 290, leaving 10 px
    /// between them.
    /// </summary>
    void SetButtonPosition()
    {
        float tempx = 0;
        float tempy = 0;
        for (int i = 0; i < mPauseButton.Length; i++)
        {
            tempx = Screen.width - mPauseButton[i].Width;
            tempy = (Screen.height - (mPauseButton.Length - i) * mPauseButton[i].Height) / 2f + i * ScaleY(margin);
            mPauseButton[i].X = tempx;
            mPauseButton[i].Y = tempy;
        }
    }

    /// <summary>
    /// Every size goes through ScaleX and ScaleY, so the layout keeps its proportions relative to
    /// the 800x480 reference.
    /// </summary>
    private void InitializeRect()
    {
        float tempWidth = ScaleX(_TextureHealthBg.width);
        float tempHeight = ScaleY(_TextureHealthBg.height);
        float tempX = Screen.width - tempWidth - ScaleX(10);
        float tempY = ScaleY(10);
        this._RectHealthBg = new Rect(tempX, tempY, tempWidth, tempHeight);
        // The fill rectangle starts at the same size as its background. Update then narrows its
        // width to match current health.
        this._RectHealth = new Rect(tempX, tempY, tempWidth, tempHeight);

        tempWidth = ScaleX(_TextureHealthIcon.width);
        tempHeight = ScaleY(_TextureHealthIcon.height);
        // Puts the health icon directly to the left of the bar.
        tempX = _RectHealthBg.x - tempWidth;
        tempY = ScaleY(5);
        this._RectHealthIcon = new Rect(tempX, tempY, tempWidth, tempHeight);

        tempWidth = ScaleX(_DistanaceIcon.width);
        tempHeight = ScaleY(_DistanaceIcon.height);
        tempX = ScaleX(10);
        tempY = ScaleY(10);
        this._RectDistanceIcon = new Rect(tempX, tempY, tempWidth, tempHeight);

        tempWidth = ScaleX(_TextureCoinIcon.width);
        tempHeight = ScaleY(_TextureCoinIcon.height);
        tempX = ScaleX(10);
        tempY = _RectDistanceIcon.y + _RectDistanceIcon.height + ScaleY(5);
        this._RectCoinIcon = new Rect(tempX, tempY, tempWidth, tempHeight);

        tempWidth = ScaleX(_TextureTapToJumpIcon[0].width);
        tempHeight = ScaleY(_TextureTapToJumpIcon[0].height);
        tempX = (Screen.width - tempWidth) / 2;
        tempY = (Screen.height - tempHeight) / 2;
        this._RectTapToJumpIcon = new Rect(tempX, tempY, tempWidth, tempHeight);

        // The race pedal sits at the bottom right, 50 scaled px in from the edge and pushed 5 px
        // below the bottom. The brake mirrors it at 55 px from the left.
        mRaceRect = new Rect(Screen.width - ScaleX(_mReceTexture[0].width) - ScaleX(50), Screen.height + ScaleY(5) - ScaleY(_mReceTexture[0].height), ScaleX(_mReceTexture[0].width), ScaleY(_mReceTexture[0].height));
        mBreakRect = new Rect(ScaleX(55), Screen.height - ScaleY(_mBreakTexture[0].height) + ScaleY(5), ScaleX(_mBreakTexture[0].width), ScaleY(_mBreakTexture[0].height));

        // Covers the whole screen, so x and y work out to 0.
        tempWidth = Screen.width;
        tempHeight = Screen.height;
        tempX = (Screen.width - tempWidth) / 2;
        tempY = (Screen.height - tempHeight) / 2;
        this._RectPauseBg = new Rect(tempX, tempY, tempWidth, tempHeight);
        tempWidth = ScaleX(_TexturePauseTitle.width);
        tempHeight = ScaleY(_TexturePauseTitle.height);
        tempX = ScaleX(50);
        tempY = ScaleY(5);
        this._RectPauseTitle = new Rect(tempX, tempY, tempWidth, tempHeight);

        tempWidth = ScaleX(_TextureFuelLowNotiFica.width);
        tempHeight = ScaleY(_TextureFuelLowNotiFica.height);
        tempX = ((Screen.width - tempWidth) / 2);
        tempY = ((Screen.height - tempHeight) / 2);
        // Keeps the full width so FuelAnnimation can pulse between 75% and 100% of it.
        _mFuelWidth = tempWidth;
        this._RectFuelLowNotiFica = new Rect(tempX, tempY, tempWidth, tempHeight);
    }


    private void FixedUpdate()
    {
        if (GameModel._GameState == GameModel.GameState.GameStatePlaying)
        {
            // Touch handling runs only while playing; paused and game-over input is read in Update
            // instead.
            HandleInput();

        }

        else if (GameModel._GameState == GameModel.GameState.GameStateGameOver)
        {
            // Counts fixed steps after game over; at Unity's default 0.02 s step, 101 steps is
            // about two seconds.
            _mGameOverWaitConter++;
            // _mGameOverSound makes the game-over clip play only once.
            if (GameModel._isCarSoundEnabled && !_mGameOverSound)
            {
                _mGameOverSound = true;
                GetComponent<AudioSource>().PlayOneShot(_GamePlaySound[1], 0.3f);
            }
            // The equality test means coins and records are saved exactly once, right before the
            // GameOver scene loads.
            if (_mGameOverWaitConter == 101)
            {
                int tempEarnedCoins = PlayerPrefs.GetInt("TotalCoins");
                // Adds this run's coins to the stored running total.
                PlayerPrefs.SetInt("TotalCoins", GameModel._Coins + tempEarnedCoins);
                PlayerPrefs.SetInt("TargetDistance", TargetDistance);
                PlayerPrefs.SetInt("LocalBestTraveleDis", _mLocalTopTravDist);
                Application.LoadLevel("GameOver");
            }
        }

    }

    /// <summary>
    /// Animates the target banner. The text slides from the top-left corner toward the centre while
    /// rotating upright, holds for 100 frames, and then resets its position and angle.
    /// </summary>
    void Target()
    {
        if (_mLevelCompleteNotice)
        {
            _Notice = "Congratulation! Level Completed";
        }
        else {
            // The level number is TargetDistance / 200; a target of 400 reads "Level 2 : Reach 400
            // m".
            _Notice = "Level " + GetTextFromIntLevel((TargetDistance/200)) + " : Reach " + GetTextFromIntForTarget(TargetDistance) + " m";
        }
        // Estimates the centred x position from half a font size per character. A 24-character
        // notice at font 15 on a 480-wide screen stops at (480 - 180) / 2 = 150.
        if (((Screen.width - (_Notice.Length * _SpeedStyle.fontSize) / 2) / 2) > _mTextX)
        {
            _mTextX = _mTextX + ScaleX(3.9f);

        }
        else
        {
            // Counts frames once the text has arrived; after 100 of them the banner resets.
            _mDiscounter++;
            if (_mDiscounter > 100)
            {
                _mTextX = 0;
                _mTextY = 0;
                _mAngle = -90;
                _mDiscounter = 0;
                // Ending the level-complete banner leaves _mTargetDistance true, so the next
                // level's target banner plays straight after it. Ending a target banner hides
                // banners altogether.
                if (_mLevelCompleteNotice)
                {
                    _mLevelCompleteNotice = false;
                }
                else
                {
                    _mTargetDistance = false;
                }
            }
        }
        // The vertical slide runs on its own schedule and stops at half the screen height.
        if ((Screen.height / 2) > _mTextY)
        {
            _mTextY = _mTextY + ScaleY(4.05f);
        }
        // Steps of 2 bring the angle from -90 to 0 in 45 frames.
        if (_mAngle < 0)
        {
            _mAngle = _mAngle + 2;
        }
    }

    private void Update()
    {

        if (GameModel._GameState == GameModel.GameState.GameStatePlaying)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // Escape pauses the game and saves the target and best distance first.
                // Pausecounter restarts so the pause menu can apply its delay.
                Pausecounter = 0;
                PlayerPrefs.SetInt("TargetDistance", TargetDistance);
                PlayerPrefs.SetInt("LocalBestTraveleDis", _mLocalTopTravDist);
                GameModel._GameState = GameModel.GameState.GameStatePaused;
            }

            // Passing the target raises it by 200 and queues the level-complete banner. A target
            // of 200 with 201 m travelled becomes 400.
            if (TargetDistance < GameModel._DistanceMileStone)
            {
                DistanceTarget();
                _mLevelCompleteNotice = true;
                _mTargetDistance = true;
            }
            if (_mTargetDistance)
            {
                Target();
            }
            // Switches the tap-to-jump frame between 0 and 1 every 20 frames.
            TapTOjumpImgCntr = TapTOjumpImgCntr + 1;
            if (TapTOjumpImgCntr % 20 == 0)
            {
                TapTOjumpImg++;
                if (TapTOjumpImg > 1)
                {
                    TapTOjumpImg = 0;
                }
            }


            // Fuel drains 0.002 per frame, not per second. Going from 20 to the game-over level of
            // 1 takes 9500 frames.
            if (GameModel._Fuel > 0.1)
            {
                GameModel._Fuel = GameModel._Fuel - 0.002f;
            }
            if (_mLocalTopTravDist < GameModel._DistanceMileStone)
            {
                _mLocalTopTravDist = GameModel._DistanceMileStone;
            }
            CalculateDistance();
            // Jump flags clear once jumpTimer passes 20, and the jump window closes once it passes
            // 70.
            if (_StartjumpTime)
            {
                jumpTimer = jumpTimer + 1;
                if (jumpTimer > 20)
                {
                    GameModel._mJump = false;
                    GameModel._mJumpHealth = false;
                    GameModel._mJumpFuel = false;
                }
                if (jumpTimer > 70)
                {
                    jumpTimer = 0;
                    _StartjumpTime = false;
                }
            }
            // Width scales with current health over maximum health. A 200 px bar at 10 of 20
            // health is 100 px wide.
            this._RectHealth.width = (this._RectHealthBg.width) / GameModel._Health * GameModel._PlayerHealth;
            if (GameModel._Fuel <= 1 || (GameModel._PlayerHealth <= 1))
            {
                GameModel._GameState = GameModel.GameState.GameStateGameOver;
            }
        }
        else if (GameModel._GameState == GameModel.GameState.GameStatePaused)
        {
            if (!_RateUsPopup.IsRateUsShow)
            {
                // A second Escape leaves the game only after more than five paused frames.
                Pausecounter = Pausecounter + 1;
                for (int i = 0; i < mPauseButton.Length; i++)
                {
                    mPauseButton[i].HandleInput();
                }
                if (Pausecounter > 5 && Input.GetKeyDown(KeyCode.Escape))
                {
                    // Leaving through Escape adds the run's coins to the stored total and loads
                    // the "path" scene.
                    GameModel.minButtonNum = PlayerPrefs.GetInt("SelectedPath");
                    int tempEarnedCoins = PlayerPrefs.GetInt("TotalCoins");
                    PlayerPrefs.SetInt("TotalCoins", GameModel._Coins + tempEarnedCoins);
                    Application.LoadLevel("path");
                }
            }
            else
            {
                // While the rate-us popup is open, it takes the input, and Escape closes it back
                // to the pause menu.
                _RateUsPopup.HandleInput();
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    _RateUsPopup.IsRateUsShow = false;
                }
            }

        }
        else if (GameModel._GameState == GameModel.GameState.GameStateGameOver)
        {

            // A null texture means no cause has been picked yet, so the reason is worked out only
            // once. Injury gives reason 2, fuel under 1.1 gives 0, and anything else gives 1;
            // these map to "gameover/1" to "gameover/3".
            if (_TextureGameOverCause == null)
            {
                if (GameModel._mDriverInjured)
                {
                    _mGameOverReason = 2;
                }
                else if (GameModel._Fuel < 1.1f)
                {
                    _mGameOverReason = 0;
                }
                else
                {
                    _mGameOverReason = 1;
                }
                _TextureGameOverCause = Resources.Load<Texture2D>("gameover/" + (_mGameOverReason + 1));
                // The cause image starts just above the top edge, horizontally centred.
                _RectGameOverCause = new Rect((Screen.width - ScaleX(_TextureGameOverCause.width)) / 2, -ScaleY(_TextureGameOverCause.height), ScaleX(_TextureGameOverCause.width), ScaleY(_TextureGameOverCause.height));
            }

            if (_TextureGameOverCause != null)
            {
                // Slides the image down 20 scaled px per frame until its top reaches the centred
                // position. The last step can pass that position by less than one step.
                if (_RectGameOverCause.y < ((Screen.height - ScaleY(_TextureGameOverCause.height)) / 2))
                {
                    _RectGameOverCause.y += ScaleY(20);
                }
            }
        }
    }

    /// <summary>
    /// Sending the app to the background pauses a running game; in any other state this does
    /// nothing.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (GameModel._GameState == GameModel.GameState.GameStatePlaying)
        {
            GameModel._GameState = GameModel.GameState.GameStatePaused;
        }
    }
    /// <summary>
    /// Forward camera movement adds whole metres to _DistanceMileStone and keeps the fraction. From
    /// x 10.0 to 12.7 with 0.4 carried, the sum 3.1 adds 3 metres and leaves 0.1. Because the loop
    /// test is "&gt; 1", an exact 1.0 waits for the next frame.
    /// </summary>
    private void CalculateDistance()
    {
        if (mPrevoiusCamaeraPos < _CameraTransform.position.x)
        {

            double tempDistance = _CameraTransform.position.x - mPrevoiusCamaeraPos;
            mDistanceInPixel = mDistanceInPixel + tempDistance;
            while (mDistanceInPixel > 1)
            {
                GameModel._DistanceMileStone++;

                // Any forward progress clears the backward count.
                if (GameModel._BackDistanceMileStone != 0)
                    GameModel._BackDistanceMileStone = 0;
                mDistanceInPixel--;
            }
            mPrevoiusCamaeraPos = _CameraTransform.position.x;

            // Syncs the backward reference point so that backward tracking measures from here.
            mBackPrevoiusCamaeraPos = _CameraTransform.position.x;

            if (!GameModel.mMoveBg)
            {
                GameModel.mMoveBg = true;
            }
        }
        else
        {

            // Here the camera has not passed its furthest x. Moving back raises
            // _BackDistanceMileStone once per whole unit, and moving forward while still behind
            // that point lowers it.
            GameModel.mMoveBg = false;
            _mTrvlDis = _CameraTransform.position.x - mBackPrevoiusCamaeraPos;
            double tempDistance = Mathf.Abs(_mTrvlDis);
            mBackDistanceInPixel = mBackDistanceInPixel + tempDistance;
            while (mBackDistanceInPixel > 1)
            {
                mBackDistanceInPixel--;
                if (_mTrvlDis < 0)
                    GameModel._BackDistanceMileStone++;
                else
                    GameModel._BackDistanceMileStone--;
            }
            mBackPrevoiusCamaeraPos = _CameraTransform.position.x;
        }
    }
    /// <summary>
    /// Reads only the first touch. Touch positions have their origin at the bottom left, so y is
    /// flipped to match the GUI rectangles.
    /// </summary>
    private void HandleInput()
    {
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            Vector2 pos = touch.position;
            switch (touch.phase)
            {

                case TouchPhase.Began:
                    {
                        TouchRaceAndBreak(pos.x, Screen.height - pos.y);
                        _StartTouch = new Vector2(pos.x, Screen.height - pos.y);
                    }
                    break;

                case TouchPhase.Moved:
                    {
                        TouchRaceAndBreak(pos.x, Screen.height - pos.y);
                    }
                    break;

                case TouchPhase.Stationary:
                    {
                        TouchRaceAndBreak(pos.x, Screen.height - pos.y);
                    }
                    break;

                // Lifting the finger releases both pedals, shows the idle frames and returns
                // direction to 0.
                case TouchPhase.Ended:
                    {
                        _EndTouch = new Vector2(pos.x, Screen.height - pos.y);
                        GameModel.mTouchRace = false;
                        GameModel.mTouchBreak = false;
                        mRaceImage = 0;
                        mBreakImage = 0;
                        GameModel.direction = 0;
                    }
                    break;
            }

        }
        else
        {
            // With no touch, both pedal flags clear but direction keeps its value.
            GameModel.mTouchRace = false;
            GameModel.mTouchBreak = false;
        }

    }

    /// <summary>
    /// Each call while the race pedal is held adds 0.1 to direction, capped at 1, so about ten
    /// fixed steps take it from 0 to full. The brake subtracts the same amount with a floor of -1.
    /// </summary>
    private void TouchRaceAndBreak(float x, float y)
    {
        if (mRaceRect.Contains(new Vector2(x, y)))
        {


            GameModel.mTouchBreak = false;


            GameModel.mTouchRace = true;
            if (GameModel.direction < 1)
            {
                GameModel.direction = GameModel.direction + 0.1f;

            }
            if (GameModel.direction > 1)
            {
                GameModel.direction = 1;
            }
            mRaceImage = 1;
        }
        else if (mBreakRect.Contains(new Vector2(x, y)))
        {

            GameModel.mTouchRace = false;


            GameModel.mTouchBreak = true;
            mBreakImage = 1;
            if (GameModel.direction > -1)
            {
                GameModel.direction = GameModel.direction - 0.1f;

            }
            if (GameModel.direction < -1)
            {
                GameModel.direction = -1;
            }
            //Sound Break
            if (GameModel._isCarSoundEnabled && !GetComponent<AudioSource>().isPlaying)
            {
                GetComponent<AudioSource>().PlayOneShot(_GamePlaySound[0], 0.3f);
            }

        }
        else
        {
            // A touch outside both pedals counts as a jump tap, but only while the car is not
            // turned. Each pending notice is checked on its own, so one tap can fire a regular,
            // fuel and health jump together.
            GameModel.mTouchRace = false;
            GameModel.mTouchBreak = false;

            //Jump
            if (!GameModel._CarTurned)
            {
                if (GameModel._JumpNotice)
                {
                    if (GameModel._isCarSoundEnabled)
                    {
                        GetComponent<AudioSource>().PlayOneShot(_GamePlaySound[2], 0.3f);
                    }
                    _StartjumpTime = true;
                    GameModel._mJump = true;
                    // Horizontal jump speed comes from the gap between GameModel._ObjPosX and this
                    // object's x.
                    GameModel._JumpSpeedX = GameModel._ObjPosX - transform.position.x;
                    GameModel._JumpNotice = false;
                    GameObject carBody = GameObject.FindGameObjectWithTag("CarBody");
                    if (carBody != null)
                    {
                        GameModel._carY = carBody.transform.position.y;
                    }
                    // A value of 1 stops OnGUI from starting an air-time notice for this jump.
                    _AirTimeTime = 1;
                }
                if (GameModel._JumpNoticeFuel)
                {
                    if (GameModel._isCarSoundEnabled)
                    {
                        GetComponent<AudioSource>().PlayOneShot(_GamePlaySound[2], 0.3f);
                    }
                    _StartjumpTime = true;
                    GameModel._mJumpFuel = true;
                    GameModel._JumpNoticeFuel = false;
                    _AirTimeTime = 1;

                }
                if (GameModel._JumpNoticeHealth)
                {
                    if (GameModel._isCarSoundEnabled)
                    {
                        GetComponent<AudioSource>().PlayOneShot(_GamePlaySound[2], 0.3f);
                    }
                    _StartjumpTime = true;
                    GameModel._mJumpHealth = true;                    
                    GameModel._JumpNoticeHealth = false;
                    _AirTimeTime = 1;
                }      
            }
        }
    }


    /// <summary>
    /// Draws in order, so later items cover earlier ones. The pause and game-over backdrops
    /// therefore dim the HUD beneath them.
    /// </summary>
    void OnGUI()
    {
       
        GUI.DrawTexture(this.mRaceRect, _mReceTexture[mRaceImage]);
        GUI.DrawTexture(this.mBreakRect, _mBreakTexture[mBreakImage]);

        GUI.DrawTexture(this._RectHealthIcon, this._TextureHealthIcon);
        GUI.DrawTexture(this._RectHealthBg, this._TextureHealthBg);
        // The group clips the full-size fill texture to the health width, so the bar shrinks
        // without stretching.
        GUI.BeginGroup(new Rect(this._RectHealthBg.x, this._RectHealthBg.y, _RectHealth.width, _RectHealthBg.height));
        GUI.DrawTexture(new Rect(0, 0, this._RectHealthBg.width, this._RectHealthBg.height), this._TextureHealth);
        GUI.EndGroup();

        GUI.DrawTexture(this._RectDistanceIcon, this._DistanaceIcon);
        GUI.DrawTexture(this._RectCoinIcon, this._TextureCoinIcon);
        float x;
        float y;
        // Below 1.8 fuel the warning icon pulses. It is re-centred on every call because
        // FuelAnnimation changes its size.
        if (GameModel._Fuel < 1.8f && GameModel._GameState == GameModel.GameState.GameStatePlaying)
        {
            FuelAnnimation();
            float _width = _RectFuelLowNotiFica.width;
            float _height = _RectFuelLowNotiFica.height;
            x = (Screen.width - _width) / 2;
            y = (Screen.height - _height) / 2;
            _RectFuelLowNotiFica = new Rect(x, y, _width, _height);
            GUI.DrawTexture(_RectFuelLowNotiFica, _TextureFuelLowNotiFica);
        }
        // The base font is restored on every pass, because the air-time notice enlarges it.
        _SpeedStyle.fontSize = (15 * Screen.width) / 480;
        // Builds text like "057/200m  (" from 57 m travelled against a 200 m target.
        String vString = GetTextFromInt(GameModel._DistanceMileStone) + "/" + GetTextFromIntForTarget(TargetDistance) + "m  (";
        Vector2 tTextSize = _SpeedStyle.CalcSize(new GUIContent(vString));
        x = _RectDistanceIcon.x + _RectDistanceIcon.width + ScaleX(5);
        y = this._RectDistanceIcon.y;
        GUI.Label(new Rect(x, y, tTextSize.x, tTextSize.y), "<color=White>" + vString + "</color>", _SpeedStyle);
        // The best-score icon goes after an estimated text width of half a font size per
        // character; it does not use the measured size.
        float x1 = x + (vString.Length) * _SpeedStyle.fontSize / 2;
        GUI.DrawTexture(new Rect(x1, y, ScaleX(this._TextureBestScoreIcon.width), ScaleY(_TextureBestScoreIcon.height)), this._TextureBestScoreIcon);

        vString = GetTextFromInt(_mLocalTopTravDist) + "m)";
        x = x1 + ScaleX(_TextureBestScoreIcon.width) + ScaleX(2);
        GUI.Label(new Rect(x, y, tTextSize.x, tTextSize.y), "<color=White>" + vString + "</color>", _SpeedStyle);

        x = _RectCoinIcon.x + _RectCoinIcon.width + ScaleX(5);
        y = this._RectCoinIcon.y + ScaleY(5);

        // The coin label reuses the size measured for the distance text.
        GUI.Label(new Rect(x, y, tTextSize.x, tTextSize.y), "<color=White>" + GetTextFromInt(GameModel._Coins) + "</color>", _SpeedStyle);
        if (GameModel._JumpNotice || GameModel._JumpNoticeFuel || GameModel._JumpNoticeHealth)
        {
            GUI.DrawTexture(this._RectTapToJumpIcon, this._TextureTapToJumpIcon[TapTOjumpImg]);
        }

        //Target
        if (_mTargetDistance)
        {
            GUI.skin = _GuiSkin;
            Matrix4x4 _matrixBackup = GUI.matrix;
            // Rotates the GUI around the banner's own origin, then restores the saved matrix so
            // later drawing is not rotated.
            GUIUtility.RotateAroundPivot(_mAngle, new Vector2(_mTextX, _mTextY));
            GUI.Label(new Rect(_mTextX, _mTextY, tTextSize.x, tTextSize.y), "<color=White>" + _Notice + "</color>", _SpeedStyle);

            GUI.matrix = _matrixBackup;

        }

        // The notice lasts one second after the stamp in _mAirTimeNotice. The font starts near
        // twice the base size and shrinks by one each call; with base 15 and size -5 it is 25.
        if (GameModel._mAirTimeNotice + 1 > Time.fixedTime)
        {
            size--;
            _AirTimeSize = _SpeedStyle.fontSize * 2 + size;

            // The font never drops below the base size.
            if (_AirTimeSize > (15 * Screen.width) / 480)
            {
                _SpeedStyle.fontSize = _AirTimeSize;

            }
            else
            {
                _SpeedStyle.fontSize = (15 * Screen.width) / 480;
            }
            String vString1 = "Air Time";
            String vString2 = "25";
            Matrix4x4 _matrixBackup = GUI.matrix;
            GUIUtility.RotateAroundPivot(-40, new Vector2(Screen.width - (vString1.Length) * _SpeedStyle.fontSize / 2 - ScaleX(100), ScaleY(125)));
            GUI.Label(new Rect(Screen.width - 1.5f * ((vString1.Length) * _SpeedStyle.fontSize / 2), ScaleY(125), tTextSize.x, tTextSize.y), "<color=White>" + vString1 + "</color>", _SpeedStyle);
            GUI.Label(new Rect(Screen.width - 5 * ((vString2.Length) * _SpeedStyle.fontSize / 2), ScaleY(150), tTextSize.x, tTextSize.y), "<color=White>" + vString2 + "</color>", _SpeedStyle);
            GUI.matrix = _matrixBackup;
        }
        else
        {
            // A nonzero size means a notice has just ended, so 25 coins are added once and size
            // resets.
            if (size != 0)
            {
                GameModel._Coins += 25;
                size = 0;
            }
            // A pending count above 1 stamps the current time and starts the next notice.
            if (_AirTimeTime > 1)
            {
                _AirTimeTime--;
                GameModel._mAirTimeNotice = Time.fixedTime;
            }
        }

        if (GameModel._GameState == GameModel.GameState.GameStatePaused)
        {
            GUI.DrawTexture(this._RectPauseBg, this._TexturePauseBg);
            if (!_RateUsPopup.IsRateUsShow)
            {
                GUI.DrawTexture(this._RectPauseTitle, this._TexturePauseTitle);
                for (int i = 0; i < mPauseButton.Length; i++)
                {
                    mPauseButton[i].OnGui();
                }
            }
            else
            {
                _RateUsPopup.OnGui();
            }
        }


        if (GameModel._GameState == GameModel.GameState.GameStateGameOver)
        {
            GUI.DrawTexture(this._RectPauseBg, this._TexturePauseBg);
            GUI.DrawTexture(this._RectGameOverCause, this._TextureGameOverCause);
        }
    }


    /// <summary>
    /// Pulses the fuel warning: it shrinks 1 px wide and 1.2 px high per call down to 75% of the
    /// full width, then grows back. Because the second test follows the first, a direction flip
    /// takes effect within the same call.
    /// </summary>
    void FuelAnnimation()
    {
        if (_FuelZoom)
        {

            if (_mFuelWidth * .75f < _RectFuelLowNotiFica.width)
            {
                _RectFuelLowNotiFica.width--;
                _RectFuelLowNotiFica.height -= 1.2f;
            }
            else
            {
                _FuelZoom = false;
            }
        }
        if (!_FuelZoom)
        {
            if (_mFuelWidth > _RectFuelLowNotiFica.width)
            {
                _RectFuelLowNotiFica.width++;
                _RectFuelLowNotiFica.height += 1.2f;

            }
            else
            {
                _FuelZoom = true;
            }
        }
    }
    /// <summary>
    /// Each level adds 200 m to the target.
    /// </summary>
    void DistanceTarget()
    {
        TargetDistance += 200;
    }

    /// <summary>
    /// Pads to at least three digits and gives four-digit values a leading zero: 7 becomes "007",
    /// 57 becomes "057", 1234 becomes "01234". Longer values are unchanged.
    /// </summary>
    string GetTextFromInt(int score)
    {
        String _value = string.Empty + score;
        if (_value.Length <= 3)
        {
            if (_value.Length == 1)
            {
                _value = string.Empty + "00" + _value;
            }
            else if (_value.Length == 2)
            {
                _value = string.Empty + "0" + _value;
            }
            else if (_value.Length == 3)
            {
                _value = string.Empty + _value;
            }
        }
        else if (_value.Length == 4)
        {
            _value = string.Empty + "0" + _value;
        }
        return _value;
    }
    /// <summary>
    /// Pads to at least three digits only: 7 becomes "007", while 1200 stays "1200".
    /// </summary>
    string GetTextFromIntForTarget(int score)
    {
        String _value = string.Empty + score;
        if (_value.Length <= 3)
        {
            if (_value.Length == 1)
            {
                _value = string.Empty + "00" + _value;
            }
            else if (_value.Length == 2)
            {
                _value = string.Empty + "0" + _value;
            }
            else if (_value.Length == 3)
            {
                _value = string.Empty + _value;
            }
        }
        else if (_value.Length == 4)
        {
            _value = string.Empty + _value;
        }
        return _value;
    }
    /// <summary>
    /// Returns the plain decimal text; no branch here changes it.
    /// </summary>
    string GetTextFromIntLevel(int score)
    {
        String _value = string.Empty + score;
        if (_value.Length == 1)
        {
            _value = string.Empty + _value;
        }
        return _value;
    }

    /// <summary>
    /// Works out to x * Screen.width / 800. At 1600 px wide the percentage is 100 and the result
    /// doubles; at 400 px it is -50 and the result halves.
    /// </summary>
    public float ScaleX(float x)
    {
        float orginalWidth = (Screen.width - 800f) / 800f * 100f;
        float additionWidth = (x * orginalWidth) / 100;
        return x + additionWidth;
    }

    /// <summary>
    /// Same as ScaleX against a 480-high reference, so 960 px high doubles y.
    /// </summary>
    public float ScaleY(float y)
    {
        float orginalheight = (Screen.height - 480f) / 480f * 100f;
        float additionheight = (y * orginalheight) / 100;
        return y + additionheight;

    }
}
