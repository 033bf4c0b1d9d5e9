/*
 * Draws a modal IMGUI popup for unlocking a path with coins, as a plain class driven by its owner.
 * The owner calls CheckValue with the path number and sets mBuyPopUpShow, then calls Update for
 * input and Draw during GUI passes. With enough coins, the first popup texture shows with two
 * buttons; otherwise the second texture shows with only the button in slot 0. Unlocking deducts
 * the coins, stores the unlock in GameModel and PlayerPrefs, closes the popup and raises
 * mLoadUnlockTexture for the owner. Back or Escape only close it.
 */
using UnityEngine;

public class PathBuyPopUp
{
    private const int UNLOCK_BUTTON_ID = 1;
    private const int BACK_BUTTON_ID = 2;
    private Rect mRectUnLockPopUp;
    private Texture2D[] mTextureUnlockPopUp = new Texture2D[2];
    private GuiButton[] UnLockPopUp = new GuiButton[2];
    private int mObjNumber;
    public bool mBuyPopUpShow;
    private Texture2D BlackTexture;
    private GUIStyle _Font;
    private bool _mSufficientCoins;
    private int coins;
    public bool mLoadUnlockTexture;

    public PathBuyPopUp()
    {
        this._Font = new GUIStyle();
        // ScaleX scales against an 800-pixel-wide reference, so on a 1600-wide screen the 30
        // becomes 60.
        this._Font.fontSize = (int) this.ScaleX(30f);
        for (int i = 0; i < this.mTextureUnlockPopUp.Length; i++)
        {
            // Loads "Selection/PathSelection/popup/1" into index 0 (the enough-coins art) and "/2"
            // into index 1.
            this.mTextureUnlockPopUp[i] = Resources.Load<Texture2D>("Selection/PathSelection/popup/" + (i + 1));
        }
        // A 1x1 black texture that Draw stretches over the whole screen to dim what lies behind
        // the popup.
        this.BlackTexture = new Texture2D(1, 1);
        this.BlackTexture.SetPixel(0, 0, Color.black);
        this.BlackTexture.Apply();
        float popUpWidth = this.ScaleX(this.mTextureUnlockPopUp[0].width);
        float popUpHeight = this.ScaleY(this.mTextureUnlockPopUp[0].height);
        // Centres the scaled popup on screen.
        float x = (Screen.width - popUpWidth) / 2f;
        float y = (Screen.height - popUpHeight) / 2f;
        this.mRectUnLockPopUp = new Rect(x, y, popUpWidth, popUpHeight);
        this.LoadButton();
    }

    public void CheckValue(int objNumber)
    {
        this.mObjNumber = objNumber;
        // A balance equal to the price counts as enough; an absent "TotalCoins" key reads as 0.
        if (GameModel._mRequiredCoin[this.mObjNumber] <= PlayerPrefs.GetInt("TotalCoins"))
        {
            this._mSufficientCoins = true;
        }
        else
        {
            this._mSufficientCoins = false;
        }
    }

    private void ButtonClicked(int id)
    {
        switch (id)
        {
            case UNLOCK_BUTTON_ID:
                // Subtracts the price from the stored total; this button is drawn and handled only
                // when CheckValue found enough coins.
                this.coins = PlayerPrefs.GetInt("TotalCoins") - GameModel._mRequiredCoin[this.mObjNumber];
                PlayerPrefs.SetInt("TotalCoins", this.coins);
                GameModel._mLockPath[this.mObjNumber] = 1;
                // Persists the unlock under a key such as "Path3".
                PlayerPrefs.SetInt("Path" + this.mObjNumber, 1);
                this.mBuyPopUpShow = false;
                GameModel._IsBuyPopUpOpen = false;
                // Left set for the caller to read; this class never clears it.
                this.mLoadUnlockTexture = true;
                break;
            case BACK_BUTTON_ID:
                this.mBuyPopUpShow = false;
                GameModel._IsBuyPopUpOpen = false;
                break;
        }
    }

