/*
 * Shows a full-screen framed ad over a black backdrop. It works in one of two modes chosen by
 * InitializeAddHandler._isAddRequestFromGoogle: it either shows the handler's interstitial, or
 * draws a banner it fetches itself with OnGUI. For its own banner, Start lays out the frame, close
 * button and banner slot from the screen size, then StartFetchingAdsURL_From_Server sends a query.
 * WaitForRequest and GetAllUrlFromServer turn the reply into a click URL and an image URL, and
 * WaitForRequestTexture loads that image or passes it to the gif player. Update refreshes on a
 * timer, polls the gif clip and opens the ad once the static isStartAddFetching flag is set; taps
 * on the banner go to BannerTap.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class AddFullFrame : MonoBehaviour, GoogleCallBack
{
	
	private GuiButton mCloseButton;
	/// <summary>
	/// Set in the inspector; OnGUI draws it while mBannerTexture is null, and Update falls back to
	/// it when a gif clip fails.
	/// </summary>
	[SerializeField]//This is for if some critacal error occurs
	private Texture2D _TextureDefaultAdd;
	private Texture2D _TextureFrame;
	private Texture2D mTextureDot;
	private Texture2D _TextureBlack;
	private static string mImageClickUrlDownLoded;
	private string mImageSHownUrl;
	private string mImageDownLodedUrl;
	private string mBannerClickurl;
	/// <summary>
	/// The texture OnGUI draws; it is static, so it outlives this component and can hold a
	/// resource, gif frame or downloaded texture.
	/// </summary>
	private static Texture2D mBannerTexture=null;
	/// <summary>
	/// Only textures created by WaitForRequestTexture are kept here, so that exactly those are
	/// destroyed when a newer download replaces them.
	/// </summary>
	private static Texture2D mDownLoadedBannerTexture=null;
	/// <summary>
	/// Start skips its first fetch when this is already set.
	/// </summary>
	public static Texture2D TextureFrameBanner
	{
		get{return mBannerTexture;}
		set{mBannerTexture = value;}
	}
	
	private Rect _BannerRect;
	private Rect _RectFrame;
	private int _ScreenWidth;
	private int _ScreenHeight;
	/// <summary>
	/// Drawn banner size, derived from the slot size and the image's pixel size
	/// (mActualWidth/mActualHeight) by SetSizeOfBanner.
	/// </summary>
	private float mTextureWidth;		
	private float mTextureHeight;		
	private float mActualWidth;			
	private float mActualHeight;			
	/// <summary>
	/// Banner slot inside the frame, set by SetBannerSizeAndPosition from LoadTexture.
	/// </summary>
	private float mBannerWidth;
	private float mBannerHeight;
	private bool _isAddGif = false;
	
	
	/// <summary>
	/// Refresh interval in seconds, compared with Time.time - _CurrentTime in Update.
	/// </summary>
	private float _NextAddfecthingTime;
	private float _CurrentTime;
	private Vector2 mBannerPosition;
	public bool isSHowingFrameAdd =false;
	/// <summary>
	/// Consumed once by Update, which clears it and then opens the ad.
	/// </summary>
	public static bool isStartAddFetching = false;
	
	private string Str=string.Empty;
	
	//Scripts to show gifs in banner add
	private zneGifAnimation _gifAnimation;
	/// <summary>
	/// Time of the last accepted banner tap; zero means no tap yet.
	/// </summary>
	private float mClickTime=0;
	
	public static string ClickUrl
	{
		get{ return mImageClickUrlDownLoded;}
		set{mImageClickUrlDownLoded =value;}
	}

	void Start ()
	{
		isStartAddFetching = true;
		if(!InitializeAddHandler.mIsApplicationFullVersion && InitializeAddHandler.mIsAddsAtBanner)
		{
			// A 1x1 black texture that OnGUI stretches over the whole screen as a backdrop.
			_TextureBlack = new Texture2D(1,1);
			_TextureBlack.SetPixel(0,0,Color.black);
			_TextureBlack.Apply();
			if(!InitializeAddHandler._isAddRequestFromGoogle)
			{
				_ScreenWidth = Screen.width;
				_ScreenHeight = Screen.height;
				_NextAddfecthingTime = InitializeAddHandler.mAdsChangeDuration;
				GameObject mGameObject = GameObject.FindGameObjectWithTag("AddGif");
				_gifAnimation = mGameObject.GetComponent<zneGifAnimation>();

				// Must run after the screen size is stored, because ScaleX, ScaleY and the
				// portrait test all read _ScreenWidth and _ScreenHeight.
				LoadTexture();
				if(mBannerTexture == null)
				{
					StartFetchingAdsURL_From_Server();
				}
				
			}
		}
	}
	
	private void LoadTexture()
	{
		mCloseButton = new GuiButton("Add/x",0,0,1);
		// A square screen takes the landscape branch. For a 480x800 portrait screen, ScaleX(80) =
		// 80*480/480 = 80, so the frame is 80 pixels wider than its texture and is then centred.
		if(_ScreenWidth < _ScreenHeight)
		{
			_TextureFrame = Resources.Load("Add/frameportrait",typeof(Texture2D)) as Texture2D;
			float mFrameWidth = ScaleX(_TextureFrame.width) + ScaleX(80);
			float mFrameHeight = ScaleY(_TextureFrame.height) + ScaleY(100);
			_RectFrame = new Rect((_ScreenWidth- mFrameWidth)/2,(_ScreenHeight-mFrameHeight)/2,mFrameWidth,mFrameHeight);
			
			//For close button
			float xx = _RectFrame.x + _RectFrame.width - mCloseButton.Width - ScaleX(7);
			// In portrait the close button sits in the frame's bottom-right corner, 7 scaled units
			// in from each edge; the landscape branch uses the top-right corner.
			float yy = _RectFrame.y + _RectFrame.height - mCloseButton.Height - ScaleY(7);
			mCloseButton.X = xx;
			mCloseButton.Y = yy;
			
			// The slot is inset 10 units from the left and top. Portrait keeps 112 units free at
			// the bottom and landscape keeps them at the right.
			SetBannerSizeAndPosition(mFrameWidth-ScaleX(20), mFrameHeight-ScaleY(112),
			                         _RectFrame.x + ScaleX(10), _RectFrame.y + ScaleY(10));
		}
		else
		{
			_TextureFrame = Resources.Load("Add/framelandscape",typeof(Texture2D)) as Texture2D;
			float mFrameWidth = ScaleX(_TextureFrame.width) + ScaleX(80);
			float mFrameHeight = ScaleY(_TextureFrame.height) + ScaleY(100);
			_RectFrame = new Rect((_ScreenWidth- mFrameWidth)/2,(_ScreenHeight-mFrameHeight)/2,mFrameWidth,mFrameHeight);
			
			float xx = _RectFrame.x + _RectFrame.width - mCloseButton.Width - ScaleX(7);
			float yy = _RectFrame.y+ScaleY(7);
			mCloseButton.X = xx;
			mCloseButton.Y = yy;

			SetBannerSizeAndPosition(mFrameWidth - ScaleX(112), mFrameHeight-ScaleY(20),
			                         _RectFrame.x + ScaleX(10), _RectFrame.y + ScaleY(10));
		}
		// Each LoadTexture call adds one more handler to this event.
		mCloseButton.ButtonPressedEvent += new GuiButton.ButtonPressed(ButtonCliked);
		
	}
	
	
	/// <summary>
	/// Sets isSHowingFrameAdd in both modes and restarts the refresh timer. In interstitial mode it
	/// shows a loaded interstitial or hides again right away; in banner mode the flag alone lets
	/// OnGUI draw. Exceptions are swallowed.
	/// </summary>
	public void StartFetchingAdd() //Display banner on full screen
	{
		
		try
		{
			if(!InitializeAddHandler.mIsApplicationFullVersion && InitializeAddHandler.mIsAddsAtBanner)
			{
				isSHowingFrameAdd =true;
				_CurrentTime = Time.time;
				if(InitializeAddHandler._isAddRequestFromGoogle)
				{
					if(InitializeAddHandler._GoogleIntertitalFullAd._isGoogleInterstitialLoaded)
				{
					// Registers this component so the interstitial can call back through
					// GoogleCallBack; StopFetchingAdd clears it again.
					InitializeAddHandler._GoogleIntertitalFullAd.mCallBack = this;
					InitializeAddHandler._GoogleIntertitalFullAd.ShowInterstitialAd();
				}
				else
				{
					StopFetchingAdd();
				}
					
				}
				
			}
			
		}
		catch(Exception)
		{
		}
		
	}
	/// <summary>
	/// Hides the overlay. If an interstitial is loaded, it detaches this callback and requests the
	/// next interstitial.
	/// </summary>
	public void StopFetchingAdd()
	{
		isSHowingFrameAdd = false;
		if(InitializeAddHandler._GoogleIntertitalFullAd._isGoogleInterstitialLoaded)
		{
			InitializeAddHandler._GoogleIntertitalFullAd.mCallBack = null;
			InitializeAddHandler._GoogleIntertitalFullAd.RequestGoogleAdd();
		}
	}
	
	public void closedCallBack()
	{
		StopFetchingAdd();
	}
	/// <summary>
	/// Close button handler: hides the overlay and fetches the next ad so a fresh texture is ready
	/// for the next showing.
	/// </summary>
	private void ButtonCliked(int id)
	{
		StartFetchingAdsURL_From_Server();
		isSHowingFrameAdd = false;
	}
	
	
	private void OnGUI ()
	{
		
		if(isSHowingFrameAdd)
		{
			// A lower depth draws above GUI with a higher depth, so the backdrop and frame cover
			// other GUI.
			GUI.depth = -1;
			GUI.DrawTexture(new Rect(0,0,_ScreenWidth,_ScreenHeight),_TextureBlack);
			if(!InitializeAddHandler._isAddRequestFromGoogle)
			{
				// A banner smaller than its slot in either dimension is centred vertically. For
				// example, a 300-unit slot and a 100-unit texture give a 100-unit top offset; the
				// width is truncated to a whole number.
				if(mTextureWidth < mBannerWidth
				   || mTextureHeight<mBannerHeight){
					_BannerRect = new Rect(mBannerPosition.x,mBannerPosition.y + (mBannerHeight - mTextureHeight)/2,
					                       (int)mTextureWidth,mTextureHeight);
				}else{
					_BannerRect = new Rect(mBannerPosition.x,mBannerPosition.y,
					                       mTextureWidth,mTextureHeight);
				}
				
				GUI.DrawTexture(_RectFrame,_TextureFrame);
				if(mBannerTexture != null)
				{
					GUI.DrawTexture(_BannerRect,mBannerTexture);
				}
				else
				{
					GUI.DrawTexture(_BannerRect,_TextureDefaultAdd);
				}
				 mCloseButton.OnGui();
			}
		}
	}
	
	/// <summary>
	/// On resume in banner mode, a gif ad is swapped for the bundled banner and the fallback click
	/// target. The timer is then reset and a new fetch started.
	/// </summary>
	private void OnApplicationPause(bool pauseStatus) 
	{
		Debug.Log("pause="+pauseStatus);
		if(!InitializeAddHandler.mIsApplicationFullVersion && InitializeAddHandler.mIsAddsAtBanner)
		{
			if(!InitializeAddHandler._isAddRequestFromGoogle)
			{
				if(!pauseStatus)
				{
					if(_isAddGif)
					{
						Debug.Log("puse false");
						_isAddGif = false;
						mBannerTexture =  Resources.Load("Add/baner",typeof(Texture2D)) as Texture2D;
						SetSizeOfBanner();
						_CurrentTime = Time.time;
						mImageClickUrlDownLoded = "http://ads.example/UC.ASPX?type=2";
						StartFetchingAdsURL_From_Server();
					}
				}
				
			}
		}
	}
	
	/// <summary>
	/// Input is handled only while shown, but in banner mode the timed refresh and gif polling run
	/// even while hidden.
	/// </summary>
	void Update()
	{
		
		if(isSHowingFrameAdd)
		{
			HandleInput();
		}
		
		if(!InitializeAddHandler._isAddRequestFromGoogle)
		{
			if(isStartAddFetching)
			{
				isStartAddFetching = false;
				SetSizeOfBanner();
				StartFetchingAdd();
			}
			if(!InitializeAddHandler.mIsApplicationFullVersion && InitializeAddHandler.mIsAddsAtBanner)
			{
				// Fires once the elapsed time reaches the interval: with a 30-second interval set
				// at time 10, the next fetch starts at 40.
				if((_NextAddfecthingTime <= Time.time - _CurrentTime) )
				{
					_CurrentTime = Time.time;
					Debug.Log("Start downloaing");
					StartFetchingAdsURL_From_Server();
				}
			}
			// Polls the gif clip until it reports DONE. On success, material 0's main texture is
			// taken as the banner every frame and the size is recomputed; on error, the default
			// texture and fallback click target are used.
			if(_isAddGif)
			{
				if(_gifAnimation._clip.GetStatus() == zneGIF.Clip.STATUS.DONE)
				{
					if(_gifAnimation._clip.GetError() == null)
					{
						if(_gifAnimation.gameObject.GetComponent<Renderer>().materials.Length > 0)
						{
							mBannerTexture = _gifAnimation.gameObject.GetComponent<Renderer>().materials[0].mainTexture as Texture2D;
							SetSizeOfBanner();
						}
					}
					else
					{
						_isAddGif = false;
						mBannerTexture = _TextureDefaultAdd;
						mImageClickUrlDownLoded = "http://ads.example/UC.ASPX?type=2";
					}
				}
			}
		}
		else
		{
			// Interstitial mode only opens the ad when asked.
			if(isStartAddFetching)
			{
				isStartAddFetching = false;
				StartFetchingAdd();
			}
		}
	}
	
	private void HandleInput()
	{
		if(!InitializeAddHandler._isAddRequestFromGoogle)
		{
			// Only the first touch counts, and only when it ends. Its y is flipped because touch
			// positions start at the bottom while GUI rects start at the top.
			if(Input.touchCount > 0)
			{
				Touch touch = Input.GetTouch(0);
				Vector2 touchPos = new Vector2(touch.position.x ,Screen.height - touch.position.y);
				switch (touch.phase)
				{
					case TouchPhase.Began:
					break;
					
					case TouchPhase.Ended:
					if(_BannerRect.Contains(touchPos))
					{
						// Taps on the close button are left to mCloseButton.HandleInput below.
						if(!mCloseButton.RectButton.Contains(touchPos))
						{
							BannerTap();
						}
						
					}
					
					break;
				}
			}
			
			mCloseButton.HandleInput();
		}
	}
	

	/// <summary>
	/// Returns early without a texture, which keeps the previous size. An image at least twice as
	/// wide as tall keeps its aspect at slot width. For example, a 600x100 image in a 300-unit slot
	/// becomes 50 high in portrait. In landscape it is 82 units wider and 140% taller, so 50
	/// becomes 120. Any other image is stretched to fill the slot.
	/// </summary>
	private void SetSizeOfBanner()
	{
		if( mBannerTexture == null)
		{
			return;
		}
		mActualWidth = mBannerTexture.width;
		mActualHeight = mBannerTexture.height;
		if(mActualWidth >= mActualHeight*2)
		{
			if(_ScreenWidth >	_ScreenHeight)
			{
				mTextureWidth = mBannerWidth + ScaleX(82);
				mTextureHeight = (mBannerWidth / mActualWidth)*mActualHeight;
				mTextureHeight = mTextureHeight + mTextureHeight*140/100;
			}
			else
			{
				mTextureWidth = mBannerWidth;
				mTextureHeight = (mBannerWidth / mActualWidth)*mActualHeight;
			}
			
		}
		else
		{
			mTextureWidth = mBannerWidth;
			mTextureHeight = mBannerHeight;
		}
	}
	
	
	/// <summary>
	/// Stores the slot and its position. Until an image has been measured, the drawn size equals
	/// the slot; after that the sizing matches SetSizeOfBanner, with 80 units of extra landscape
	/// width.
	/// </summary>
	public void SetBannerSizeAndPosition(float w, float h,float x, float y)
	{
		mBannerWidth = w;
		mBannerHeight = h;
		if(mActualWidth ==0 || mActualHeight==0){
			mTextureWidth = w;
			mTextureHeight = h;
		}
		else
		{
			if(mActualWidth >= mActualHeight*2)
			{
				if(_ScreenWidth >	_ScreenHeight)
				{
					mTextureWidth = mBannerWidth + ScaleX(80);
					mTextureHeight = (mBannerWidth / mActualWidth)*mActualHeight;
					mTextureHeight = mTextureHeight + mTextureHeight*140/100;
				}
				else
				{
					mTextureWidth = mBannerWidth;
					mTextureHeight = (mBannerWidth / mActualWidth)*mActualHeight;
				}
			}
			else
			{
				mTextureWidth = mBannerWidth;
				mTextureHeight = mBannerHeight;
			}
			
		}
		mBannerPosition = new Vector2(x,y);
	}
	
	/// <summary>
	/// Builds the ad query from InitializeAddHandler's app and device fields. The sent time is
	/// local milliseconds taken from DateTime.Now ticks. addFetchingCount is post-incremented, so
	/// each request carries the value it had before the call.
	/// </summary>
	private void StartFetchingAdsURL_From_Server()
	{
		String url="http://ads.example/adsserver/android/get_largebanner_android.aspx?";
		
		DateTime startdate = System.DateTime.Now;
		long milisec = startdate.Ticks / TimeSpan.TicksPerMillisecond;
		string smilisec = milisec.ToString();
		
		url = url+"&packagename="+ WWW.EscapeURL(InitializeAddHandler.mPackageName) +"&id="+WWW.EscapeURL(InitializeAddHandler.mBlockPageName)
			+"&metadata="+InitializeAddHandler.metadata+"&count="+InitializeAddHandler.addFetchingCount++
				+"&time="+smilisec+"&imei="+InitializeAddHandler.IMEI+"&width="+InitializeAddHandler.mScreenWidth+"&height="
				+InitializeAddHandler.mScreenHeight+"&adsstatus="+InitializeAddHandler.mBlockStatus +"&pos="+InitializeAddHandler.mAddPosition
				+"&api="+InitializeAddHandler.mAPiVersion
				+"&unity=1&clientid="+InitializeAddHandler.mActiveClient+"&model="+WWW.EscapeURL(InitializeAddHandler._DeviceModel)
				+"&os="+WWW.EscapeURL(InitializeAddHandler._OperatingSystem)+"&aid="+ WWW.EscapeURL(InitializeAddHandler.mDeviceId)
				+"&orientation=p";
		
		if(InitializeAddHandler._WrapperAddTargetUrl.Count > 0)
		{
			if(!string.IsNullOrEmpty(InitializeAddHandler._WrapperAddTargetUrl[0]))
			{
				int mClickUrlLength = InitializeAddHandler._WrapperAddTargetUrl[0].Length;
				url = url + "&length1="+mClickUrlLength;
				string clickUrl1 = String.Empty;
				// Only the last 30 characters are sent: a 45-character URL gives Substring(15,30).
				if(mClickUrlLength>=30)
				{
					clickUrl1 = InitializeAddHandler._WrapperAddTargetUrl[0].Substring(mClickUrlLength-30,30);
				}
				else
				{
					clickUrl1 = InitializeAddHandler._WrapperAddTargetUrl[0].Substring(0,mClickUrlLength);
				}
				Debug.Log("suburl="+clickUrl1);
				url = url + "&clickurl1="+WWW.EscapeURL(clickUrl1);
			}
			else
			{
				url = url + "&length1="+0+"&clickurl1=null";
			}
			
		}
		else
		{
			// With an empty list, both slots are written here. The Count > 1 block and its else-if
			// then add nothing, so each key appears once for any list size.
			url = url + "&length1="+0+"&clickurl1=null"+"&length2="+0+"&clickurl2=null";
		}
		
		if(InitializeAddHandler._WrapperAddTargetUrl.Count > 1)
		{
			if(!string.IsNullOrEmpty(InitializeAddHandler._WrapperAddTargetUrl[1]))
			{
				int mClickUrlLength2 = InitializeAddHandler._WrapperAddTargetUrl[1].Length;
				url = url + "&length2="+mClickUrlLength2;
				string clickUrl2 = String.Empty;
				if(mClickUrlLength2>=30)
				{
					clickUrl2 = InitializeAddHandler._WrapperAddTargetUrl[1].Substring(mClickUrlLength2-30,30);
				}
				else
				{
					clickUrl2 = InitializeAddHandler._WrapperAddTargetUrl[1].Substring(0,mClickUrlLength2);
				}
				Debug.Log("suburl"+clickUrl2);
				url = url + "&clickurl2="+WWW.EscapeURL(clickUrl2);
				}
				else
				{
					url = url +"&length2="+0+"&clickurl2=null";
				}
		}
		else if(InitializeAddHandler._WrapperAddTargetUrl.Count > 0)
		{
			url = url+"&length2="+0+"&clickurl2=null";
			
		}
		
		// Image URLs follow the same scheme, without length fields.
		if(InitializeAddHandler._WrapperAddImageUrl.Count > 0)
		{
			if(!string.IsNullOrEmpty(InitializeAddHandler._WrapperAddImageUrl[0]))
			{
				int mLenghtOfImageUrl1 = InitializeAddHandler._WrapperAddImageUrl[0].Length;
				string _ImageUrl1 = String.Empty;
				if(mLenghtOfImageUrl1>=30)
				{
					_ImageUrl1 = InitializeAddHandler._WrapperAddImageUrl[0].Substring(mLenghtOfImageUrl1-30,30);
				}
				else
				{
					_ImageUrl1 = InitializeAddHandler._WrapperAddImageUrl[0].Substring(0,mLenghtOfImageUrl1);
				}
				Debug.Log("suburl="+_ImageUrl1);
				url = url + "&imageurl1="+WWW.EscapeURL(_ImageUrl1);
			}
			else
			{
				url = url+"&imageurl1="+"null";
			}
		}
		else
		{
			url = url + "&imageurl1="+"null"+"&imageurl2="+"null";
		}
		
		if(InitializeAddHandler._WrapperAddImageUrl.Count > 1)
		{
			if(!string.IsNullOrEmpty(InitializeAddHandler._WrapperAddImageUrl[1]))
			{
				int mLenghtOfImageUrl2 = InitializeAddHandler._WrapperAddImageUrl[1].Length;
				string _ImageUrl2 = String.Empty;
				if(mLenghtOfImageUrl2>=30)
				{
					_ImageUrl2 = InitializeAddHandler._WrapperAddImageUrl[1].Substring(mLenghtOfImageUrl2-30,30);
				}
				else
				{
					_ImageUrl2 = InitializeAddHandler._WrapperAddImageUrl[1].Substring(0,mLenghtOfImageUrl2);
				}
				Debug.Log("suburl"+_ImageUrl2);
				url = url + "&imageurl2="+WWW.EscapeURL(_ImageUrl2);
			}
			else
			{
				url = url+"&imageurl2="+"null";
			}
		}
		else if(InitializeAddHandler._WrapperAddImageUrl.Count > 0)
		{
			url = url+"&imageurl2="+"null";
		}
		
		Debug.Log(url);
		// The request is awaited by a coroutine, so the reply is handled on a later frame.
		WWW www = new WWW(url.Trim());
		StartCoroutine(WaitForRequest(www));
	}
	
	IEnumerator WaitForRequest(WWW www)
	{
		yield return www;
		
		// check for errors
		if (www.error == null)
		{
			string result = www.text;
			Debug.Log("WWW Ok!: " + www.text);
			GetAllUrlFromServer(result);
		} else {
			Debug.Log("WWW Ok!: " + www.text);
			Debug.Log("WWW Error: hello " + www.error);
		}    
	}
	
	/// <summary>
	/// The reply is split on the literal "&lt;br/&gt;": part 0 is the click URL and part 1 the
	/// image URL. Each is inserted at the front of its wrapper list, and the list drops its last
	/// entry once it exceeds two. A reply with fewer than two parts throws inside the try, after
	/// the click URL has already been updated.
	/// </summary>
	private void GetAllUrlFromServer(string result)
	{
		try
		{
			string[] _AddUrlValue = new string[1]{"<br/>"};
			string[] val = result.Split(_AddUrlValue,StringSplitOptions.RemoveEmptyEntries);
			mImageClickUrlDownLoded = val[0];
			Debug.Log(mImageClickUrlDownLoded);
			InitializeAddHandler._WrapperAddTargetUrl.Insert(0,mImageClickUrlDownLoded);
			if(InitializeAddHandler._WrapperAddTargetUrl.Count > 2)
			{
				InitializeAddHandler._WrapperAddTargetUrl.RemoveAt(InitializeAddHandler._WrapperAddTargetUrl.Count-1);
			}
			
			// A marked image field holds two URLs. The first is the image shown, and the second is
			// requested separately.
			if(val[1].Contains("mmittag"))
			{
				Debug.Log("Contains mmittag");
				string[] val1 = new string[1]{"mmittag"};
				string[] val3 = val[1].Split(val1,StringSplitOptions.RemoveEmptyEntries);
				mImageSHownUrl = val3[0];
				Debug.Log("Image Url"+mImageSHownUrl);
				mImageDownLodedUrl = val3[1];
				Debug.Log("second Image Url"+mImageDownLodedUrl);
				WWW _www = new WWW(mImageDownLodedUrl);
				StartCoroutine(RequsetmmitTagTexture(_www));
			}
			else
			{
				mImageDownLodedUrl = null;
				mImageSHownUrl = val[1];
			}
			
			InitializeAddHandler._WrapperAddImageUrl.Insert(0,mImageSHownUrl);
			
			if(InitializeAddHandler._WrapperAddImageUrl.Count > 2)
			{
				InitializeAddHandler._WrapperAddImageUrl.RemoveAt(InitializeAddHandler._WrapperAddImageUrl.Count-1);
			}
			WWW Image = new WWW(mImageSHownUrl);
			StartCoroutine(WaitForRequestTexture(Image));
		}
		catch
		{
		}
	}
	
	IEnumerator RequsetmmitTagTexture(WWW www)
	{
		yield return www;
	}
	
	/// <summary>
	/// Runs in the coroutine after the download finishes. Exceptions after the yield are swallowed.
	/// </summary>
	IEnumerator WaitForRequestTexture(WWW www)
	{
		yield return www;
		try
		{
			// check for errors
			if (www.error == null)
			{
				Texture2D BannerTexture = new Texture2D(4, 4, TextureFormat.DXT1, false);
				www.LoadImageIntoTexture(BannerTexture);
				
				// Unity leaves a small placeholder when the data is not PNG or JPG, so a result
				// under 30x30 in both dimensions is treated as a gif. Its URL is then given to the
				// gif player.
				if(BannerTexture.width < 30 && BannerTexture.height < 30)
				{
					Destroy(BannerTexture);
					_isAddGif = true;
					_gifAnimation.LoadGifClipByUrl(www.url);
				}
				else
				{
					if(mDownLoadedBannerTexture != null)
					{
						Destroy(mDownLoadedBannerTexture);
					}
					// The old download was destroyed just above, so the shared texture never
					// points to a destroyed download.
					mBannerTexture = mDownLoadedBannerTexture = BannerTexture;
					_isAddGif = false;
				}
				SetSizeOfBanner();
				Debug.Log("WWW Ok!: " + www.text);
			} else {
				Debug.Log("WWW Ok!: " + www.text);
				Debug.Log("WWW Error: hello " + www.error);
			}   
		}
		catch
		{
		}
		base.StopCoroutine("WaitForRequestTexture");
	}	
	
	private void BannerTap()
	{
		// Taps within 2 seconds of the last accepted tap are ignored: a tap at 5.0 is accepted,
		// 6.5 ignored, and 7.1 accepted. Ignored taps do not move the window.
		if(Time.time - mClickTime <= 2 && mClickTime!=0)
		{
			return;
		}
		mClickTime = Time.time;
		
		try
		{
			if(string.IsNullOrEmpty(mImageClickUrlDownLoded) )
			{
				String url= "http://ads.example/UC.ASPX?type=2";
				Application.OpenURL(url);
				return;
			}
			mBannerClickurl = mImageClickUrlDownLoded;
			try
			{
				// The click URL's suffix picks the action. An 8-character suffix is stripped and
				// the rest opened only if it is a web URL. "_call" dials the remainder, and "_SMS"
				// texts the part before the first "#_#". Anything else opens only if it is a web
				// URL.
				if(mBannerClickurl.EndsWith("_elnonor"))
				{
					mBannerClickurl = mImageClickUrlDownLoded.Substring(0,mImageClickUrlDownLoded.Length - 8);
					if(IsWebUrl(mBannerClickurl))
					{
						Application.OpenURL(mBannerClickurl);
					}
				}
				else if(mBannerClickurl.EndsWith("_call"))
				{
					mBannerClickurl = mImageClickUrlDownLoded.Substring(0,mImageClickUrlDownLoded.Length - 5);
					Application.OpenURL("tel://"+mBannerClickurl);
				}
				else if(mBannerClickurl.EndsWith("_SMS"))
				{
					mBannerClickurl = mImageClickUrlDownLoded.Substring(0,mImageClickUrlDownLoded.Length - 4);
					string[] clickEvent1 = new string[1]{"#_#"};
					string[] mStrUrl=mBannerClickurl.Split(clickEvent1,StringSplitOptions.RemoveEmptyEntries);
					Application.OpenURL("sms:"+mStrUrl[0]);
					
				}
				else
				{
					if(IsWebUrl(mBannerClickurl))
					{
						Application.OpenURL(mBannerClickurl);
					}
				}
			}
			catch(Exception)
			{
				
			}
		}
		catch(Exception)
		{
			
		}
	}
	/// <summary>
	/// True only for an absolute http or https URL after trimming.
	/// </summary>
	private static bool IsWebUrl(string url)
	{
		Uri uri;
		return Uri.TryCreate(url.Trim(), UriKind.Absolute, out uri)
			&& (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
	}
	/// <summary>
	/// Scales from an 800x480 landscape or 480x800 portrait layout. On a 1600-wide landscape
	/// screen, ScaleX(80) = 80*1600/800 = 160.
	/// </summary>
	private float ScaleX(float x)
	{
		if(_ScreenWidth > _ScreenHeight)
		{
			return (x*_ScreenWidth/800);
		}
		else
		{
			return (x*_ScreenWidth/480);
		}
	}
	
	private float ScaleY(float y)
	{
		if(_ScreenWidth > _ScreenHeight)
		{
			return (y*_ScreenHeight/480);
		}
		else
		{
			return (y*_ScreenHeight/800);
		}
	}	
	
}
