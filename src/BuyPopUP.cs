/*
 * Modal popup, drawn with immediate-mode GUI, that lets the player spend stored coins to unlock a
 * car. A caller runs CheckValue with the car index and sets mBuyPopUpShow, then calls Update each
 * frame and Draw from OnGUI. Whether PlayerPrefs "TotalCoins" covers GameModel._mRequiredCoin for
 * that index decides which texture is drawn and whether one or two buttons appear. A purchase
 * deducts the price, marks the car unlocked in GameModel and PlayerPrefs, closes the popup and
 * raises mLoadUnlockTexture.
 */
using UnityEngine;

public class BuyPopUP {
	private GUIStyle _Font;
	
	private Texture2D[] mTextureUnlockPopUp=new Texture2D[2];
	
	private Texture2D BlackTexture;
	
	private Rect mRectUnLockPopUp;
	private int mObjNumber;
	
	public bool mBuyPopUpShow=false;
	
	private GuiButton[] UnLockPopUp = new GuiButton[2];
	
	private const int UNLOCK_BUTTON_ID = 1;
	private const int BACK_BUTTON_ID = 2;
	
	private bool _mSufficientCoins;
	/// <summary>
	/// Set after a purchase and never cleared in this class.
	/// </summary>
	public bool mLoadUnlockTexture=false;
	
	private int coins;
	public BuyPopUP(){
		_Font=new GUIStyle();
		// Sizes scale from an 800×480 reference: ScaleX(30) on a 1600-wide screen gives 60.
		_Font.fontSize=(int)ScaleX(30f);
		
		for(int i=0;i<mTextureUnlockPopUp.Length;i++){
			// Texture 0 is drawn when coins suffice and texture 1 when they do not; the size of
			// texture 0 sets the centred rectangle.
			mTextureUnlockPopUp[i] = Resources.Load<Texture2D>("Selection/popup/"+(i+1));
		}
		
		// Stretched over the screen at 0.8 alpha in Draw to dim the scene behind the popup.
		BlackTexture = new Texture2D(1, 1);
		BlackTexture.SetPixel(0,0,Color.black);
		BlackTexture.Apply();
		float width = ScaleX(mTextureUnlockPopUp[0].width);
		float height = ScaleY(mTextureUnlockPopUp[0].height);
		float x = (Screen.width-width)/2;
		float y = (Screen.height-height)/2;
		
		mRectUnLockPopUp = new Rect(x, y, width, height);
		LoadButton ();
	}
	
	/// <summary>
	/// The comparison is made once, and its result fixes which buttons Update and Draw use until
	/// the next call.
	/// </summary>
	public void CheckValue(int objNumber){
		mObjNumber=objNumber;
		if(GameModel._mRequiredCoin [mObjNumber] <= PlayerPrefs.GetInt("TotalCoins") ){
			_mSufficientCoins = true;
		} else {
			_mSufficientCoins = false;
		}
	}
	
	private void LoadButton(){
		int[] buttonIds = new int[] {BACK_BUTTON_ID,UNLOCK_BUTTON_ID};
		
		for (int j = 0; j < UnLockPopUp.Length; j++) {
			UnLockPopUp[j] = new GuiButton("Selection/PopUpButton/"+(j+1), 0, 0, buttonIds[j]);
			UnLockPopUp[j].ButtonPressedEvent += new GuiButton.ButtonPressed(ButtonClicked);
		}
		
		SetButtonPosition();
	}
	
	private void SetButtonPosition(){
		float x=0, y=0;
		for (int i = 0; i < UnLockPopUp.Length; i++) {
			if(i == 0){
				x = (Screen.width-UnLockPopUp[0].Width)/2; y = ScaleY (300F);
			} else if(i == 1){
				x = (Screen.width-UnLockPopUp[0].Width)/2; y = ScaleY (300F);
			}
			UnLockPopUp[i].X = x;
			UnLockPopUp[i].Y = y;
		}
	}
	
