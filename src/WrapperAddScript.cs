/*
 * Shows a full-screen ad with buy and skip buttons, then hands over to a scene load or quits.
 * Start destroys the component at once when `InitializeAddHandler._isAddRequestFromGoogle` is set.
 * Otherwise it turns on LoadingProgress, builds the buttons, finds the GIF player, and either
 * reuses a banner cached in AddFullFrame or requests a new one. A request builds a query URL,
 * WaitForRequest splits the reply into click and image URLs, and WaitForRequestTexture downloads
 * the image. Tiny images are handed to zneGifAnimation, and UpdateGifAnimation picks up the
 * decoded result. Update gives up after 12 seconds without an ad and refetches every
 * `mAdsChangeDuration` seconds.
 */
using UnityEngine;
using System.Collections;
using System;

public class WrapperAddScript : MonoBehaviour {
		
	private GuiButton mBuyButton;
	private GuiButton mButtonSkip;
	
	private Texture2D 	mBannerTexture;
	/// <summary>
	/// Holds the last texture created by a download so the next successful download can Destroy it.
	/// mBannerTexture may instead point at a cached or resource texture, which is never destroyed
	/// here.
	/// </summary>
	private Texture2D 	mDownLoadedTexture;
	private Texture2D 	mTextureDot;
	/// <summary>
	/// The URL that is downloaded for display. `mImageDownLodedUrl` is set only when the server
	/// reply contains the "mmittag" separator.
	/// </summary>
	private string 		mImageSHownUrl;
	private string 		mImageDownLodedUrl;
	private string      mImageClickUrl;
	private string 		mBannerClickurl;
	
	private Rect 	_BannerRect;
	private int     _ScreenWidth;
	private int     _ScreenHeight;
	private float   mTextureWidth;
	private float   mTextureHeight;
	/// <summary>
	/// True once something can be drawn. The timeout also sets it just before exiting, so the
	/// timeout branch runs only once.
	/// </summary>
	private bool	_isAddLoaded;
	/// <summary>
	/// True while a tiny downloaded image is being re-fetched and decoded by _gifAnimation.
	/// </summary>
	private bool    _isAddGifType;
	
	/// <summary>
	/// Anchor for the 12-second give-up. `_AddFetchingTime` is the anchor for the periodic refresh.
	/// </summary>
	private float   _mStartTime;
	private float	_AddFetchingTime;
	
	private zneGifAnimation _gifAnimation;
	
	private GUIStyle		_StyleNoAdd;
	
	
	// Use this for initialization
	void Start () {
		
		
		if(!InitializeAddHandler._isAddRequestFromGoogle)
		{
			_isAddLoaded			=	false;
			
			_isAddGifType			=	false;
			
			_mStartTime				=	Time.time;
			
			_ScreenWidth			=	Screen.width;
			
			_ScreenHeight			=	Screen.height;
			
			_StyleNoAdd				=	new GUIStyle();
			
			// Font size scales at 22 per 480 pixels of width. For example, a 960-wide screen gives
			// 44.
			_StyleNoAdd.fontSize	=	22 * _ScreenWidth/480;
			
			LoadingProgress._isProgressRuning	=	true;
			
			LoadButton();
			
			FindZneGifObject();
			
			// The refresh timer is anchored before the first request, so the first refresh comes
			// `mAdsChangeDuration` seconds after start.
			_AddFetchingTime		=	Time.time;
			
			RequesFirstAdd();
			
		}
		else
		{
			Destroy(this);
		}
	}
	
	private void LoadButton()
	{
		mBuyButton					=	new GuiButton("Add/buy",0,0,1);
		
		// The buy button sits at the bottom left and the skip button at the bottom right, each
		// offset 7 and 5 scaled pixels from the edges.
		float x						=	ScaleX(7);
		
		float y						=	_ScreenHeight-mBuyButton.Height-ScaleY(5);
		
		mBuyButton.X				=	x;
		mBuyButton.Y				=	y;
		
		
		mBuyButton.ButtonPressedEvent+=new GuiButton.ButtonPressed(ButtonCliked);
		
		mButtonSkip					=	new GuiButton("Add/skip",0,0,1);
		
		mButtonSkip.X				=	_ScreenWidth-mButtonSkip.Width-ScaleX(7);
		
		mButtonSkip.Y						=	_ScreenHeight-mButtonSkip.Height-ScaleY(5);
		
		mButtonSkip.ButtonPressedEvent+=new GuiButton.ButtonPressed(ButtonSKipCLicked);
		
		
	}
	
