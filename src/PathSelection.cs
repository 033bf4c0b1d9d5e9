/*
 * Runs the path-selection screen. Start copies the saved "Path"+i unlock flags into
 * GameModel._mLockPath, forces path 0 open and hides the lock and price buttons of open paths. The
 * shown path index is GameModel.minButtonNum, seeded from the saved "SelectedPath". SelectPath
 * either starts gameplay with that index or opens a PathBuyPopUp. While the popup is shown, Update
 * and OnGUI hand over to it; otherwise they refresh the coins and locks and draw the path name and
 * coin count.
 */
using UnityEngine;
using UnityEngine.UI;

public class PathSelection : MonoBehaviour {
	
	private Texture2D[] _mTexturePathName = new Texture2D[10];

	private Texture2D _mTexturePathNameBg;
	private Rect _mRectPathNameBg;	
	
	private AudioPlayer1 _AudioPlayer;	
	[SerializeField] private GUISkin _GuiSkin;
	private GUIStyle _SpeedStyle;
	int _Coins;

	/// <summary>
	/// Indexed in step with GameModel._mLockPath, so each array needs at least that many entries.
	/// </summary>
	public Button[] LockBttn;
	public Button[] PathRate;

	private PathBuyPopUp mPathBuyPopUp;
	void Awake()
	{
		// Setting the index in Awake means it is ready before any Start runs.
		GameModel.minButtonNum  = PlayerPrefs.GetInt ("SelectedPath");
	}

	void  Start (){
		_SpeedStyle = new GUIStyle ();
		_SpeedStyle.fontSize = (int) ScaleX (33);
		GameModel.minButtonNum  = PlayerPrefs.GetInt ("SelectedPath");
		GameObject audioPlayerHandle = GameObject.FindGameObjectWithTag("AudioPlayer");
		_AudioPlayer = (AudioPlayer1)audioPlayerHandle.GetComponent("AudioPlayer1");
		LoadTexture();		
		_Coins = PlayerPrefs.GetInt("TotalCoins");
		for(int i = 0; i < GameModel._mLockPath.Length; i++){
			GameModel._mLockPath[i] = PlayerPrefs.GetInt("Path" + i);
		}
		// Path 0 is playable whatever was saved.
		GameModel._mLockPath[0] = 1;
		CheckPathLock();
		mPathBuyPopUp = new PathBuyPopUp ();
	}
	
	void CheckPathLock(){
		for (int i = 0; i < GameModel._mLockPath.Length; i++) {
			if(GameModel._mLockPath[i] == 1){
				LockBttn[i].GetComponent<RectTransform>().gameObject.SetActive(false);
				PathRate[i].GetComponent<RectTransform>().gameObject.SetActive(false);
			}
		}
	}
	private void LoadTexture (){		
		_mTexturePathNameBg = (Texture2D)Resources.Load("Selection/carselection/Name-Board");
		for (int i = 0; i < _mTexturePathName.Length; i++)
			_mTexturePathName[i] = (Texture2D)Resources.Load("Selection/PathSelection/Path/Name/"+(i+1));
		
		InitializeRect();
	}		
	private void InitializeRect ()	{
		float X = ScaleX(_mTexturePathNameBg.width);
		float Y = ScaleY(_mTexturePathNameBg.height);
		float x = (Screen.width-X)/2;
		float y= -ScaleY(33);
		_mRectPathNameBg = new Rect(x,y,X,Y);
	}	

	void  Update (){
		if(mPathBuyPopUp.mBuyPopUpShow == false){		
			_Coins = PlayerPrefs.GetInt("TotalCoins");
			// Runs every frame the popup is closed, so a path bought in the popup loses its lock
			// buttons and the coin total updates.
			CheckPathLock();
			if(Input.GetKeyDown(KeyCode.Escape)){
				Application.LoadLevel("SelectionScene");
			}
		}else{
			mPathBuyPopUp.Update();
		}
	}
	
	public void  SelectPath ()	{				
		// A flag of 1 means unlocked; any other value opens the buy popup for that index.
		if(GameModel._mLockPath[GameModel.minButtonNum] == 1){				
			LoadingScreen._isLaodingScene = true;
			GameModel._GameScene = GameModel.GameScene.SceneLoading;
			GameModel._PathSelected = GameModel.minButtonNum;
			PlayerPrefs.SetInt("SelectedPath",GameModel._PathSelected);
			_AudioPlayer.StopSound();			
			InitializeAddHandler._GoogleBannerTopAd.HideGoogleBanner();
			Application.LoadLevel("GamePlay");
		}else{	
			mPathBuyPopUp.CheckValue(GameModel.minButtonNum);
			GameModel._IsBuyPopUpOpen = true;
			mPathBuyPopUp.mBuyPopUpShow = true;
		}
	}

	void OnGUI (){
		if(GameModel._GameScene != GameModel.GameScene.SceneLoading){
			if(mPathBuyPopUp.mBuyPopUpShow == false){
				GUI.skin = _GuiSkin;
				GUI.DrawTexture(_mRectPathNameBg,_mTexturePathNameBg);
				// Centres the selected path's name at layout y 48, sized from that path's texture.
				float X = ScaleX(_mTexturePathName[GameModel.minButtonNum].width);
				float Y = ScaleY(_mTexturePathName[GameModel.minButtonNum].height);
				float x = (Screen.width-X)/2;
				float y= ScaleY(48);
				GUI.DrawTexture(new Rect(x,y,X,Y),_mTexturePathName[GameModel.minButtonNum]);
				
				string mStr =  GetTextFromInt(_Coins);
				Vector2 vec = _SpeedStyle.CalcSize(new GUIContent(mStr));
				// The coin label starts at the horizontal centre, 34 layout units above the
				// bottom.
				x = Screen.width/2;
				y = Screen.height - ScaleY(34);
				GUI.Label(new Rect(x,y,vec.x,vec.y),"<color=Black> - "+mStr+"</color>",_SpeedStyle);
				InitializeAddHandler._GoogleBannerTopAd.ShowGoogleBannerAdd();
			}else{
				mPathBuyPopUp.Draw();
				InitializeAddHandler._GoogleBannerTopAd.ShowGoogleBannerAdd();
			}
		}
	}

	private float ScaleX(float x)
	{
		float mulBy=(Screen.width-800f)/800f*100f;
		float add=x*mulBy/100f;
		return x+add;
	}
	
	private float ScaleY(float y)
	{
		float mulBy=(Screen.height-480)/480f*100;
		float add=y*mulBy/100f;
		return y+add;
	}
	/// <summary>
	/// Pads to at least three digits: 7 becomes "007" and 42 becomes "042". Four digits gain one
	/// leading zero, so 1234 becomes "01234"; longer values stay as they are.
	/// </summary>
	private string GetTextFromInt(int score){
		string mStr  = string.Empty + score;
		if(mStr.Length <=3){
				if(mStr.Length == 1)
					mStr = "00" + mStr;
				else if(mStr.Length == 2)
				 mStr = "0" + mStr;
				else if(mStr.Length ==3)
			mStr = string.Empty +  mStr;
		}else if(mStr.Length == 4)
			mStr = "0"+mStr;
		return mStr;
	}
}
