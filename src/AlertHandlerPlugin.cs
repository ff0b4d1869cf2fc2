using UnityEngine;
using System.Collections;
public class AlertHandlerPlugin : MonoBehaviour {

	public static AndroidJavaClass jc = null;
	string mClickUrl;  
	public delegate void DialogOpenedDelegate(bool aStatus); //multicast delegate event
	public static event DialogOpenedDelegate _mRateUsDialogEvent; //generate event
	public static AlertHandlerPlugin mSingltonInstance;
	static AndroidJavaObject jo; 
	public static void SetDialogStatus(bool aStatus){
		// This static flag is shared by all instances and is read each frame by the menu's Update
		// and OnGUI.
		mIsAppShowingDialog = aStatus;
	}
    /// <summary>
    /// To check if App is showing any dialog
    /// </summary>
	public static bool IsAppShowingDialog(){
		return mIsAppShowingDialog;
	}
	static bool mIsAppShowingDialog;
    /// <summary>
    /// This function is Call from unity java file to generate event
    /// </summary>
	public void generateEvent( bool aStatus){
		// This throws if no handler is subscribed, because the event is invoked without a null
		// check.
		_mRateUsDialogEvent(aStatus);
	}
    /// <summary>
    /// Get Arraylist from java using proxy method ie. example 1
    /// </summary>
	public ArrayList GetArrayList1()
	{
		AndroidJavaObject util = new AndroidJavaObject("com.outsource.alerthandler.UtilityHandler");
		return util.Call<ArrayList>("GetArrayList");
	}
    /// <summary>
    /// Call to java test interface with a data callback
    /// </summary>
	public void showInterface()
	{
		AndroidJavaObject util = new AndroidJavaObject("com.outsource.alerthandler.UtilityHandler");
		util.CallStatic("testInterface", jo, new DateCallback()); 
	}
    /// <summary>
    /// Cal to java function to show java interface
    /// </summary>
	public void showInterface1()
	{
		AndroidJavaObject util = new AndroidJavaObject("com.outsource.alerthandler.UtilityHandler");
		util.Call("testInterface1", jo, new arraycallback1()); 
	}
	///<summary >
	///Function to to send crash log to developer in email by using Java interface
	///</summary>
	public void sendEmail()
	{
		AndroidJavaObject util = new AndroidJavaObject("com.outsource.alerthandler.UtilityHandler");
		util.CallStatic("sendEmail", jo);
	}
    /// <summary>
    /// Singleton For Accceing Java Function
    /// </summary>
	public static AlertHandlerPlugin GetInstance()
	{
		// The instance is made with new on a MonoBehaviour, so it is not attached to a GameObject.
		// The activity is captured once and reused by every later call through jo.
		if(mSingltonInstance == null)
		{
			mSingltonInstance = new AlertHandlerPlugin();
			jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); 
			jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject util = new AndroidJavaObject("com.outsource.alerthandler.UtilityHandler");
			util.CallStatic("SetInstance", jo);
		}
		return mSingltonInstance;
	}
    /// <summary>
    /// Get Arraylist From Java using Array
    /// </summary>
    /// <returns></returns>
	public ArrayList GetArray()
	{
		ArrayList datainArrayList = new ArrayList();
		
		AndroidJavaClass jclass = new AndroidJavaClass("com.outsource.alerthandler.UtilityHandler");
		
		AndroidJavaObject util = new AndroidJavaObject("com.outsource.alerthandler.UtilityHandler");
		
		AndroidJavaObject stringArray1 = util.Call<AndroidJavaObject>("GetData1");
		
		// A zero raw pointer means Java returned null; in that case an empty list is returned.
		if (stringArray1.GetRawObject().ToInt32() != 0)
		{
			string[] decodJavaStringArray = AndroidJNIHelper.ConvertFromJNIArray<string[]>(stringArray1.GetRawObject());


			foreach(string st  in decodJavaStringArray)
			{
				datainArrayList.Add(st);
			}
		}
		// This calls Dispose on stringArray1 after the null check, so a null Java result still
		// reaches it.
		stringArray1.Dispose();		
		jclass.Dispose();
		return datainArrayList;
	}
    /// <summary>
    /// Open Url passing from native code
    /// </summary>
	public void OpenUrl( string aUrl){
		// The token "mmitand" in the incoming text is turned back into "&" before the URL is used.
		aUrl = aUrl.Replace ("mmitand","&");
		// The URL is passed through a field because the runnable takes no arguments; each runnable
		// sets it on the UI thread just before it opens it.
		jo.Call("runOnUiThread", new AndroidJavaRunnable(() => { mClickUrl = aUrl; runOnUiThread (); }));
	}
	
	void runOnUiThread() { 
		AndroidJavaObject util = new AndroidJavaObject("com.outsource.alerthandler.UtilityHandler");
		util.Call("OpenUrl", jo, mClickUrl);
	}
    /// <summary>
    /// Show message coming from native code
    /// </summary>
	public void showMsg( string aMsg)
	{
		AndroidJavaObject util = new AndroidJavaObject("com.outsource.alerthandler.UtilityHandler");
		util.Call("ShowMsg", jo, aMsg);
	}
    /// <summary>
    /// Show message for specific time
    /// </summary>
	public void showMsg( string aMsg, int aTimeInSec)
	{
		AndroidJavaObject util = new AndroidJavaObject("com.outsource.alerthandler.UtilityHandler");
		util.Call("ShowMsg", jo, aMsg, aTimeInSec);
	}
    /// <summary>
    /// Show message in a loop on the native side
    /// </summary>
	public void showMsgInLoop( string aMsg)
	{
		AndroidJavaObject util = new AndroidJavaObject("com.outsource.alerthandler.UtilityHandler");
		util.Call("ShowMsgInLoop", jo, aMsg);
	}
    /// <summary>
    /// Check network is connected or not
    /// </summary>
	public bool IsConnected()
	{
		AndroidJavaObject util = new AndroidJavaObject("com.outsource.alerthandler.UtilityHandler");
		return util.Call<bool>("IsConnected", jo);
	}
    /// <summary>
    /// Scale texture with screen width
    /// </summary>
	public static float ScaleX( float x)
	{
		// Unlike MainMenu.ScaleX, this is a static helper, but it gives the same result: x *
		// Screen.width / 480. For example, 240 on a 720px screen gives 360.
		return Screen.width*((x*100) / 480)/100;
	}
    /// <summary>
    /// scale texture with screen height
    /// </summary>
	public static float ScaleY( float y)
	{
		// This gives y * Screen.height / 800.
		return Screen.height*((y*100) / 800)/100;
	}
    /// <summary>
    /// Get shuffled array from Java
    /// </summary>
	public ArrayList GetShuffledArray(int aTotalElements)
	{
		ArrayList datainArrayList = new ArrayList();
		
		AndroidJavaClass jclass = new AndroidJavaClass("com.outsource.alerthandler.UtilityHandler");
		
		AndroidJavaObject util = new AndroidJavaObject("com.outsource.alerthandler.UtilityHandler");
		
		AndroidJavaObject stringArray1 = util.Call<AndroidJavaObject>("GetshuffledArray", aTotalElements);
		
		if (stringArray1.GetRawObject().ToInt32() != 0)
		{
			string[] decodJavaStringArray = AndroidJNIHelper.ConvertFromJNIArray<string[]>(stringArray1.GetRawObject());
			
			foreach(string st  in decodJavaStringArray)
			{
				datainArrayList.Add(st);
			}
		}
		stringArray1.Dispose();		
		jclass.Dispose();
		return datainArrayList;
	}
	class DateCallback : AndroidJavaProxy
	{   //create inner proxy class
		/// <summary>
		/// The Java interface name must match the native side exactly; the proxy's method names
		/// must match its callbacks.
		/// </summary>
		public DateCallback() : base("com.outsource.alerthandler.IHttpTextReaderCallback"){}
		
		public void dataReceived(string aData){
			
		}
		public void failedToReceiveData(){
			
		}
	}
	class arraycallback : AndroidJavaProxy
	{
		/// <summary>
		/// "$" marks a nested Java type.
		/// </summary>
		public arraycallback() : base("com.outsource.alerthandler$callback"){  }
		
		public void result(string[] arg0){
			
		}
	}
	class arraycallback1 : AndroidJavaProxy
	{
		public arraycallback1() : base("com.outsource.alerthandler.callback3"){  }
		
		public void result(string str){
			
		}
		/// <summary>
		/// There are two overloads because the native side may pass either a string or an object.
		/// </summary>
		public void result(AndroidJavaObject str){
			
		}
	}
}