	private void FindZneGifObject()
	{
		 // Precondition: the scene must contain an object tagged "AddGif" that carries a
		 // zneGifAnimation component.
		 GameObject		go			=	GameObject.FindGameObjectWithTag("AddGif");
		
		_gifAnimation				=	go.GetComponent<zneGifAnimation>();
	}
	
	private void RequesFirstAdd()
	{
		// A banner cached in AddFullFrame by an earlier run is shown at once, with no network
		// round trip. The rect must be computed before OnGUI draws it.
		if(AddFullFrame.TextureFrameBanner!=null)
		{
			
			_isAddLoaded				=	true;
			
			mBannerTexture				=	AddFullFrame.TextureFrameBanner;
			
			mImageClickUrl				=	AddFullFrame.ClickUrl;
			
			LoadingProgress._isProgressRuning	=	false;
			
			GetBannerRect();
			
			Debug.Log("texture is not null");
		}
		else
		{
			StartFetchingAdsURL_From_Server();
			
			Debug.Log("texture is  null");
			
		}
	}
	
	private void ButtonSKipCLicked(int id)
	{
			ExitWrapperAdd();
		
	}
	
	private void ButtonCliked(int id)
	{
			// Opens the purchase page with the block page, client and block status as query
			// values. The wrapper closes only when a target scene is set; otherwise it stays open.
			Application.OpenURL("http://www.meltevo.mobi/buyapps/buyapps.aspx?id="+
		                                 InitializeAddHandler.mBlockPageName+
		                                 "&client="+
		                                 InitializeAddHandler.mActiveClient+
		                                 "&platform=windows&adsstatus="+
		                                 InitializeAddHandler.mBlockStatus);
		
		if(!string.IsNullOrEmpty(InitializeAddHandler._Screen))
		{
			ExitWrapperAdd();
		}
	}
	
	void OnGUI()
	{
		// The buttons are drawn only alongside a loaded ad, matching the input gating in
		// HandleInput.
		if(_isAddLoaded)
		{
			GUI.DrawTexture(_BannerRect,mBannerTexture);
			
			mBuyButton.OnGui();
			mButtonSkip.OnGui();
		}
	}
	
	
	void OnApplicationPause(bool pauseStatus)
	{
		
		Debug.Log("pause="+pauseStatus);
		
		// On resume, a GIF that is still decoding is replaced by the bundled banner.
		if(!pauseStatus)
		{
			LoadTextureIfAddGif();
			
		}
		
	}
	
	
	/// <summary>
	/// Swaps a pending GIF for the "Add/baner" resource, caches it in AddFullFrame and starts a new
	/// fetch with the refresh anchor reset.
	/// </summary>
	void LoadTextureIfAddGif()
	{
		if(_isAddGifType)
		{
			
			Debug.Log("puse false");
			
			_isAddGifType				=	false;
			
			mBannerTexture				=	Resources.Load("Add/baner", typeof(Texture2D)) as Texture2D;
			
			GetBannerRect();
			
			_AddFetchingTime			=	Time.time;
			
			mImageClickUrl				=	"http://meltevo.mobi/UC.ASPX?type=3";
			mImageClickUrl				=	"http://meltevo.mobi/UC.ASPX?type=2";
			
			StartFetchingAdsURL_From_Server();
			
			AddFullFrame.TextureFrameBanner				=	mBannerTexture;
			
			AddFullFrame.ClickUrl						=	mImageClickUrl;
			
	       }
		
		
	}
	