    public void Draw()
    {
        if (this.mBuyPopUpShow)
        {
            Color color = GUI.color;
            // Draws the dimming layer at 80% alpha, then restores GUI.color so the popup itself is
            // not tinted.
            GUI.color = new Color(color.r, color.g, color.b, 0.8f);
            GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), this.BlackTexture);
            GUI.color = color;
            if (!this._mSufficientCoins)
            {
                // Buttons are repositioned on every draw, so the layout follows the current coin
                // state.
                this.ResetButton();
                GUI.DrawTexture(this.mRectUnLockPopUp, this.mTextureUnlockPopUp[1]);
                this.UnLockPopUp[0].OnGui();
            }
            else
            {
                this.ResetButton();
                GUI.DrawTexture(this.mRectUnLockPopUp, this.mTextureUnlockPopUp[0]);
                this.UnLockPopUp[0].OnGui();
                this.UnLockPopUp[1].OnGui();
            }
        }
    }

    private string GetTextFromInt(int score)
    {
        return (string.Empty + score);
    }

    private void LoadButton()
    {
        // Slot 0 gets the back id with button art 1, and slot 1 gets the unlock id with art 2, so
        // the short-of-coins popup shows only back.
        int[] buttonIds = new int[] { BACK_BUTTON_ID, UNLOCK_BUTTON_ID };
        for (int i = 0; i < this.UnLockPopUp.Length; i++)
        {
            this.UnLockPopUp[i] = new GuiButton("Selection/PopUpButton/" + (i + 1), 0f, 0f, buttonIds[i]);
            this.UnLockPopUp[i].ButtonPressedEvent += new GuiButton.ButtonPressed(this.ButtonClicked);
        }
        this.SetButtonPosition();
    }

    private void ResetButton()
    {
        if (!this._mSufficientCoins)
        {
            float posX = 0f;
            float posY = 0f;
            for (int i = 0; i < this.UnLockPopUp.Length; i++)
            {
                if (i == 0)
                {
                    // Short of coins: both slots are centred horizontally at scaled y 300, but
                    // only slot 0 is drawn.
                    posX = (Screen.width - this.UnLockPopUp[0].Width) / 2f;
                    posY = this.ScaleY(300f);
                }
                else if (i == 1)
                {
                    posX = (Screen.width - this.UnLockPopUp[0].Width) / 2f;
                    posY = this.ScaleY(300f);
                }
                this.UnLockPopUp[i].X = posX;
                this.UnLockPopUp[i].Y = posY;
            }
        }
        else
        {
            float posX = 0f;
            float posY = 0f;
            for (int j = 0; j < this.UnLockPopUp.Length; j++)
            {
                if (j == 0)
                {
                    // Enough coins: back sits inside the popup's right edge, inset by scaled 20,
                    // and unlock sits inside its left edge, inset by scaled 15.
                    posX = ((this.mRectUnLockPopUp.x + this.mRectUnLockPopUp.width) - this.ScaleX(20f)) - this.UnLockPopUp[0].Width;
                    posY = this.ScaleY(300f);
                }
                else if (j == 1)
                {
                    posX = this.mRectUnLockPopUp.x + this.ScaleX(15f);
                    posY = this.ScaleY(300f);
                }
                this.UnLockPopUp[j].X = posX;
                this.UnLockPopUp[j].Y = posY;
            }
        }
    }

    private float ScaleX(float x)
    {
        // Equivalent to x * Screen.width / 800; likewise ScaleY at height 720 turns 300 into 450.
        float percent = ((Screen.width - 800f) / 800f) * 100f;
        float offset = (x * percent) / 100f;
        return (x + offset);
    }

    private float ScaleY(float y)
    {
        float percent = ((Screen.height - 480f) / 480f) * 100f;
        float offset = (y * percent) / 100f;
        return (y + offset);
    }

    private void SetButtonPosition()
    {
        // Same centred layout as the short-of-coins case, applied once at construction before any
        // draw.
        float posX = 0f;
        float posY = 0f;
        for (int i = 0; i < this.UnLockPopUp.Length; i++)
        {
            if (i == 0)
            {
                posX = (Screen.width - this.UnLockPopUp[0].Width) / 2f;
                posY = this.ScaleY(300f);
            }
            else if (i == 1)
            {
                posX = (Screen.width - this.UnLockPopUp[0].Width) / 2f;
                posY = this.ScaleY(300f);
            }
            this.UnLockPopUp[i].X = posX;
            this.UnLockPopUp[i].Y = posY;
        }
    }

    public void Update()
    {
        if (this.mBuyPopUpShow)
        {
            // Input goes only to the buttons that Draw shows for the current coin state.
            if (this._mSufficientCoins)
            {
                this.UnLockPopUp[0].HandleInput();
                this.UnLockPopUp[1].HandleInput();
            }
            else
            {
                this.UnLockPopUp[0].HandleInput();
            }
            // Escape closes the popup without unlocking.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                GameModel._IsBuyPopUpOpen = false;
                this.mBuyPopUpShow = false;
            }
        }
    }
}
