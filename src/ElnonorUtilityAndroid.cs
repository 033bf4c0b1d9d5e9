/*
 * Bridges to the Android Java runtime through AndroidJavaClass and AndroidJavaObject to read the
 * app's package name and display label and to open the system share sheet with a plain-text
 * message. The current activity is fetched once and cached in a static field for GetPackageName,
 * while GetGameName and the share coroutine look it up again. ShareApUrl starts ShareAppUrlHandler
 * on a MonoBehaviour the caller supplies, and mIsProcessing keeps a second request from starting
 * while one is still running.
 */
using System.Collections;
using UnityEngine;

public class ElnonorUtilityAndroid {
	/// <summary>
	/// Set inside ShareAppUrlHandler before its first yield. That part runs synchronously inside
	/// StartCoroutine, so the flag is already true when ShareApUrl returns.
	/// </summary>
	private static bool mIsProcessing = false;
	private static AndroidJavaObject m_unityActivity = null;
	private static AndroidJavaObject GetUnityActivity()
	{
		if(m_unityActivity == null)
		{
			try 
			{
				AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				m_unityActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
				
			}
			catch (AndroidJavaException e)
			{
				Debug.Log("AndroidJavaException : " + e.Message);
				// Leaving the cache null means the next call tries the lookup again.
				m_unityActivity = null;
			}
		}	
		return m_unityActivity;
	}
	public static string GetPackageName()
	{
		// Returned unchanged when no activity is available or the Java call throws.
		string packageName = "Not Set";
		AndroidJavaObject activity = GetUnityActivity();		
		if (activity != null) {
			try
			{
				packageName = activity.Call<string> (
					"getPackageName");	
			}
			catch (AndroidJavaException e)
			{
				Debug.Log("AndroidJavaException : " + e.Message);
			}
		}
		return packageName;
	}
	
	public static string GetGameName()
	{
		// Stays at this value when the activity is null; a Java exception turns it into an empty
		// string instead.
		string gameName = "Not found";
		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = unity.GetStatic<AndroidJavaObject>("currentActivity");
		if (activity != null) {
			try
			{
				string packageName = GetPackageName();
				
				AndroidJavaObject packageManger = activity.Call<AndroidJavaObject> (
					"getPackageManager");
				
				// The label is reached in four steps: package name, then PackageInfo, then its
				// applicationInfo field, then getApplicationLabel. That last call's CharSequence
				// is turned into a string with toString.
				AndroidJavaObject packageInfo = packageManger.Call<AndroidJavaObject> (
					"getPackageInfo", packageName, 0);
				AndroidJavaObject applicationInfo = packageInfo.Get<AndroidJavaObject> (
					"applicationInfo");
				AndroidJavaObject appName = packageManger.Call<AndroidJavaObject> (
					"getApplicationLabel", applicationInfo);
				
				gameName = appName.Call<string> ("toString");			
			}
			catch (AndroidJavaException e)
			{
				Debug.Log("AndroidJavaException : " + e.Message);
				gameName = string.Empty;
			}
		}
		return gameName;
	}
	
	
	public static void ShareApUrl(MonoBehaviour aMonoBehavior)
	{
		if(!mIsProcessing)
		{
			aMonoBehavior.StartCoroutine (ShareAppUrlHandler());	
		}
	}
	
	#region IENUM
	public static IEnumerator ShareAppUrlHandler()
	{
		string subject = "Game for You";
		string body = "Hi! sharing you awesome game " + GetGameName() + ". market://details?id=" + GetPackageName();
		mIsProcessing = true;
		yield return new WaitForEndOfFrame();
		// In the editor no intent is sent, but the flag is still cleared below.
		if(!Application.isEditor)
		{   
			AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
			AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
			intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
			intentObject.Call<AndroidJavaObject>("setType", "text/plain");
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TITLE"), "Share Via");
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), body);
			// Start Activity
			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			currentActivity.Call("startActivity", intentObject);
		
		}
		mIsProcessing = false;
	}
	#endregion
}