	void Update()
	{
		UpdateGifAnimation();
		
		// Before an ad shows, the only exits are this timeout and failed requests. _isAddLoaded is
		// set first so the branch cannot repeat before the component is destroyed.
		if(!_isAddLoaded)
		{
			if(Time.time > _mStartTime+12)
			{
				_isAddLoaded	=	true;
				
				ExitWrapperAdd();
			}
		}
		else
		{
			 // On Android the back key reports as Escape. It is handled only after an ad is shown.
			 if (Input.GetKeyDown(KeyCode.Escape))
	        {
				ExitWrapperAdd();
	        } 
		
		//PART HANDLE TOUCH
		    HandleInput();
		
		//PART HANDLE ADs FETCHING AND CHANGING
		
		
			if(InitializeAddHandler.mAdsChangeDuration <= (Time.time-_AddFetchingTime))
			{
				
				// The anchor is reset before the request is sent, so the refresh does not fire
				// every frame while the request is still in flight.
				_AddFetchingTime	=	Time.time;
				
				Debug.Log("Start downloaing");
				
				StartFetchingAdsURL_From_Server();
				
			}
		
		
		}
		

	}
	
	//Handle input touch device ibecause unity has no mouse down and mouse up events of gui for touch device
	private void HandleInput()
	{
		if((Input.touchCount)>0)
		{
			
			// Only the first touch counts. Its y is flipped because touch positions start at the
			// bottom left while GUI rects start at the top left.
			Touch touch						=	Input.GetTouch(0);
			
			Vector2 temp					=	new Vector2(touch.position.x,Screen.height-touch.position.y);
			
			switch(touch.phase)
			{
				case TouchPhase.Began:
				break;
				case TouchPhase.Ended:
				// A touch that ends inside the banner but outside both buttons opens the banner
				// target.
				if(_isAddLoaded)
				{
					if(_BannerRect.Contains(temp))
					{
						
						if(!mBuyButton.RectButton.Contains(temp))
						{
							if(!mButtonSkip.RectButton.Contains(temp))
							{
							//Call banner tap action
							BannerTap();
							}
						}
					}
				}
				break;
			}
		
				}
		
		if(_isAddLoaded)
		{
			// Both buttons get input every frame once an ad is loaded, whether or not a touch is
			// present.
			mBuyButton.HandleInput();
			
			mButtonSkip.HandleInput();
		}
	}
	
	void UpdateGifAnimation()
	{
		if(_isAddGifType) 
		{
			// Polled every frame while a GIF is pending. On success, the renderer's first material
			// texture becomes the banner. On a decode error, the bundled banner is shown instead.
			// Both paths cache the result in AddFullFrame.
			if ( _gifAnimation._clip.GetStatus() == zneGIF.Clip.STATUS.DONE )
	        {
	            if(_gifAnimation._clip.GetError() == null )
	            {
						if (_gifAnimation.gameObject.GetComponent<Renderer>().materials.Length > 0)
	                {
	                    mBannerTexture	=	_gifAnimation.gameObject.GetComponent<Renderer>().materials[0].mainTexture	as	Texture2D;
	                  	
					
						_isAddLoaded	=	true;
						
						LoadingProgress._isProgressRuning	=	false;
						
						AddFullFrame.TextureFrameBanner				=	mBannerTexture;
			
						AddFullFrame.ClickUrl						=	mImageClickUrl;
						
						GetBannerRect();
	                    				
					}
	            }
			
			else
			{
				_isAddGifType				=	false;
				
				mBannerTexture				=	Resources.Load("Add/baner", typeof(Texture2D)) as Texture2D;
				
				_isAddLoaded				=	true;
				
				mImageClickUrl				=	"http://meltevo.mobi/UC.ASPX?type=3";
				mImageClickUrl				=	"http://meltevo.mobi/UC.ASPX?type=2";
				
				LoadingProgress._isProgressRuning	=	false;
						
				AddFullFrame.TextureFrameBanner				=	mBannerTexture;
		
				AddFullFrame.ClickUrl						=	mImageClickUrl;
				
				GetBannerRect();
			}
			
	        }
			
		}
	}
	
