/*
 * Runs an exit promotion screen. Load_Exit_AdTexture fetches a '#'-separated reply whose first
 * part is an image URL and whose other parts are click URLs, then downloads the image into shared
 * static fields. Pramotion draws that image full screen with a close button and maps each touch to
 * one of up to four frame rects tied to the click URLs. The close button or Escape shows a closing
 * image and quits after a delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Kept across scene loads with DontDestroyOnLoad so its coroutines can finish and its static
/// results are ready when Pramotion starts.
/// </summary>
public class Load_Exit_AdTexture : MonoBehaviour
{
	public static Texture2D mExitAdTexture = null;
	private string s;
	/// <summary>
	/// Click URLs in frame order; the default single slot makes a Pramotion created before any
	/// reply lay out one full-screen frame.
	/// </summary>
	public static string[] mClickURL = new string[1];
	 public static int mURL_Length = 1;
    // Use this for initialization
    void Start()
    {
		string OrientationType = "wp";
		string OrientationMode = "p";
		// Orientation is sampled once here; a wider-than-tall screen asks for landscape art.
		if (Screen.width > Screen.height) 
		{
			OrientationMode = "l";
		}
		
		OrientationType = "android";
        string url = "http://meltevo.mobi/adsserver/shortads/wp/exitads/images/request_exit_ads_v1.php?orientation="+OrientationMode+"&max_frame=4&platform="+OrientationType+"&game_code="+InitializeAddHandler.mBlockPageName;

        WWW www = new WWW(url);
        StartCoroutine(FetchURLCoroutine(www));
		DontDestroyOnLoad(gameObject);
    }

	void ClosePramotion(int id)
	{
		Application.Quit();
	}
	
	IEnumerator FetchURLCoroutine(WWW www)
	    {
        yield return www;
		try
		{
			if (www.error == null)
			{
			
	    	string result=www.text;
	    	Debug.Log("WWW Ok!: " + www.text);
			SplitURL(result);
	    	
				
			}
			else
			{
		    	Debug.Log("WWW Error: hello " + www.error);
			}
		}
		catch
		{
			
		}
		StopCoroutine("FetchURLCoroutine");
	}
	
	/// <summary>
	/// For example, img#a#b splits into three parts, giving two click URLs a and b and downloading
	/// img. Exceptions are swallowed, so a bad reply leaves the earlier static values in place.
	/// </summary>
	private void SplitURL(string result)
	{
		try
		{
		
		string[] splitter={"#"};
        string[] strings= result.Split(splitter,StringSplitOptions.RemoveEmptyEntries);
		mURL_Length = strings.Length-1;
		mClickURL = new string[mURL_Length];
		for(int i=0;i<mClickURL.Length;i++)
		{
			mClickURL[i] = strings[i+1].Trim();
		}
		s = strings[0].Trim();
		WWW www = new WWW(s);
        StartCoroutine(DownloadStaticTexture(www));
         }
        catch(Exception e)
        {
        	
        }
        
	}
	
	IEnumerator DownloadStaticTexture(WWW www)
	    {
        yield return www;
		try
		{
			if (www.error == null)
			{
			// LoadImageIntoTexture resizes the 1x1 placeholder to the downloaded image's size.
			Texture2D BannerTexture = new Texture2D (1,1);
			www.LoadImageIntoTexture (BannerTexture);
				
		    mExitAdTexture=BannerTexture;
			Debug.Log("WWW Ok!: " + www.text);
			
				
			}
			else
			{
		    	Debug.Log("WWW Error: hello " + www.error);
			}
		}
		catch
		{
			
		}
		StopCoroutine("DownloadStaticTexture");
	}

    // Update is called once per frame
    void Update()
    {
		
    }

    void OnGUI()
    {

    }
}


public class Pramotion : MonoBehaviour 
{
  private Texture2D mCloseTexture;

  private Rect mCloseRect;

  /// <summary>
  /// Static, so a close request survives into a new Pramotion instance; Start then schedules the
  /// quit right away.
  /// </summary>
  public static bool mIsEscapeButtonClicked=false;

  private const int BUTTON_ID_CLOSE_PRAMOTION=1;

  private const int BUTTON_ID_CLOSE_Temp_PRAMOTION=2;

  private GuiButton mClosePramotion;
  private GuiButton mCloseTempPramotion;
  
  private Rect  _Rectbg;
  private bool _mOffline;
  
   /// <summary>
   /// Sized from mClickURL when the component is constructed, so the click URLs must already be
   /// fetched for the frame count to match them.
   /// </summary>
   private Rect[] mFrameRect =new Rect[Load_Exit_AdTexture.mClickURL.Length];
  private int counter;
  void Start ()
  {
  	try
	{
	mCloseTexture=Resources.Load<Texture2D>("Closing");
	
	float _Width=ScaleX(mCloseTexture.width);
	float _Height=ScaleY(mCloseTexture.height);
	
	mCloseRect.Set((Screen.width-_Width)/2,(Screen.height-_Height)/2,_Width,_Height);
	
	
	_Rectbg=new Rect(0f,0f,Screen.width,Screen.height);
	
	mClosePramotion=new GuiButton("Add/x",0,0,BUTTON_ID_CLOSE_PRAMOTION);
	mClosePramotion.Width = mClosePramotion.Width * 31/100;
	mClosePramotion.Height = mClosePramotion.Height * 31/100;
	// Pins the button near the top right: 1% of the screen width in from the right edge and 4% of
	// the height down.
	mClosePramotion.X = Screen.width - mClosePramotion.Width - (Screen.width*1/100f);
	mClosePramotion.Y = Screen.height*4/100f;
	mClosePramotion.ButtonPressedEvent += new GuiButton.ButtonPressed(ClosePramotion);
	
	
     // Without a downloaded image it uses the bundled ExitAd/1 and switches touch handling to the
     // single offline link.
     if(Load_Exit_AdTexture.mExitAdTexture==null)
	 {
	 	_mOffline=true;
	 	Load_Exit_AdTexture.mExitAdTexture=Resources.Load("ExitAd/1") as Texture2D;
	 }
  		
       
       
       
        
        
         if(Screen.width>Screen.height)
		{
		LoadRectFrame_ForLandscapeOrientation();
		}
		else
		{
		LoadRectFrame_ForPortraitOrientation();
		}
	  	
	
	if(mIsEscapeButtonClicked)
	{
		StartCoroutine("CloseApp",2.0f);
	}
    }
    catch
    {
    	 
    }
    
 }
 
  /// <summary>
  /// Stacks frames top to bottom; with three, the first takes the top half and the others a quarter
  /// each. Counts outside 1 to 4 leave the rects at zero. Integer division is used: for example,
  /// height 801 makes each half 400.
  /// </summary>
  public void LoadRectFrame_ForPortraitOrientation()
 {
 	
 	    switch(mFrameRect.Length)
        {
        case 1:
        	mFrameRect[0]=new Rect(0f,0f,Screen.width,Screen.height);
        	break;
        case 2:
        	mFrameRect[0]=new Rect(0f,0f,Screen.width,Screen.height/2); 		   
        	mFrameRect[1]=new Rect(0f,Screen.height/2,Screen.width,Screen.height/2);
        	break;
        
        case 3:
        	mFrameRect[0]=new Rect(0f,0f,Screen.width,Screen.height/2); 		   
        	mFrameRect[1]=new Rect(0f,Screen.height/2,Screen.width,Screen.height/4);
        	mFrameRect[2]=new Rect(0f,3*Screen.height/4,Screen.width,Screen.height/4);  		 
        	break; 	
        case 4:
        	mFrameRect[0]=new Rect(0f,0f,Screen.width,Screen.height/4);         	
        	mFrameRect[1]=new Rect(0f,Screen.height/4,Screen.width,Screen.height/4);    		    		
        	mFrameRect[2]=new Rect(0f,Screen.height/2,Screen.width,Screen.height/4);
        	mFrameRect[3]=new Rect(0f,3*Screen.height/4,Screen.width,Screen.height/4);  		 
        	break;	
        	
        }
 }
  /// <summary>
  /// Splits frames side by side. With three, the left half is one frame and the right half is split
  /// top and bottom. With four, the order runs down each column: 0 top-left, 1 bottom-left, 2
  /// top-right, 3 bottom-right.
  /// </summary>
  public void LoadRectFrame_ForLandscapeOrientation() 	
 {
 	    switch(mFrameRect.Length)
        {
        case 1:
        	mFrameRect[0]=new Rect(0f,0f,Screen.width,Screen.height);
        	break;
        case 2:
        	mFrameRect[0]=new Rect(0f,0f,Screen.width/2,Screen.height); 		   
        	mFrameRect[1]=new Rect(Screen.width/2,0f,Screen.width/2,Screen.height);
        	break;
        
        case 3:
        	mFrameRect[0]=new Rect(0f,0f,Screen.width/2,Screen.height); 		   
        	mFrameRect[1]=new Rect(Screen.width/2,0f,Screen.width/2,Screen.height/2);
        	mFrameRect[2]=new Rect(Screen.width/2,Screen.height/2,Screen.width/2,Screen.height/2);  		 
        	break; 	
        case 4:
        	mFrameRect[0]=new Rect(0f,0f,Screen.width/2,Screen.height/2);         	
        	mFrameRect[1]=new Rect(0f,Screen.height/2,Screen.width/2,Screen.height/2);    		    		
        	mFrameRect[2]=new Rect(Screen.width/2,0f,Screen.width/2,Screen.height/2);
        	mFrameRect[3]=new Rect(Screen.width/2,Screen.height/2,Screen.width/2,Screen.height/2);  		 
        	break;	
        	
        }
 }
 
  void ClosePramotion(int id)
 {
    mIsEscapeButtonClicked=true;
    StartCoroutine("CloseApp",2.0f);
 }
 
 /// <summary>
 /// Input stops once closing starts, so the quit delay cannot be restarted or interrupted by
 /// further taps.
 /// </summary>
 void Update()
 {
 	
 	try
 	{
 	if(!mIsEscapeButtonClicked)
		{
			mClosePramotion.HandleInput();
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				mIsEscapeButtonClicked=true;
				StartCoroutine("CloseApp",1.0f);
			}
			
			HandleInput();
		}
	}
	catch
	{
		
	}
 }
 
 /// <summary>
 /// y is flipped to GUI coordinates. A released touch opens the URL at the index of each frame
 /// containing it, except when it is over the close button.
 /// </summary>
 private void HandleInput()
 {
 	if(Input.touchCount>0)
   {
   Touch touch=Input.GetTouch(0);
   	
   	Vector2 touchPos=Vector2.zero;
   	touchPos.x=touch.position.x;
   	touchPos.y=Screen.height-touch.position.y;
   	
   	switch(touch.phase)
   	{
   		case TouchPhase.Began:
   		break;
   		
   		case TouchPhase.Ended:
   		if(_mOffline)
   		{
   			if(_Rectbg.Contains(touchPos))
			{
			   if(!mClosePramotion.RectButton.Contains(touchPos))
				{
				Application.OpenURL("http://www.mirotro.com/links/goto_story_app.aspx?platform=android");
				}
			}
		}
		else
		{
    for(int i=0;i< mFrameRect.Length;i++)
    {
    	if(mFrameRect[i].Contains(touchPos))
        {
        
        	if(!mClosePramotion.RectButton.Contains(touchPos))
			{
			Application.OpenURL(Load_Exit_AdTexture.mClickURL[i]);
			}
        }
    }
		}
		break;
   	}
   
   }
   
 }
  /// <summary>
  /// Once closing has started, only the centred closing image is drawn until Application.Quit runs.
  /// </summary>
  void OnGUI()
 {
 	
 	try
 	{
  if(!mIsEscapeButtonClicked)
   {
     GUI.DrawTexture(_Rectbg,Load_Exit_AdTexture.mExitAdTexture);
     mClosePramotion.OnGui();
   }
   else
   {
     GUI.DrawTexture(mCloseRect,mCloseTexture);
   }
   }
   catch
   {
   	    
   }
 }
 
 /// <summary>
 /// Started by name so it can take a delay argument: 2 seconds from the button, 1 from Escape.
 /// </summary>
 IEnumerator CloseApp(float delay)
 {
   yield return new WaitForSeconds(delay);
   Application.Quit();
   StopCoroutine("CloseApp");
 }
 
  /// <summary>
  /// Plain proportional scaling against an 800x480 reference; for example, 200 at width 1600
  /// becomes 400.
  /// </summary>
  private float ScaleX(float x)
        {
            return x * Screen.width / 800f;
        }
        private float ScaleY(float y)
        {
            return y * Screen.height / 480f;
        }
  
}