	/// <summary>
	/// Id 1 deducts the price of the car chosen in the last CheckValue, for example 500 coins minus
	/// 300 leaves 200, then saves "Car" plus the index as 1. Id 2 only closes the popup.
	/// </summary>
	void ButtonClicked(int id){
		switch (id) {
		case UNLOCK_BUTTON_ID:
			coins = PlayerPrefs.GetInt("TotalCoins") - GameModel._mRequiredCoin [mObjNumber];
			PlayerPrefs.SetInt("TotalCoins", coins);
			GameModel._mLockCar [mObjNumber]=1;
			PlayerPrefs.SetInt("Car"+mObjNumber,1);
			mBuyPopUpShow=false;
			GameModel._IsBuyPopUpOpen = false;
			mLoadUnlockTexture=true;
			break;
		case BACK_BUTTON_ID:
			mBuyPopUpShow=false;
			GameModel._IsBuyPopUpOpen = false;
			break;
			
		}
	}
	/// <summary>
	/// When coins are short, only the first button takes input, matching Draw. Escape closes the
	/// popup either way.
	/// </summary>
	public void Update (){
		if(mBuyPopUpShow){
			if(_mSufficientCoins){
				UnLockPopUp[0].HandleInput();
				UnLockPopUp[1].HandleInput();
			} else {
				UnLockPopUp[0].HandleInput();
			}
			if(Input.GetKeyDown(KeyCode.Escape)){
				GameModel._IsBuyPopUpOpen = false;
				mBuyPopUpShow=false;
			}
		}
	}
	
	/// <summary>
	/// Runs on every Draw. When coins are short, both buttons are centred at scaled y 300.
	/// Otherwise the first sits 20 scaled units in from the popup's right edge and the second 15 in
	/// from its left.
	/// </summary>
	private void ResetButton(){
		if(!_mSufficientCoins){
			float x=0, y=0;
			for (int i = 0; i < UnLockPopUp.Length; i++) {
				if(i == 0){
					x = (Screen.width-UnLockPopUp[0].Width)/2; y = ScaleY (300F);
				} else if(i == 1){
					x = (Screen.width-UnLockPopUp[0].Width)/2; y = ScaleY (300F);
				}
				UnLockPopUp[i].X = x;
				UnLockPopUp[i].Y = y;
			}
		} else {
			float x=0, y=0;
			for (int i = 0; i < UnLockPopUp.Length; i++) {
				if(i == 0){
					x = mRectUnLockPopUp.x + mRectUnLockPopUp.width - ScaleX(20f) - UnLockPopUp[0].Width; y = ScaleY (300F);
				} else if(i == 1){
					x = mRectUnLockPopUp.x + ScaleX(15f); y = ScaleY (300F);
				}
				UnLockPopUp[i].X = x;
				UnLockPopUp[i].Y = y;
			}
		}
	}
	public void Draw(){
		if(mBuyPopUpShow){
			Color prevcolor = GUI.color;
			// Only alpha changes, and the previous colour is restored so later GUI calls are not
			// dimmed.
			GUI.color = new Color(prevcolor.r, prevcolor.g, prevcolor.b, 0.8f);
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), BlackTexture);
			GUI.color = prevcolor;
			if(!_mSufficientCoins){
				ResetButton ();
				GUI.DrawTexture(mRectUnLockPopUp,mTextureUnlockPopUp[1]);
				UnLockPopUp[0].OnGui ();
			} else {
				ResetButton ();
				GUI.DrawTexture(mRectUnLockPopUp,mTextureUnlockPopUp[0]);
				UnLockPopUp[0].OnGui ();
				UnLockPopUp[1].OnGui ();
			}
		}
	}
	
	private string GetTextFromInt(int score) {
		return string.Empty + score;
	}
	
	/// <summary>
	/// Works out to x × Screen.width / 800; ScaleY likewise gives y × Screen.height / 480.
	/// </summary>
	private float ScaleX (float x) {
		float extraWidth = ((Screen.width - 800f)/800f)*100;
		float scale = (x * extraWidth)/100;
		return (x+scale);
	}
	
	private float ScaleY (float y) {
		float extraHeight = ((Screen.height - 480f)/480f)*100;
		float scale = (y * extraHeight)/100;
		return y + scale;
	}
}
