/*
 * Runs a promotion screen that lists other apps the player has not installed, shows each one's
 * banner image and sends the player to its store page. Start asks the server for a '#'-separated
 * list filtered by country and app name. FatchPackageName passes the reply to SplitURL, which
 * keeps entries that are neither installed nor already credited, then starts the first image
 * download. Previous and Next move a wrap-around index, and DownloadStaticTexture keeps an image
 * only if it still matches the latest request. The static list outlives the scene, so
 * CheckUnlockStatus can later credit installs through PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;
   
public class ELNONOR_PromotionHandler : MonoBehaviour
{
	public static bool 			   isUnLockModuleActive 						= false;
	private const  string   	   BASE_URL_TO_GET_PACKAGES                     = "http://www.promo.example/app_content_v2/promotion/promotion.php";
	private const  string   	   BASE_URL_TO_GET_IMAGE                        = "http://www.promo.example/app_content_v2/promotion/";
	private const  string   	   BASE_URL_INSTALLATION_CONFIRMATION           = "http://www.promo.example/app_content_v2/promotion/installed_confirmation.php";
	private const  int      	   MAX_POINTS                                   = 10;
	private const  int      	   PER_INSTALL_POINT                            = 5;
	
	/// <summary>
	/// Static so the filtered list survives scene loads and can be read by CheckUnlockStatus after
	/// the player comes back from the store. Each entry is either a bare package id or
	/// 'package_storeUrl'.
	/// </summary>
	private static List<string>    mPackageList 							    = new List<string>();
	private Texture2D              PackageTexture;
	private  string[]              mClickPackage;
    
	private GuiButton              mInstallButton;
	private GuiButton              mInstalledButton2;
	private GuiButton              mNextButton;
	private GuiButton              mPreviousButton;
	private Texture      	  	   mTextureLabel;
	
    private Texture2D         _TextureBlackBg;
	
	private string check = null;
	public static string HitTest = null;
	private int    mURL_Length   = 1;
	/// <summary>
	/// Index of the entry currently shown; Next and Previous keep it within mPackageList by
	/// wrapping.
	/// </summary>
	private int    mTextureId;
	public static string control="0000";
	private int    count = 0;
	private string CountryCode = "in";
	private string GetNetworkType = null;
	private string AppName        = "Air Traffic Rsuh 2";
	public static string mFilterPackage = null;
	private string test;
	/// <summary>
	/// Address of the most recently requested banner; DownloadStaticTexture compares each reply
	/// against it so replies that arrive after the player has moved on are dropped.
	/// </summary>
	private string URL;
	
	/// <summary>
	/// PlayerPrefs key holding credited packages as '#'-joined text with a leading '#', for example
	/// '#com.a#com.b'. Splitting it yields an empty first item, which never matches a package.
	/// </summary>
	private const string PACKAGE_SAVED_INFO = "installed_packages";
	private string[]   mTempPackage        = new string[1];
	
	public static string FILE_ACTIVE_PREFEB = "activeprefb"; 
	
	void Start() 
	{  
		
		// The network country ISO code from the telephony service is sent as the countryCode query
		// value.
		AndroidJavaObject localtelephonyManager = ElnonorUtilityAndroid.GetUnityActivity().Call<AndroidJavaObject>("getSystemService", "phone");
		CountryCode = localtelephonyManager.Call<string>("getNetworkCountryIso");
		
		mTextureLabel     = Resources.Load("UcloackModule/lable" ) as Texture2D;
		
		mInstallButton = new GuiButton("UcloackModule/new-buttons/install","UcloackModule/new-buttons/installp", 164.2f, 734, 1);
		mInstallButton.ButtonPressedEvent += Install_Button_Event;
		
		mPreviousButton = new GuiButton("UcloackModule/new-buttons/previous","UcloackModule/new-buttons/previousp", 13.0f, 734, 2);
		mPreviousButton.ButtonPressedEvent += Previous_Button_Event;
		
		mNextButton = new GuiButton("UcloackModule/new-buttons/next","UcloackModule/new-buttons/nextp",315.5f,734, 3);
		mNextButton.ButtonPressedEvent += Next_Button_Event;
		
		mInstalledButton2 		= new GuiButton("UcloackModule/buttons",13, 734, 1);
		mInstalledButton2.ButtonPressedEvent += Install_Button_Event;
		
		_TextureBlackBg = new Texture2D(1, 1);
		_TextureBlackBg.SetPixel(1, 1, Color.black);
		_TextureBlackBg.Apply();
	    AppName = ElnonorUtilityAndroid.GetGameName();
		// Spaces become underscores so the label fits in the query string, e.g. 'My Game' is sent
		// as appName=My_Game.
		AppName = AppName.Replace(" ","_");
		
		try
		{
			string url = BASE_URL_TO_GET_PACKAGES + "?countryCode=" + CountryCode + "&platform=android&unity=1&appName=" + AppName + "&v=2";
            Debug.Log(url);
			WWW www    = new WWW(url);
			// The request runs in a coroutine; nothing is shown until SplitURL fills the list and
			// the first banner arrives.
			StartCoroutine(FatchPackageName(www));
		}
		catch(Exception e)
		{
		}
	}
	
	private static bool IsPromotionUsed()
	{
		// Returns false only when the stored count equals MAX_POINTS (10); any other value,
		// including the default 0, counts as used.
		int status = PlayerPrefs.GetInt("IsPackageInstalled", 0);
		if(status == MAX_POINTS)
	    {
	        return false;
		}
		return true;
	}
	
	private void Install_Button_Event(int aId)
	{
		// Guards against a press before the server reply arrives or after every entry was filtered
		// out.
		if(mPackageList.Count == 0)
		{
			return;
		}
		// For 'package_storeUrl' entries the second part is opened only if IsStoreUrl accepts it;
		// a bare package id becomes a Play Store details link instead. In both cases the scene
		// then returns to GameOption.
		if(mPackageList[mTextureId].Contains("_"))
		{
			string[] m_return = mPackageList[mTextureId].Split(new string[] { "_" }, StringSplitOptions.RemoveEmptyEntries);
			String storeUrl = m_return[1].Trim();
			if(IsStoreUrl(storeUrl))
			{
            	UnityEngine.Application.OpenURL(storeUrl);
			}
			}
		else{
			UnityEngine.Application.OpenURL("https://play.google.com/store/apps/details?id=" + mPackageList[mTextureId]);
        }
		Application.LoadLevel("GameOption");
	}
	
	private static bool IsStoreUrl(string aUrl)
	{
		Uri uri;
		if(!Uri.TryCreate(aUrl, UriKind.Absolute, out uri))
		{
			return false;
		}
		// Only absolute http, https or market URIs pass; relative or unparsable text returns
		// false.
		return uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps || uri.Scheme == "market";
	}
	
	private void Previous_Button_Event(int aId)
	{
		// Clearing the texture and raising the loading flag hides the old banner until Update sees
		// the new one arrive.
		PackageTexture = null;
		Loading._isProgressRuning = true;
		mTextureId--;
		// Wraps from the first entry to the last: with three entries, index 0 becomes 2.
		if(mTextureId < 0)
		{
			mTextureId = (mPackageList.Count - 1);
		}
		try
		{
			// The image is named after the package part only, so an entry 'com.a_storeUrl' loads
			// BASE_URL_TO_GET_IMAGE plus 'com.a.jpg'.
			if(mPackageList[mTextureId].Contains("_"))
			{
				string[] m_return = mPackageList[mTextureId].Split(new string[] { "_" }, StringSplitOptions.RemoveEmptyEntries);
				String package = m_return[0].Trim();
				string Address = BASE_URL_TO_GET_IMAGE + package + ".jpg";
				URL = Address;
				WWW www = new WWW(Address);
			    StartCoroutine(DownloadStaticTexture(www));
				}
			else{
			string Address = BASE_URL_TO_GET_IMAGE + mPackageList[mTextureId] + ".jpg";
            URL = Address;
			WWW www = new WWW(Address);
			StartCoroutine(DownloadStaticTexture(www));
			}
		}
		catch(Exception e)
		{
		}
	}
	
	private void Next_Button_Event(int aId)
	{
		PackageTexture = null;
		Loading._isProgressRuning = true;
		mTextureId++;   
		// Wraps past the last entry back to the first: with three entries, index 2 becomes 0.
		if(mTextureId > (mPackageList.Count - 1))
		{
			mTextureId = 0;
		}
		try
		{
			if(mPackageList[mTextureId].Contains("_"))
			{
				string[] m_return = mPackageList[mTextureId].Split(new string[] { "_" }, StringSplitOptions.RemoveEmptyEntries);
				String package = m_return[0].Trim();
				string Address = BASE_URL_TO_GET_IMAGE + package + ".jpg";
				URL = Address;
				WWW www = new WWW(Address);
			    StartCoroutine(DownloadStaticTexture(www));
				}
			else{
			string Address = BASE_URL_TO_GET_IMAGE + mPackageList[mTextureId] + ".jpg";
            URL = Address;
			WWW www = new WWW(Address);
			StartCoroutine(DownloadStaticTexture(www));
			}
		}
		catch(Exception e)
		{
		}
	}
	
	private IEnumerator FatchPackageName(WWW www)
	{  	
		// Waits for the request to finish. On error only a log line is written, and the list stays
		// empty.
		yield return www;
		try
		{
			if (www.error == null)
			{
				String result = www.text;
				test = www.text;
				Debug.Log("WWW Ok!: " + www.text);
				SplitURL(result);
			}
			else 
			{
				Debug.Log("WWW Error: hello " + www.error);               
			}  
		}catch
		{
			
		}

	}
	
	private void SplitURL(string result)
	{
		try
		{	
		// Empty pieces are removed, so a trailing or doubled '#' in the reply adds no entries.
		string[] m_return = result.Split(new string[] { "#" }, StringSplitOptions.RemoveEmptyEntries);
		mURL_Length      = m_return.Length;
		mTempPackage     = new string[mURL_Length];	
		for(int i = 0;i < mTempPackage.Length;i++)
		{
			mTempPackage[i] = m_return[i].Trim();
		}
		
		mPackageList.Clear();
		for (int i = 0; i < mTempPackage.Length; i++) 
		{
			// The package part is the text before the first '_'. The entry is skipped if that
			// package is already installed on the device or already credited in
			// PACKAGE_SAVED_INFO.
			string package = mTempPackage[i].Split('_')[0].Trim();
			if (!ElnonorUtilityAndroid.IsPackageInstalled(package) 
					&& !PlayerPrefs.GetString(PACKAGE_SAVED_INFO, string.Empty).Split('#').Contains(package))
			{
				mPackageList.Add(mTempPackage[i]);
			    count++;
			}
		}
		// With nothing left to promote, the screen leaves at once for GameOption.
		if(mPackageList.Count == 0)
		{
			Application.LoadLevel("GameOption");
		}
		else
		{
			if(mPackageList[0].Contains("_"))
			{
				string[] m_parts = mPackageList[0].Split(new string[] { "_" }, StringSplitOptions.RemoveEmptyEntries);
				String package = m_parts[0].Trim();
				string Address = BASE_URL_TO_GET_IMAGE + package + ".jpg";
				URL = Address;
				WWW www = new WWW(Address);
			    StartCoroutine(DownloadStaticTexture(www));
				}
			else{
			string Address = BASE_URL_TO_GET_IMAGE + mPackageList[0] + ".jpg";
            URL = Address;
			WWW www = new WWW(Address);
			StartCoroutine(DownloadStaticTexture(www));
			}
		}
		}catch(Exception e)
		{
			
		}
	}
	
	private IEnumerator DownloadStaticTexture(WWW www)
	{
		yield return www;
		try
		{
			// A reply whose url differs from the latest request is dropped, so a slow image cannot
			// overwrite a banner chosen later.
			if (www.error == null && www.url == URL)
			{         
					Texture2D ServerTexture = new Texture2D(1, 1);
					www.LoadImageIntoTexture(ServerTexture);
					PackageTexture = ServerTexture;
					Debug.Log("WWW Ok!: " + www.text);         
		      }
		     else 
		     {
		      	Debug.Log("WWW Error: hello " + www.error);            
		     }    
		}catch
		{
			
		}
		StopCoroutine("DownloadStaticTexture");
		
	}
	
	void Update ()
	{
		// The back key shows the top banner ad and leaves for GameOption.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
						InitializeAddHandler._GoogleBannerTopAd.ShowGoogleBannerAdd();
			 
			 	Application.LoadLevel("GameOption");
			
		}
		// With one entry or none, only the single install button takes input; Previous and Next
		// respond only when there is more than one entry to page through.
		if(mPackageList.Count > 1)
		{
			mInstallButton.HandleInput();
	 	    mPreviousButton.HandleInput();
		    mNextButton.HandleInput();
		}
		else
		{
			mInstalledButton2.HandleInput();	
		}
		// Loading ends once DownloadStaticTexture has set a banner texture.
		if(PackageTexture != null)
		{
			Loading._isProgressRuning = false;
		}
	}
	
	/// <summary>
	/// Remembers aLevelStatus as the PlayerPrefs key that CheckUnlockStatus will set, resets that
	/// key to 0 and opens the promotion scene.
	/// </summary>
	public static void LoadPromoScene(string aLevelStatus)
	{
		FILE_ACTIVE_PREFEB = aLevelStatus;
		
		PlayerPrefs.SetInt(FILE_ACTIVE_PREFEB,0);
		Application.LoadLevel("ELNONOR_Promotion_Handler");  
	}
	
	/// <summary>
	/// Reuses the static list from the last visit to the promotion scene and does nothing if that
	/// list is empty.
	/// </summary>
	public static void CheckUnlockStatus()
	{
		for(int i = 0;i < mPackageList.Count;i++)
		{
			if(mPackageList[i].Contains("_"))
			{
				string[] m_return = mPackageList[i].Split(new string[] { "_" }, StringSplitOptions.RemoveEmptyEntries);
                int haha = m_return.Length;
				mFilterPackage = m_return[0].Trim();
				}
			else{
				mFilterPackage = mPackageList[i];
				}
			
			if(ElnonorUtilityAndroid.IsPackageInstalled(mFilterPackage) 
				&& !PlayerPrefs.GetString(PACKAGE_SAVED_INFO, string.Empty).Split('#').Contains(mFilterPackage))
			{
				String tempPackage = mFilterPackage;
				// The running app is never credited for itself.
				if(tempPackage != ElnonorUtilityAndroid.GetPackageName())
				{
					// Sets the key chosen in LoadPromoScene to 1 and marks an install. It then
					// records the package so SplitURL and later calls skip it, and sends the
					// confirmation request without waiting for a reply.
					PlayerPrefs.SetInt(FILE_ACTIVE_PREFEB,1);
					PlayerPrefs.SetInt("IsPackageInstalled", 1);					
					try 
					{
						
						string urlTohit = BASE_URL_INSTALLATION_CONFIRMATION + "?papp=" + ElnonorUtilityAndroid.GetPackageName() + "&capp="
                                 + tempPackage + "&platform=android";
						
						string savedData = PlayerPrefs.GetString(PACKAGE_SAVED_INFO, string.Empty);
	               		savedData += "#" + tempPackage;
                		PlayerPrefs.SetString(PACKAGE_SAVED_INFO, savedData);
						
						WWW www    = new WWW(urlTohit);
						HitTest = urlTohit;
							
					} catch {			
			
					}
				}
			}
		}
	}
	
	private IEnumerator checkHitUrl(WWW www)
	{
		yield return www;
		try
		{
			if (www.error == null)
			{
				
					Debug.Log("Url Hit" );
		      }
		     else 
		     {
		      	Debug.Log("Error " +www.error);            
		     }    
		}catch
		{
			
		}
	}
	
	
	void OnGUI()
	{
		try
		{ 
		
		// The black backing is drawn only while no download is in progress; the banner is drawn
		// over the same rectangle.
		if(!Loading._isProgressRuning)
		{
    		GUI.DrawTexture( new Rect( ScaleX(13), ScaleY(74),
                               ScaleX(454), Screen.height - ScaleY(135)  ), _TextureBlackBg);
		}
		    GUI.DrawTexture( new Rect( ScaleX(13), ScaleY(74),
                                ScaleX(454), Screen.height - ScaleY(135)  ), PackageTexture);
			
		    GUI.DrawTexture(new Rect( ScaleX(13), ScaleY(20),ScaleX(mTextureLabel.width), ScaleY(mTextureLabel.height)), mTextureLabel);	
		 
		// The drawn buttons match the set that Update chose for input, so what is shown is what
		// responds.
		if(mPackageList.Count > 1)
		{
		    mInstallButton.OnGui();
		    mPreviousButton.OnGui();
		    mNextButton.OnGui();
		}
		else
		{
			mInstalledButton2.OnGui();
		}
			int status = PlayerPrefs.GetInt("IsPackageInstalled", 0);
	    }
		catch(Exception e)
		{
			
		}
	}
	
	/// <summary>
	/// Scales from a 480-wide layout, so the result equals x * Screen.width / 480. On a
	/// 960-pixel-wide screen, 13 becomes 26.
	/// </summary>
	private float ScaleX(float x)
	{
		float ScreenWidth  = Screen.width  - 480;
		float Percentage   = ((ScreenWidth / 480) * 100);
		float ActualWidth  = (x * Percentage / 100);
		return x + ActualWidth;
	}
	
	/// <summary>
	/// Scales height the same way against an 800-high layout: on a 1600-pixel-high screen, 74
	/// becomes 148.
	/// </summary>
	private float ScaleY(float y)
	{
		float ScreenHeight = Screen.height - 800;
		float Percentage   = ((ScreenHeight / 800) * 100);
		float ActualHeight = (y * Percentage / 100);
		return y + ActualHeight;
	}
}