	/// <summary>
	/// Fits the banner to the screen while keeping its aspect ratio, then centres it. If reading
	/// the texture throws, the previous mTextureWidth and mTextureHeight are kept.
	/// </summary>
	private void GetBannerRect()
	{
		try
		{
		float x			=	mBannerTexture.width;
		
		float y			=	mBannerTexture.height;
			
		if(_ScreenWidth >_ScreenHeight) //landscape mode
		{
		
			// In landscape, a banner at least twice as wide as it is tall is tripled, capped at
			// screen width minus 100. For example, 300x100 on 800x480 becomes 700x233.3 at
			// (50,123.3).
			if(x >= y * 2)
			{
			
			 mTextureWidth			=	x*3;
			 
			if(mTextureWidth >=	_ScreenWidth-100)
			{
				mTextureWidth		=	_ScreenWidth-100 ;
			}
				
			  mTextureHeight			=	(mTextureWidth/x)*y;
			}
			else
			{
				
				// Narrower banners in landscape fill the screen height, with width scaled to
				// match.
				mTextureHeight			=	_ScreenHeight;
 				mTextureWidth			=	(_ScreenHeight/y)*x;
				
			}
		}
		else
		{
			
			// In portrait, both branches fit the banner to the screen width, with height kept
			// proportional.
			if(x >= y * 2)
			{
			
				mTextureWidth			=	_ScreenWidth;
				mTextureHeight			=	(mTextureWidth/x)*y;
				
			}else
			{
				
				mTextureWidth			=	_ScreenWidth;
				mTextureHeight			=	(_ScreenWidth/x)*y;
				
			}
		}
		
		}catch{}
		
		_BannerRect			=	new Rect((_ScreenWidth-mTextureWidth)/2,(_ScreenHeight-mTextureHeight)/2,mTextureWidth,mTextureHeight);
	}
	
