/*
 * Shows a rotating banner ad through immediate-mode GUI, but only while the InitializeAddHandler
 * flags say the app is not full version, banner ads are on and the request is not from Google.
 * Start, and later a timer in Update, build a query to the ads server. WaitForRequest passes the
 * reply to GetAllBannerAndClickUrl, which fills two image and click slots and starts downloading
 * the image for slot 0. Half a period later Update switches to slot 1. Each downloaded image
 * becomes mBannerTexture, or, when it is tiny, plays as a GIF whose rendered frame is copied in
 * every frame. Callers place the banner with SetXAndY or SetXAndYCordi, and a touch released
 * inside it opens the click URL of the slot on screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using zneGIF;

public class BannerAddImp  : MonoBehaviour
{
	

	/// <summary>
	/// Texture that OnGUI draws; static, so every instance shares it. It may point at the
	/// downloaded texture, the GIF material's texture or the bundled fallback.
	/// </summary>
	private static Texture2D mBannerTexture;
	/// <summary>
	/// Owns the last static image downloaded for the banner; it is destroyed before being replaced
	/// so old downloads do not pile up.
	/// </summary>
	private static Texture2D mDownLoadedBannerTexture;
	/// <summary>
	/// Texture fetched from a slot's secondary URL (the part after mmittag); the previous one is
	/// destroyed on each replacement.
	/// </summary>
	private Texture2D mDownLoadedTexture;
	
	

 
	private static string mServerAdsurl ="http://www.meltevo.mobi/adsserver/windows/get_elnonor_ads_Windows.aspx?";
	


	private  Rect mBannerRect;
	
	private static string mImageClickUrl;
	
	private int _ScreenWidth;
	private int _ScreenHeight;
	
	
	private float _NextAddfecthingTime;
	private float _nextTextureDownLoadTime;
	
	private float _CurrentTime;
	private float _CurrentTextureTime;
	
	private bool isShowingBannerAdd;
	

	/// <summary>
	/// Secondary URL per slot, or null when the slot's reply part had no mmittag separator.
	/// </summary>
	private string[] mDownLoadedImageUrl=new string[2];
	/// <summary>
	/// Slot (0 or 1) whose image DownLoadBannerImage fetches next.
	/// </summary>
	private static int mCurrentProvider=0;
	/// <summary>
	/// Slot whose click URL a tap opens; it only follows mCurrentProvider once that slot's image
	/// has loaded, so a tap matches the picture shown.
	/// </summary>
	private static int mCurrentProviderUrl=0;
	/// <summary>
	/// True while the banner comes from the GIF player rather than a static download; Update copies
	/// frames only while it is set.
	/// </summary>
	private bool _isAddGif;
	private zneGifAnimation _gifAnimation;
	private bool _PrevShowing;
	private Texture2D mTempObject;
	private float mClickTime;
	private float _Width=400f;
	private float _Height=80f;

	/// <summary>
	/// Nothing is set up when ads are off. In that case _ScreenWidth and _ScreenHeight stay 0 and
	/// _gifAnimation stays null, and the other methods check the same flags before using them. The
	/// texture switch is scheduled at half the fetch period. For example, a duration of 30 gives a
	/// fetch every 30 s and a slot-1 switch 15 s after each fetch.
	/// </summary>
	void Start ()
	{
		if(!InitializeAddHandler.mIsApplicationFullVersion && InitializeAddHandler.mIsAddsAtBanner &&!InitializeAddHandler._isAddRequestFromGoogle)
		{
			_nextTextureDownLoadTime=InitializeAddHandler.mBannerAdsChangeDuration/2;
			_NextAddfecthingTime=InitializeAddHandler.mBannerAdsChangeDuration;
			_CurrentTime=Time.time;
			_CurrentTextureTime=Time.time;
			
			_ScreenWidth=Screen.width;
			_ScreenHeight=Screen.height;
			// Requires a scene object tagged AddGif carrying a zneGifAnimation; without one this
			// line throws.
			GameObject _AddGif = GameObject.FindGameObjectWithTag("AddGif");
			_gifAnimation = _AddGif.GetComponent<zneGifAnimation>();
			

			StartFetchingAdsURL_From_Server();
		}
		else
		{
			
		}
	}
	
	/// <summary>
	/// Centres the banner horizontally at the top or bottom edge, using the screen size cached in
	/// Start. Showing it restarts both timers, so the rotation counts from the moment it appears.
	/// </summary>
	public void SetXAndY(bool isTop,float w,float h,bool isShowing)
	{
		float _WidthScale=ScaleX(w);
		float _HeightScale=ScaleY(h);		

	    if(isTop)
	    {
	    	mBannerRect=new Rect((_ScreenWidth-_WidthScale)/2,0f,_WidthScale,_HeightScale);
	    }
	    else
	    {
	    	mBannerRect=new Rect((_ScreenWidth-_WidthScale)/2,_ScreenHeight-_HeightScale,_WidthScale,_HeightScale);

	    }
	    
	    isShowingBannerAdd=isShowing;
	    if(isShowingBannerAdd)
		{
			_CurrentTime=Time.time;
			_CurrentTextureTime=Time.time;
		}
	}
	
	  /// <summary>
	  /// Same as SetXAndY, but the left edge comes from ScaleX(x) instead of being centred.
	  /// </summary>
	  public void SetXAndYCordi(bool isTop,float x,float w,float h,bool isShowing)
	{
		float _WidthScale=ScaleX(w);
		float _HeightScale=ScaleY(h);		

	    if(isTop)
	    {
	    	mBannerRect=new Rect(ScaleX(x),0f,_WidthScale,_HeightScale);
	    }
	    else
	    {
	    	mBannerRect=new Rect(ScaleX(x),_ScreenHeight-_HeightScale,_WidthScale,_HeightScale);

	    }
	    
	    isShowingBannerAdd=isShowing;
	    if(isShowingBannerAdd)
		{
			_CurrentTime=Time.time;
			_CurrentTextureTime=Time.time;
		
		}
	}
	
	
	

	
		
	/// <summary>
	/// Draws nothing until a texture exists, so the banner stays blank until the first download
	/// finishes.
	/// </summary>
	void OnGUI()
	{
		if(!InitializeAddHandler.mIsApplicationFullVersion && InitializeAddHandler.mIsAddsAtBanner && isShowingBannerAdd && !InitializeAddHandler._isAddRequestFromGoogle)
		{
			if(mBannerTexture!=null)
			{
				GUI.depth = 0;
				GUI.DrawTexture(mBannerRect,mBannerTexture);
				
				
			}
		}
	}
	

	
	void OnApplicationFocus(bool focusStatus)
	{
		Debug.Log("focus"+focusStatus);
	}
	/// <summary>
	/// On resume after a GIF was showing, it falls back to the bundled Add/banner texture, resets
	/// slot 0 and both timers, and asks the server again.
	/// </summary>
	void OnApplicationPause(bool pauseStatus)
	{
		Debug.Log("pause="+pauseStatus);
		if(!InitializeAddHandler.mIsApplicationFullVersion &&!InitializeAddHandler._isAddRequestFromGoogle && InitializeAddHandler.mIsAddsAtBanner)
		{
			if(pauseStatus==false&&_isAddGif)
			{
				Debug.Log("puse false");
			_isAddGif=false;
			mBannerTexture= Resources.Load("Add/banner", typeof(Texture2D)) as Texture2D;
			
			_CurrentTime=Time.time;
			_CurrentTextureTime=Time.time;
			
			mCurrentProviderUrl=0;
			mbannerImageClickUrl[mCurrentProviderUrl]="http://meltevo.mobi/UC.ASPX?type=3";
			mbannerImageClickUrl[mCurrentProviderUrl]="http://meltevo.mobi/UC.ASPX?type=2";
			StartFetchingAdsURL_From_Server();
			}
			
		}
	}

	/// <summary>
	/// Two timers run off Time.time. A full refetch resets both timers and starts again from slot
	/// 0, so the slot-1 download always comes half a period after a fetch.
	/// </summary>
	private void Update()
	{
		if(!InitializeAddHandler.mIsApplicationFullVersion && !InitializeAddHandler._isAddRequestFromGoogle && InitializeAddHandler.mIsAddsAtBanner)
		{
			HandleInput();
			if(_NextAddfecthingTime<=Time.time-_CurrentTime)
			{
				_CurrentTime=Time.time;
				_CurrentTextureTime=Time.time;
				Debug.Log("Start downloaing");
				StartFetchingAdsURL_From_Server();
			}
			if(_nextTextureDownLoadTime<=Time.time-_CurrentTextureTime)
			{
				_CurrentTextureTime=Time.time;
				Debug.Log("change provider");
				
				mCurrentProvider=1;
				DownLoadBannerImage();
			}
			if(_isAddGif)
			{
				
				
				// Copies the GIF's current frame only once the clip has finished loading without
				// error and its renderer has a material.
				if(_gifAnimation._clip.GetStatus() == zneGIF.Clip.STATUS.DONE && _gifAnimation._clip.GetError()==null && (_gifAnimation.gameObject).GetComponent<Renderer>().materials.Length>0) {
					mBannerTexture=(_gifAnimation.gameObject).GetComponent<Renderer>().materials[0].mainTexture as Texture2D;
				}
			}

		}
	}
	
	
	 /// <summary>
	 /// Touch positions start at the bottom-left while GUI rects start at the top-left, so y is
	 /// flipped before the hit test. Only the first touch, and only its release, counts.
	 /// </summary>
	 void HandleInput()
	{
		if(isShowingBannerAdd)
		{
		   if(Input.touchCount>0)
		   {
		   	 Touch touch=Input.GetTouch(0);
	         Vector2 touchPos=new Vector2(touch.position.x,_ScreenHeight-touch.position.y);
		   	 switch(touch.phase)
	         {
	         	case TouchPhase.Began:
	         	break;
	         	case TouchPhase.Ended:
	         	if(mBannerRect.Contains(touchPos) && isShowingBannerAdd)
		       {
		       	  BannerTap();
		       }
	         	break;
	         }
	       }
	    }
	}
	
	/// <summary>
	/// Builds the request from device and app data in InitializeAddHandler. It also sends the last
	/// 30 characters of each current click and image URL, so the server sees what is on screen.
	/// Time in milliseconds since year 1 makes each request distinct.
	/// </summary>
	private void StartFetchingAdsURL_From_Server()
	{
		
		long tickValueAndTime=DateTime.Now.Ticks/10000;		
		string milliSecond=tickValueAndTime.ToString();
		Debug.Log(milliSecond);
		mServerAdsurl="http://www.meltevo.mobi/adsserver/android/get_elnonor_ads_android.aspx?";
		string url=mServerAdsurl
		+"packagename="+WWW.EscapeURL(InitializeAddHandler.mPackageName)
		+"&id="+WWW.EscapeURL(InitializeAddHandler.mBlockPageName)
		+"&metadata="+InitializeAddHandler.metadata
		+"&width="+InitializeAddHandler.mScreenWidth
		+"&height="+InitializeAddHandler.mScreenHeight
		+"&time="+milliSecond
		+"&unity=1&imei="+InitializeAddHandler.IMEI
		+"&adsstatus="+InitializeAddHandler.mBlockStatus
		+"&clientid="+InitializeAddHandler.mActiveClient
		+"&api="+InitializeAddHandler.mAPiVersion
		+"&isxna=0&model="+WWW.EscapeURL(InitializeAddHandler._DeviceModel)
		+"&os="+WWW.EscapeURL(InitializeAddHandler._OperatingSystem)
		+"&deviceid="+WWW.EscapeURL(InitializeAddHandler.mDeviceId)
		+"&orientation=p";
		if(InitializeAddHandler._BannerAddTargetUrl.Count>0)
		{
			if(!string.IsNullOrEmpty(InitializeAddHandler._BannerAddTargetUrl[0]))
			{
				int length=InitializeAddHandler._BannerAddTargetUrl[0].Length;
				url+="&length1="+length;
				string subUrl=string.Empty;
				
				
					
					// Keeps the tail of long URLs. For example, a 45-character URL gives
					// Substring(15,30), while a 10-character one is sent whole.
					if(length>= 30)
					{
						subUrl=InitializeAddHandler._BannerAddTargetUrl[0].Substring(length-30,30);
						
					}
					else
					{
						subUrl=InitializeAddHandler._BannerAddTargetUrl[0].Substring(0,length);
					}
					Debug.Log("suburl="+subUrl);
					url+="&clickurl1="+WWW.EscapeURL(subUrl);
			}
			else
			{
				// An empty slot is still reported, with length 0 and the literal null, so the
				// parameter set stays the same.
				url+="&length1="+0+"&clickurl1=null";
			}
			if(!string.IsNullOrEmpty(InitializeAddHandler._BannerAddTargetUrl[1]))
			{
				
					int length1=InitializeAddHandler._BannerAddTargetUrl[1].Length;
					url+="&length2="+length1;
					string subUrl=string.Empty;
					if(length1>=30)
					{
						subUrl=InitializeAddHandler._BannerAddTargetUrl[1].Substring(length1-30,30);

					}
					else
					{
						subUrl=InitializeAddHandler._BannerAddTargetUrl[1].Substring(0,length1);
					}
					Debug.Log("suburl"+subUrl);
					url+="&clickurl2="+WWW.EscapeURL(subUrl);
			}
			else
			{
				url+="&length2="+0+"&clickurl2=null";
			}

		}
		else
		{
			url+="&length1="+0+"&clickurl1=null"+"&length2="+0+"&clickurl2=null";
		}
		if(InitializeAddHandler._BannerAddImageUrl.Count>0)
		{
			if(!string.IsNullOrEmpty(InitializeAddHandler._BannerAddImageUrl[0]))
			{
			int length=InitializeAddHandler._BannerAddImageUrl[0].Length;
			string subUrl=string.Empty;

			if(length>=30)
				{
					subUrl=InitializeAddHandler._BannerAddImageUrl[0].Substring(length-30,30);
				}
			else
				{
					subUrl=InitializeAddHandler._BannerAddImageUrl[0].Substring(0,length);
				}
			Debug.Log("suburl="+subUrl);
			url+="&imageurl1="+WWW.EscapeURL(subUrl);
			}
			else
			{
				url+="&imageurl1=null";
			}
			if(!string.IsNullOrEmpty(InitializeAddHandler._BannerAddImageUrl[1]))
			{
			int length1=InitializeAddHandler._BannerAddImageUrl[1].Length;
			string subUrl=string.Empty;
			if(length1>=30)
				{
					subUrl=InitializeAddHandler._BannerAddImageUrl[1].Substring(length1-30,30);
				}
			else
				{
					subUrl=InitializeAddHandler._BannerAddImageUrl[1].Substring(0,length1);
				}
			Debug.Log("suburl"+subUrl);
			url+="&imageurl2="+WWW.EscapeURL(subUrl);

			}
			else
			{
				url+="&imageurl2=null";
			}
		}
		else
		{
			url+="&imageurl1=null&imageurl2=null";
		}
		 
		WWW www = new WWW(url.Trim());
		StartCoroutine(WaitForRequest(www));
	}
	
	/// <summary>
	/// Only a successful reply is parsed; on error the slots keep their previous URLs.
	/// </summary>
	IEnumerator WaitForRequest(WWW www)
	    {
        yield return www;
		if (www.error == null)
		{
			
	    	string result=www.text;
	    	GetAllBannerAndClickUrl(result);			
		}
		else
		{
	    	Debug.Log("WWW Ok!: " + www.text);
		    Debug.Log("WWW Error: hello " + www.error);
		}
	}

	private static string[] mBannerImageUrl=new string[2];
	private static string[] mbannerImageClickUrl=new string[2];
	/// <summary>
	/// Does nothing when the current slot has no image URL, so the banner keeps its last texture.
	/// </summary>
	private void DownLoadBannerImage()
	{
		if(!string.IsNullOrEmpty(mBannerImageUrl[mCurrentProvider]))
		{
			WWW www = new WWW( mBannerImageUrl[mCurrentProvider].Trim());
		
		StartCoroutine(WaitForRequestForTexture(www));
		}
	}
	
	 
	/// <summary>
	/// An image under 30 pixels in both width and height is taken as a GIF placeholder. The same
	/// URL is then handed to the GIF player instead of being shown. Either way the secondary URL
	/// for the slot is fetched next.
	/// </summary>
	IEnumerator WaitForRequestForTexture(WWW www)
	    {
        yield return www;
		if (www.error == null)
		{
			if(www.texture.width<30 && www.texture.height<30)
			{
				_gifAnimation.LoadGifClipByUrl(www.url);
				_isAddGif=true;
				
		    }
		    else
		    {
		    	if(mDownLoadedBannerTexture!=null)
		    	{
		    		Destroy(mDownLoadedBannerTexture);
		    	}
		    	mBannerTexture=mDownLoadedBannerTexture=www.texture;
		    	_isAddGif=false;
		    }
		    mCurrentProviderUrl=mCurrentProvider;
			Debug.Log("WWW Ok!: Image DownLoadede.. ");
			if(!string.IsNullOrEmpty(mDownLoadedImageUrl[mCurrentProvider]))
			{
				WWW www1 = new WWW(mDownLoadedImageUrl[mCurrentProvider]);
				StartCoroutine(WaitForRequestForTextureDownLoaded(www1));
			}
			

		}
		else
		{
	    	Debug.Log("WWW Ok!: " + www.text);
		    Debug.Log("WWW Error: hello " + www.error);
		}
	}
	 
	IEnumerator WaitForRequestForTextureDownLoaded(WWW www)
	    {
        yield return www;
		if (www.error == null)
		{
		  if(mDownLoadedTexture!=null)
		  {
		  	Destroy(mDownLoadedTexture);
		  }
		  mDownLoadedTexture=www.texture;
		}
		
	}
	
	/// <summary>
	/// Expects at least four parts split on &lt;br/&gt;: image 0, click 0, image 1, click 1. An
	/// image part may hold two URLs joined by mmittag. A short reply throws partway through and is
	/// caught, and slots filled before that point keep their new values. On success it starts slot
	/// 0's download and stores both pairs back into InitializeAddHandler, in slot order, for the
	/// next request.
	/// </summary>
	private void GetAllBannerAndClickUrl(string str)
	{
		
		
		if(!string.IsNullOrEmpty(str))
		{
			string[] s={"<br/>"};
			
			try
			{			
				string[] pos=str.Split(s,StringSplitOptions.RemoveEmptyEntries);
				if(pos[0].Contains("mmittag"))
				{
					Debug.Log("Contains mmittag one");
					string[] tag1={"mmittag"};
					string[] _Bannerpos=pos[0].Split(tag1,StringSplitOptions.RemoveEmptyEntries);
					mBannerImageUrl[0]=_Bannerpos[0];
					Debug.Log("Image Url"+mBannerImageUrl[0]);
					mDownLoadedImageUrl[0]=_Bannerpos[1];
					Debug.Log("second Image Url"+mDownLoadedImageUrl[0]);
					
					
				}
				else
				{
					mBannerImageUrl[0]=pos[0];
					mDownLoadedImageUrl[0]=null;
				}
				Debug.Log("1="+mBannerImageUrl[0]);
				mbannerImageClickUrl[0]=pos[1];
				Debug.Log("1="+mbannerImageClickUrl[0]);
				if(pos[2].Contains("mmittag"))
				{
					Debug.Log("Contains mmittag2");
					string[] tag2={"mmittag"};
					string[] _Bannerpos=pos[2].Split(tag2,StringSplitOptions.RemoveEmptyEntries);
					mBannerImageUrl[1]=_Bannerpos[0];
					Debug.Log("Image Url"+mBannerImageUrl[1]);
					mDownLoadedImageUrl[1]=_Bannerpos[1];
					Debug.Log("second Image Url"+mDownLoadedImageUrl[1]);
				}
				else
				{
					mBannerImageUrl[1]=pos[2];
					mDownLoadedImageUrl[1]=null;
				}
				Debug.Log("2="+mBannerImageUrl[1]);
				mbannerImageClickUrl[1]=pos[3];
			
			Debug.Log("2="+mbannerImageClickUrl[1]);
				mCurrentProvider=0;
				DownLoadBannerImage();
				
				
					InitializeAddHandler._BannerAddTargetUrl.Clear();
					
					// Inserting slot 1 first and then slot 0 at index 0 leaves the list as [slot
					// 0, slot 1].
					InitializeAddHandler._BannerAddTargetUrl.Insert(0,mbannerImageClickUrl[1]);
					InitializeAddHandler._BannerAddTargetUrl.Insert(0,mbannerImageClickUrl[0]);
					
					InitializeAddHandler._BannerAddImageUrl.Clear();
					
					InitializeAddHandler._BannerAddImageUrl.Insert(0,mBannerImageUrl[1]);
					InitializeAddHandler._BannerAddImageUrl.Insert(0,mBannerImageUrl[0]);
			}
			catch(Exception e)
			{
				Debug.Log("exception in splitting");
			}
			
		}
	}
	
	
	private void BannerTap () {
		if(Time.time-mClickTime<=2 && mClickTime != 0) return;
	mClickTime=Time.time;

	    try
		{
		  if(!string.IsNullOrEmpty(mbannerImageClickUrl[mCurrentProviderUrl]))
		  {
			mImageClickUrl=mbannerImageClickUrl[mCurrentProviderUrl];
			try
			{
			
			 if(mImageClickUrl.EndsWith("_elnonor"))
			 {
				mImageClickUrl=mImageClickUrl.Substring(0,mImageClickUrl.Length-8);
				
				Application.OpenURL(mImageClickUrl);
			 }
			 else if(mImageClickUrl.EndsWith("_call"))
			 {
				mImageClickUrl=mImageClickUrl.Substring(0,mImageClickUrl.Length-5);
				Application.OpenURL("tel://"+mImageClickUrl);
			 }
			 else if(mImageClickUrl.EndsWith("_SMS"))
			 {
				mImageClickUrl=mImageClickUrl.Substring(0,mImageClickUrl.Length-4);
				string[] str={"#_#"};
                string[] strings= mImageClickUrl.Split(str,StringSplitOptions.RemoveEmptyEntries);
				Application.OpenURL("sms:"+ strings[0]);
			 }
			 else
			 {
				Application.OpenURL(mImageClickUrl);
			 }
			}
			catch(Exception e)
			{
				
			}
		  }
		}
		catch(Exception ex)
		{
			
		}
	}
	
	
	/// <summary>
	/// Grows x in proportion to screen width over an 800-wide reference, which works out to
	/// x*width/800. For example, at width 1600: widthInc is 100, so 400 becomes 800.
	/// </summary>
	private float ScaleX(float x)
	 {
	    float screenWidth = Screen.width;
	    float widthInc = (screenWidth - 800f) / 800 * 100;
	    float widthToAdj = x * widthInc / 100;
	    float newWidth = x + widthToAdj;
	    return newWidth;
	 }
	 /// <summary>
	 /// Same as ScaleX against a 480-high reference; for example, 80 at height 960 becomes 160.
	 /// </summary>
	 private float ScaleY(float y)
	 {
	     float screenHeight = Screen.height;
	     float heightInc = (screenHeight - 480f) / 480 * 100;
	    float heightToAdj = y * heightInc / 100;
	    float newHeight = y + heightToAdj;
	    return newHeight;
	 }
	
	
	
	
	
}
