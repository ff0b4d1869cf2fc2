/*
 * Wraps Android calls made through Unity's Java bridge: finding the current activity, checking
 * whether a package is installed, reading this app's package id and label, and sending a share
 * intent. GetUnityActivity caches the activity in a static field that the other helpers reuse.
 */
using System.Collections;
using UnityEngine;

public class ElnonorUtilityAndroid
{
	private static AndroidJavaObject m_unityActivity = null;
	private static bool    			 mIsProcessing   = false;
			
	public static AndroidJavaObject GetUnityActivity()
	{
		// The lookup is tried again on every call while the cached value is null, for example
		// after an earlier exception.
		if (m_unityActivity == null)
		{
			try
			{
				AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				m_unityActivity = ajc.GetStatic<AndroidJavaObject>("currentActivity");
			}
			catch (AndroidJavaException aJavaEx)
			{
				Debug.Log("AndroidJavaException : " + aJavaEx.Message);
				m_unityActivity = null;
			}
		}
		return m_unityActivity;
	}
	
	public static bool IsPackageInstalled(string aPackageName)
	{
		AndroidJavaObject activity = GetUnityActivity();
		if (null != activity)
		{
			int flagsMetaData = new AndroidJavaClass(
					"android.content.pm.PackageManager")
					.GetStatic<int>("GET_META_DATA");

			AndroidJavaObject pm = activity.Call<AndroidJavaObject>(
					"getPackageManager");
			int flagsActivities = new AndroidJavaClass(
					"android.content.pm.PackageManager")
					.GetStatic<int>("GET_ACTIVITIES");
		
			// getPackageInfo throws when the package is not present, so reaching the return means
			// it is installed. With no activity the answer is false.
			try{
		        AndroidJavaObject actPkgAppInfo = pm.Call<AndroidJavaObject>(
                                     "getPackageInfo", aPackageName, flagsActivities);
			  return true;
			}catch{
			  return false;	
			}
	   }
		return false;
	}
	
	
	public static string GetPackageName()
	{

		// Returned unchanged when there is no activity or the Java call fails.
		var packageName = "Not Set";
		var activity = GetUnityActivity();
		if (null != activity)
		{
			try 
			{
				packageName = activity.Call<string>("getPackageName");
			} 
			catch (AndroidJavaException aJavaEx)
			{
			  Debug.Log("AndroidJavaException : " + aJavaEx.Message);
			}
		}
		return packageName;
	}
	
	public static string GetGameName() 
	{ 
		// Gives 'Not found' when there is no activity and an empty string if the Java calls fail;
		// otherwise it gives the app's label from the package manager.
		string gameBundle = "Not found"; 
		AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = ajc.GetStatic<AndroidJavaObject>("currentActivity");
		if (null != jo)
		{
			try 
			{
				string appPackageName = GetPackageName(); 		
				AndroidJavaObject pm = jo.Call<AndroidJavaObject>("getPackageManager"); 
				AndroidJavaObject appInfo = pm.Call<AndroidJavaObject>("getPackageInfo", appPackageName, 0); 
	     		AndroidJavaObject appInfoName = appInfo.Get<AndroidJavaObject>("applicationInfo"); 
				AndroidJavaObject sCharSequence = pm.Call<AndroidJavaObject>("getApplicationLabel", appInfoName); 
				gameBundle = sCharSequence.Call<string>("toString"); 
			 }
			 catch (AndroidJavaException aJavaEx) 
			 {
				Debug.Log("AndroidJavaException : " + aJavaEx.Message);
				gameBundle = string.Empty;
			 }
		}
			return gameBundle; 
	}
	  
	public static void ShareApUrl(MonoBehaviour aMonoBehavior) 
	{ 		
		// Skips the request while a share is already in progress.
		if (!mIsProcessing)
		{
			aMonoBehavior.StartCoroutine(ShareAppUrlHandler()); 
		}
	}
	
	public static IEnumerator ShareAppUrlHandler() 
	{
		var subject = "Game for You"; 
		var body = "Hi! sharing you awesome game " + 
					GetGameName() + ". https://play.google.com/store/apps/details?id=" + 
					GetPackageName(); 	
		
		// The flag is raised before waiting for the end of the frame and cleared after the intent
		// is sent, so a second ShareApUrl call in between is ignored. In the editor no intent is
		// sent.
		mIsProcessing = true;
		yield return new WaitForEndOfFrame();
		
		if (!Application.isEditor) 
		{ 
			AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent"); 
			AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent"); 
			intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND")); 
			intentObject.Call<AndroidJavaObject>("setType", "text/plain"); 
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TITLE"), "Share Via"); 
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject); 
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"),body); 
			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); 
			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity"); 
			currentActivity.Call("startActivity", intentObject); 
		} 
		mIsProcessing = false;
	}
}