	//start fetching ads url from server
	private void StartFetchingAdsURL_From_Server()
	{
		string url1									=	"http://www.meltevo.mobi/adsserver/android/get_elnonor_largebanner_android.aspx?";
		
		DateTime			now						=	System.DateTime.Now;
		
		// DateTime ticks are 100-nanosecond units, so dividing by 10,000 gives milliseconds of
		// local time.
		Int64 milliseconds    						=	now.Ticks/(10000);
		
		string text									=	milliseconds.ToString();
		
		// The post-increment sends the current count and advances the shared counter once per
		// request. Only some values are URL-escaped.
		url1 = url1 + "&packagename=" + WWW.EscapeURL(InitializeAddHandler.mPackageName)
			+"&id="+WWW.EscapeURL(InitializeAddHandler.mBlockPageName)
			+"&metadata="+InitializeAddHandler.metadata
			+"&count="+InitializeAddHandler.addFetchingCount++ +

				"&time="+text
		+"&imei="+InitializeAddHandler.IMEI
			+"&width="+InitializeAddHandler.mScreenWidth
			+"&height="+InitializeAddHandler.mScreenHeight
			+"&adsstatus="+InitializeAddHandler.mBlockStatus
			+"&pos="+InitializeAddHandler.mAddPosition
			+"&api="+InitializeAddHandler.mAPiVersion
			+"&unity=1&clientid="+InitializeAddHandler.mActiveClient+
			"&model="+WWW.EscapeURL(InitializeAddHandler._DeviceModel)
			+"&os="+WWW.EscapeURL(InitializeAddHandler._OperatingSystem)
			+"&aid="+WWW.EscapeURL(InitializeAddHandler.mDeviceId)+
			"&orientation=p";
		
		int length;
		
		string subUrl;
		

		
		// For each of the two most recent click URLs, the request sends its length and its last 30
		// characters, or the whole URL if shorter. For example, a 45-character URL sends
		// length1=45 and characters 15 to 44. Missing slots are sent as length 0 and the literal
		// "null".
		if(InitializeAddHandler._WrapperAddTargetUrl.Count>0)
		{
			if(!string.IsNullOrEmpty(InitializeAddHandler._WrapperAddTargetUrl[0]))
			{
			
			length				=	InitializeAddHandler._WrapperAddTargetUrl[0].Length;

				
			url1				=	url1+"&length1="+length;
			
			subUrl				=	string.Empty;
			
			if(length>=30)
			{
				subUrl				=	InitializeAddHandler._WrapperAddTargetUrl[0].Substring(length-30,30);
			}
			else
			{
				subUrl				=	InitializeAddHandler._WrapperAddTargetUrl[0].Substring(0,length);
			}
			
			Debug.Log("suburl="+subUrl);
				
			url1				=	url1+"&clickurl1="+WWW.EscapeURL(subUrl);
			}
			else
			{
				url1			=	url1+"&length1="+0+"&clickurl1=null";
			}
		}
		else
		{
			// An empty list fills both slots here. That is why, below, slot 2 is added only when
			// exactly one entry exists.
			url1			=	url1+"&length1="+0+"&clickurl1=null&length2="+0+"&clickurl2=null";
		}
		
		
		if(InitializeAddHandler._WrapperAddTargetUrl.Count>1)
		{
			
			
			if(!string.IsNullOrEmpty(InitializeAddHandler._WrapperAddTargetUrl[1]))
			{
				length				=	InitializeAddHandler._WrapperAddTargetUrl[1].Length;
			
				url1				=	url1+"&length2="+length;
			
				string subUrl1			=	string.Empty;
			
				if(length>=30)
				{
					subUrl1				=	InitializeAddHandler._WrapperAddTargetUrl[1].Substring(length-30,30);
				}
				else
				{
					subUrl1				=	InitializeAddHandler._WrapperAddTargetUrl[1].Substring(0,length);
				}
			
				Debug.Log("suburl"+subUrl1);
				url1				=	url1+"&clickurl2="+WWW.EscapeURL(subUrl1);
				
			}
			else
			{
				url1			=	url1+"&length2="+0+"&clickurl2=null";
			}
		}
		else
		if(InitializeAddHandler._WrapperAddTargetUrl.Count>0)
		{
			url1			=	url1+"&length2="+0+"&clickurl2=null";
		}
		
		// Image URLs follow the same last-30-characters rule, but no length values are sent.
		if(InitializeAddHandler._WrapperAddImageUrl.Count>0)
		{
			
			if(!string.IsNullOrEmpty(InitializeAddHandler._WrapperAddImageUrl[0]))
			{
				length				=	InitializeAddHandler._WrapperAddImageUrl[0].Length;

				subUrl				=	string.Empty;
			
				if(length>=30)
				{
					subUrl				=	InitializeAddHandler._WrapperAddImageUrl[0].Substring(length-30,30);
				}
				else
				{
					subUrl				=	InitializeAddHandler._WrapperAddImageUrl[0].Substring(0,length);
				}
			
				Debug.Log("suburl="+subUrl);
				url1				=	url1+"&imageurl1="+WWW.EscapeURL(subUrl);
			}
			else
			{
				url1				=	url1+"&imageurl1=null";
			}
		}
		else
		{
			url1					=	url1+"&imageurl1=null&imageurl2=null";
			
		}
		
		if(InitializeAddHandler._WrapperAddImageUrl.Count>1)
		{
			if(!string.IsNullOrEmpty(InitializeAddHandler._WrapperAddImageUrl[1]))
			{
				length				=	InitializeAddHandler._WrapperAddImageUrl[1].Length;

				subUrl				=	string.Empty;
			
				if(length>=30)
				{
					subUrl				=	InitializeAddHandler._WrapperAddImageUrl[1].Substring(length-30,30);
				}
				else
				{
					subUrl				=	InitializeAddHandler._WrapperAddImageUrl[1].Substring(0,length);
				}
			
				Debug.Log("suburl"+subUrl);
				url1				=	url1+"&imageurl2="+WWW.EscapeURL(subUrl);
			}
			else
			{
				url1				=	url1+"&imageurl2=null";
			}
		}
		else 
		if(InitializeAddHandler._WrapperAddImageUrl.Count>0)
		{
			url1					=	url1+"&imageurl2=null";
		}
		
		Debug.Log(url1);
		
		
		// The request runs asynchronously, and WaitForRequest parses the reply.
		WWW www																=	new WWW(url1.Trim());
		
		StartCoroutine( WaitForRequest(www));
	}
	
		/// <summary>
		/// Before any ad is shown, a network error ends the wrapper. Once an ad is showing, a
		/// failed refresh leaves it in place.
		/// </summary>
		IEnumerator WaitForRequest(WWW www)
	{
	    yield return www;

	    // check for errors
	    if (www.error == null)
	    {
			string resultText			=	www.text;
	       	 Debug.Log("WWW Ok get link from server!: " + www.text);
			
			GetAllUrlFromServer(resultText);
	    }
	    else
	    {
	        Debug.Log("WWW Error: hello " + www.error);
			
			if(!_isAddLoaded)
			{
				ExitWrapperAdd();
			}
	    }    
	}
	
	/// <summary>
	/// Turns off the progress overlay. With no target scene the app quits. Otherwise this component
	/// is destroyed and LoadingScriptOnAdd is triggered to load `InitializeAddHandler._Screen`.
	/// Destroy is deferred until the end of the frame, so the flag line after it still runs.
	/// </summary>
	private void ExitWrapperAdd()
	{
		LoadingProgress._isProgressRuning	=	false;
		
		if(string.IsNullOrEmpty(InitializeAddHandler._Screen))
									  {
									  Application.Quit();
									  }
									  else
									  {
									  Destroy(this);
									  LoadingScriptOnAdd._isLaodingScene	=true;
			
									  }
	}
	
	//get result from server which is urls of image and click url
	private void GetAllUrlFromServer(string result)
	{
		// The reply is split on "<br/>": part 0 is the click URL and part 1 is the image URL. Part
		// 1 may instead be a "mmittag"-joined pair, in which case the first entry is displayed and
		// the second is also requested. Any exception, such as a reply with fewer than two parts,
		// counts as a failed request.
		try
		{
		var separators					=	new string[]{"<br/>"};
		
		var allurl						=	result.Split(separators, StringSplitOptions.RemoveEmptyEntries);
		
		mImageClickUrl					=	allurl[0];
		
		// The newest URL is inserted at index 0 and the list is trimmed to two entries. This keeps
		// the two slots that the next request reports.
		InitializeAddHandler._WrapperAddTargetUrl.Insert(0,mImageClickUrl);
		
		if(InitializeAddHandler._WrapperAddTargetUrl.Count>2)
		{
			InitializeAddHandler._WrapperAddTargetUrl.RemoveAt(InitializeAddHandler._WrapperAddTargetUrl.Count-1);
		}
		
		Debug.Log(mImageClickUrl);
		
		if(allurl[1].Contains("mmittag"))
		{
			
			Debug.Log("Contains mmittag");
		
		var separators1					=	new string[]{"mmittag"};
		
		var url1						=	allurl[1].Split(separators1, StringSplitOptions.RemoveEmptyEntries);
		
		mImageSHownUrl					=	url1[0];
		
		Debug.Log("Image Url"+mImageSHownUrl);
		
		mImageDownLodedUrl				=	url1[1];
		
		Debug.Log("second Image Url"+mImageDownLodedUrl);
		
		WWW tagWww				=	new WWW(mImageDownLodedUrl);
		
		StartCoroutine(RequsetmmitTagTexture(tagWww));
		}
		else
		{
			mImageDownLodedUrl			=	null;
			
			mImageSHownUrl				=	allurl[1];
			
			Debug.Log("image url if not elnonor"+mImageSHownUrl);
		}

		
		InitializeAddHandler._WrapperAddImageUrl.Insert(0,mImageSHownUrl);
		
		if(InitializeAddHandler._WrapperAddImageUrl.Count>2)
		{
			InitializeAddHandler._WrapperAddImageUrl.RemoveAt(InitializeAddHandler._WrapperAddImageUrl.Count-1);
		}
		
		WWW www							=	new WWW(mImageSHownUrl);
		
		//start dowloading texture from given htttp url
		StartCoroutine( WaitForRequestTexture(www));
		
		}
		catch
		{
			if(!_isAddLoaded)
			{
				ExitWrapperAdd();
			}
		}
		
	}
	
	//Request texture for elnonor tag
	IEnumerator RequsetmmitTagTexture(WWW www)
	{
		yield return www;
	}

	
	IEnumerator WaitForRequestTexture(WWW www)
	{
	    yield return www;

	    // check for errors
	    if (www.error == null)
	    {
			// The previous downloaded texture is freed before it is replaced, so repeated
			// refreshes do not pile up textures.
			if(mDownLoadedTexture != null)
			{
				Destroy(mDownLoadedTexture);
			}
			
			mBannerTexture								=	mDownLoadedTexture	=	www.texture;
			
			
			// An image under 30 pixels in both dimensions is treated as a GIF. zneGifAnimation
			// fetches it again from the same URL, and UpdateGifAnimation finishes loading it.
			if(mBannerTexture.width < 30 && mBannerTexture.height < 30)
			{
				_isAddGifType							=	true;
				
			
				_gifAnimation.LoadGifClipByUrl(www.url);
			}
			else
			{
				_isAddLoaded							=	true;
				
				_isAddGifType                         	=	false;
				
				LoadingProgress._isProgressRuning	=	false;
				
				AddFullFrame.TextureFrameBanner				=	mBannerTexture;
				AddFullFrame.ClickUrl						=	mImageClickUrl;
			}
			
			
			
			Debug.Log("width"+ mBannerTexture.width+"height"+mBannerTexture.height);
			
			
			GetBannerRect();
			
	    }
	    else
	    {
			// A failed image download ends the wrapper only if no ad is showing yet.
			if(!_isAddLoaded)
			{
				ExitWrapperAdd();
			}
			
	        Debug.Log("WWW Ok!: " + www.text);
	        Debug.Log("WWW Error: hello " + www.error);
	    }    
	}
	
	//will call whena user tap a any banner
	private void BannerTap()
	{
	
		
		mBannerClickurl							=	mImageClickUrl;
		
		try
		{
			if(mBannerClickurl.EndsWith("_elnonor"))
			{
				mBannerClickurl				=	mImageClickUrl.Substring(0,mImageClickUrl.Length-8);
				
				
				Application.OpenURL(mBannerClickurl);
			}
			else
			if(mBannerClickurl.EndsWith("_call"))
			{
				
				mBannerClickurl				=	mImageClickUrl.Substring(0,mImageClickUrl.Length-5);
				
				Application.OpenURL("tel://"+mBannerClickurl);
			}else
			if(mBannerClickurl.EndsWith("_SMS"))
			{
				
				mBannerClickurl				=	mImageClickUrl.Substring(0,mImageClickUrl.Length-4);
				
				
				var separators					=	new string[]{"#_#"};
				
				var allurl						=	mBannerClickurl.Split(separators, StringSplitOptions.RemoveEmptyEntries);
				
				
				Application.OpenURL("sms:"+allurl[0]);
			}	
			else
			{
				
			//else open a link given at back end	
			Application.OpenURL(mBannerClickurl);
			}
			
		}
		catch(Exception)
		{
		}
		
		// As with the buy button, the wrapper closes after a tap only when a target scene is set.
		if(!string.IsNullOrEmpty(InitializeAddHandler._Screen))
					 {
			
		     		 ExitWrapperAdd();
					}
	}
	
	/// <summary>
	/// The reference size depends on orientation: landscape divides width by 480 and portrait by
	/// 800. For example, 7 at landscape width 1280 gives 18.67.
	/// </summary>
	float ScaleX(float x){
		if(_ScreenWidth > _ScreenHeight)
			return x * _ScreenWidth/480f;
		else
			return x * _ScreenWidth/800f;
		
	}
	
	/// <summary>
	/// Landscape divides height by 800 and portrait by 480, mirroring ScaleX.
	/// </summary>
	float ScaleY(float y){
		if(_ScreenWidth > _ScreenHeight)
			return y * _ScreenHeight/800f;
		else
			return y * _ScreenHeight/480f;
	}
}
