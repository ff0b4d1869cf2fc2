/*
 * Fetches a country-specific promo list and keeps entries whose click package isn't installed. It
 * downloads the chosen entry's image and splits it into two halves that alternate as a two-frame
 * animation. Start launches a server status check and the frame timer as coroutines, then starts
 * the XML fetch whose completion fills mAdsDetailsArray and loads the first image. The selected
 * index is kept in a static field and in the "lastScene" preference. SoundPopup drives the loader
 * through drawGif, the arrow methods, HandleAdsClick and StopElnonorGifLoader.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class ZneGifLoader : MonoBehaviour
{

	
		private const string ADS_IMAGE_BASE_URL = "http://promo.example/promotion/images/";
		private const string ADS_XML_REQUEST_URL = "http://promo.example/promotion/promotion.php";

		
		static zneGifAnimation _gifAnimation;

		static bool mIsGneGifLoaded = false;

		private static bool mIsOnLaunch = true;
		private static Texture2D _mTextureBanner;

		private static Texture2D _mLoadedTexture1;
		private static Texture2D _mLoadedTexture2;

		/// <summary>
		/// Seconds each half stays on screen; replaced by the selected entry's FrameTime values
		/// after each download.
		/// </summary>
		private float mFirstFrameDuration = 0.5f;
		private float mSecondFrameDuration = 3;

        private float mActiveFrameChangeDuration = 0.1f;

		private static int mCounter = 0;
		private System.Collections.IEnumerator mTimerEnumerator;

		private System.Collections.IEnumerator mAdsStatusEnumerator;
	
		private ArrayList mTagArray = new ArrayList ();
		private ArrayList mValueArray = new ArrayList ();

        private ArrayList mTimeFrame1 = new ArrayList();
        private ArrayList mTimeFrame2 = new ArrayList();

		
		private bool _switchImage = false;
		private Rect _mRectDefault;


		private static int mSelectedIndex;
              
		/// <summary>
		/// Download state read by drawGif: 2 until the first successful download, 0 after a
		/// success, 1 while a later download runs.
		/// </summary>
		private int mIsTexuterLoaded = 2;

		private Texture2D[] mProgressBar = new Texture2D[2];
		private float mTimerForProgressBar = 0.3f;
		
		private Texture2D mProcessingTexure;
		/// <summary>
		/// True from an arrow press until that download ends. While true it blocks further arrow
		/// presses, makes drawGif show the spinner and sets the timer to the 0.3 s progress tick.
		/// </summary>
		private bool _mIsTextureLoaded = false;

		private bool mProgressFlip = false;
		private bool mIsRectLoaded = false;

		private Rect mProgressBarRect;

		private int mProgressBarIndex = 0;

		private class ContentObj {
				public string mImageUrl;
				public string mClickUrl;
				public float mFrame1Duration;
				public float mFrame2Duration;
		}

		private List<ContentObj> mAdsDetailsArray = new List<ContentObj>();

		
		void Start ()
		{

            
				// Kept across scene loads, so the parsed list and timer carry into later scenes.
				UnityEngine.Object.DontDestroyOnLoad (gameObject);
                mActiveFrameChangeDuration = mFirstFrameDuration;
				mTimerEnumerator = StartTimer ();

				mAdsStatusEnumerator = ReadSeverAdsId ();

				if (!AlertHandlerPlugin.GetInstance ().IsConnected ()) {
						InitializeAddHandler.mBeginingTiming = 1;		
				}


				//Start ADs ID Reader
				StartCoroutine (mAdsStatusEnumerator);
		
				StartCoroutine (mTimerEnumerator);
		
				// Handlers are attached before startParsing because XmlParser raises its events
				// directly.
				XmlParser.GetInstance ().mParsingEvent += (XmlParsingComplete);
				XmlParser.GetInstance ().mParsingFailed += (XmlParsingFailed);
		
				string _CountryCode = string.Empty;
				// If the lookup throws, the request goes out with an empty ccode value.
				try {
						AndroidJavaObject android = ElnonorUtilityAndroid.GetUnityActivity ().Call<AndroidJavaObject> ("getSystemService", "phone");
						_CountryCode = android.Call<string> ("getNetworkCountryIso");		
				} catch (Exception e) {
				}
				XmlParser.GetInstance ().startParsing (ADS_XML_REQUEST_URL + "?ccode=" + _CountryCode);
				
				
				mProgressBar [0] = Resources.Load ("AdsPopupModule/progress1") as Texture2D;	
				mProgressBar [1] = Resources.Load ("AdsPopupModule/progress2") as Texture2D;	
		
		
				// 10×10 black fill drawn behind the spinner during a download.
				mProcessingTexure = new Texture2D (10, 10);
				for (int i = 0; i < 10; i++) {	
						for (int j = 0; j < 10; j++) {
								mProcessingTexure.SetPixel (i, j, Color.black);
						}		
				}
				mProcessingTexure.Apply ();
		
		}

		void Update() {

		}
	
		void XmlParsingFailed ()
		{
		

		}
	
		void XmlParsingComplete (ArrayList aTagArray, ArrayList aValueArray)
		{

				try {
				
						ContentObj _Content = new ContentObj ();
						List<ContentObj> _ContentList = new List<ContentObj> ();
					
						// Tags and values run in parallel. Fields build up in one ContentObj and a
						// FrameTime2 tag closes it, so ImgUrl, ClickUrl, FrameTime1, FrameTime2
						// yields one entry. Fields after the last FrameTime2 are dropped, and an
						// unparsable time becomes 0.5.
						for (int i = 0; i < aTagArray.Count; i++) {
								string _TagName = (string)aTagArray [i];
								switch (_TagName) {
										case "ImgUrl":
												_Content.mImageUrl = (string)aValueArray [i];		
												break;
										case "ClickUrl":
												_Content.mClickUrl = (string)aValueArray [i];		
												break;
										case "FrameTime1":
												_Content.mFrame1Duration = GetFloat ((string)aValueArray [i],0.5f);		
												break;
										case "FrameTime2":
												// ClickUrl is checked as a package name, and entries
												// whose app is already installed are left out.
												_Content.mFrame2Duration = GetFloat ((string)aValueArray [i],0.5f);
																										
												//Check if the App is installed or not	
												if (!ElnonorUtilityAndroid.IsPackageInstalled (_Content.mClickUrl)) {
														_ContentList.Add (_Content);
												}				
												//Create New Content Obj
												_Content = new ContentObj ();						
												break;
								}
						}										
						if (_ContentList.Count > 0) {

								// With no "lastScene" key the index is -1 and 0 is stored.
								// Otherwise the stored index advances and wraps: stored 2 with
								// three ads gives 3, which wraps to 0 and is saved.
								if (PlayerPrefs.GetInt ("lastScene", -1) == -1) {
										mSelectedIndex = -1;
										PlayerPrefs.SetInt ("lastScene", 0);
								} else {
										mSelectedIndex = PlayerPrefs.GetInt ("lastScene", 0);
										mSelectedIndex++;
										if (mSelectedIndex >= _ContentList.Count) {
												mSelectedIndex = 0;
										}
										PlayerPrefs.SetInt ("lastScene", mSelectedIndex);
								}
				
								for (int i = 0; i < _ContentList.Count; i++) {
										mAdsDetailsArray.Add (_ContentList [i]);
								}
						
								loadTexture ();
				
						}				
				} catch (Exception e) {}	
		}
	
		private IEnumerator ReadSeverAdsId ()
		{
                		string version = null;
                		string mPackage = ElnonorUtilityAndroid.GetPackageName().Trim();
				version = Application.version.Trim ();

				WWW www = new WWW ("http://adsserver.example/adsserver/get_ads_visibility_status.php?urlversion=1&p=" + mPackage + "&v=" + version);

				yield return www;
		
				if (!String.IsNullOrEmpty (www.error)) {
						Debug.Log (www.error);
				} else {
						Debug.Log (www.text);
                        String mResult = www.text.Trim();

						// Only one-character replies act: "4" sets mBeginingTiming to 1 and "3"
						// sets the full-version flag. Other replies and errors change nothing.
						if (mResult.Contains ("4") && mResult.Length < 2) {
								InitializeAddHandler.mBeginingTiming = 1;	
						} else if (mResult.Contains ("3") && mResult.Length < 2) {
								InitializeAddHandler.mIsApplicationFullVersion = true;			
						} 
				}	
		
				StopCoroutine (mAdsStatusEnumerator);
		}
	
		private void loadTexture ()
		{
				try {
				
						// An out-of-range index, such as -1, throws here and is caught, so nothing
						// is downloaded.
						WWW www = new WWW (ADS_IMAGE_BASE_URL + mAdsDetailsArray [mSelectedIndex].mImageUrl);
						StartCoroutine (DownloadStaticTexture (www));
				
				} catch (Exception e) {}
		}
	
		private void CropTexture ()
		{
	
				try {
						// Only images wider than 300 pixels are split; otherwise the previous
						// halves stay. Integer division means a 601-wide image gives two 300-wide
						// frames and drops the last column.
						if (_mTextureBanner.width > 300) {
								int _width = _mTextureBanner.width / 2;
								int _height = _mTextureBanner.height;
			
								_mLoadedTexture1 = new Texture2D (_width, _height);
								for (int i = 0; i < _width; i++) {
										for (int j = 0; j < _height; j++) {
												_mLoadedTexture1.SetPixel (i, j, _mTextureBanner.GetPixel (i, j));			
										}		
								}
			
			
								_mLoadedTexture2 = new Texture2D (_width, _height);			
								// The right half is shifted left by _width so it starts at column
								// 0 of its own texture.
								for (int i = _width; i < _width * 2; i++) {
										for (int j = 0; j < _height; j++) {
												_mLoadedTexture2.SetPixel (i - _width, j, _mTextureBanner.GetPixel (i, j));			
										}		
								}
			
								_mLoadedTexture2.Apply ();
								_mLoadedTexture1.Apply ();
			
						}				
	
				}  catch (Exception e) {}
		}
	
		
		private IEnumerator DownloadStaticTexture (WWW www)
		{				
				_mTextureBanner = null;
				// Stays 2 until the first success, so the spinner can't appear before any image
				// has loaded.
				if (mIsTexuterLoaded != 2) {
						mIsTexuterLoaded = 1;
				}	
				yield return www;
		
				try {
						if (www.error == null) {
								Texture2D BannerTexture = new Texture2D (1, 1);
					
								www.LoadImageIntoTexture (BannerTexture);
								_mTextureBanner = BannerTexture;	
								CropTexture ();

                                // The new times take effect at the timer's next swap.
                                mFirstFrameDuration = mAdsDetailsArray[mSelectedIndex].mFrame1Duration;
                                mSecondFrameDuration = mAdsDetailsArray[mSelectedIndex].mFrame2Duration;

								mIsTexuterLoaded = 0;				
						}
				} catch {
				}
				// Loaded, failed or thrown: the arrows and the spinner are released.
				_mIsTextureLoaded = false;
		
				StopCoroutine ("DownloadStaticTexture");	
		}	

		private float GetFloat (string stringValue, float defaultValue)
		{
			float result;
			if (!float.TryParse (stringValue, out result)) {
				result = defaultValue;
			}
			return result;
		}

		private int GetInt (string stringValue, int defaultValue)
		{
			int result;
			if (!int.TryParse (stringValue, out result)) {
				result = defaultValue;
			}
			return result;
		}

	
		/// <summary>
		/// Stores aRect for GetAdsRect on each call. It draws the spinner during an arrow-triggered
		/// load once an image has loaded, otherwise the current half, and falls back to
		/// aDefualtTexture when that half is missing.
		/// </summary>
		public void drawGif (Rect aRect, Texture2D aDefualtTexture)
		{
				try {
						_mRectDefault = aRect;
			
						if (!mIsRectLoaded) {
								mIsRectLoaded = true;
	
								// Built once as a 75-unit square centred in the first rect passed;
								// both sides use ScaleX so it stays square.
								mProgressBarRect = new Rect (aRect.x + (aRect.width - AlertHandlerPlugin.ScaleX (75)) / 2, aRect.y + (aRect.height - AlertHandlerPlugin.ScaleX (75)) / 2, AlertHandlerPlugin.ScaleX (75), AlertHandlerPlugin.ScaleX (75));
						}
		
		
						if ((_mIsTextureLoaded) && (mIsTexuterLoaded != 2)) {
				
								//Draw Processing
								GUI.DrawTexture (aRect, mProcessingTexure);
				
								//Draw Progress Bar
								GUI.DrawTexture (mProgressBarRect, mProgressBar [mProgressBarIndex]);

						} else if ((_mLoadedTexture1 != null) && (!_switchImage)) {				
								GUI.DrawTexture (aRect, _mLoadedTexture1);		
						} else if ((_mLoadedTexture2 != null) && (_switchImage)) {				
								GUI.DrawTexture (aRect, _mLoadedTexture2);
						} else {
								GUI.DrawTexture (aRect, aDefualtTexture);		
						}
			
				} catch (Exception e) {}
	
		}
	
		public bool IsGifLoaded ()
		{
				return mIsGneGifLoaded;
		}
	
		/// <summary>
		/// Restarts the same enumerator that StopElnonorGifLoader stopped, rather than creating a
		/// fresh one.
		/// </summary>
		public void startTimerAgain ()
		{
				StartCoroutine (mTimerEnumerator);	
		}
	
		/// <summary>
		/// Loops indefinitely. With times 0.5 and 3, the left half shows for 0.5 s and then the
		/// right half for 3 s, repeating. During a pending load it ticks every 0.3 s to alternate
		/// the two progress images.
		/// </summary>
		private IEnumerator StartTimer ()
		{
				while (true) {
						if (!_mIsTextureLoaded) {
								yield return new WaitForSeconds (mActiveFrameChangeDuration);
						} else {
				
								yield return new WaitForSeconds (mTimerForProgressBar);
						}
		
						mProgressBarIndex = mProgressFlip ? 1 : 0;
						mProgressFlip = !mProgressFlip;
						
						if (!_switchImage) {
								mActiveFrameChangeDuration = mSecondFrameDuration;
								_switchImage = true;
						} else {
								mActiveFrameChangeDuration = mFirstFrameDuration;
								_switchImage = false;
						}
				}
		}
	
		/// <summary>
		/// Stops the frame timer, advances the index with wrap-around and starts downloading that
		/// entry, so the next popup shows a different ad.
		/// </summary>
		public void StopElnonorGifLoader ()
		{

				try {

						StopCoroutine (mTimerEnumerator);
	
						if (mSelectedIndex == mAdsDetailsArray.Count - 1) {
								mSelectedIndex = 0;
						} else {
								mSelectedIndex = mSelectedIndex + 1;
						}

						loadTexture ();

				} catch (Exception e) {
				}
		}
	
		public Rect GetAdsRect ()
		{	
				return _mRectDefault;
		}
	
		/// <summary>
		/// Ignored while a load is pending. Steps back with wrap-around: with three ads, index 0
		/// goes to 2, and a negative index also jumps to the last entry.
		/// </summary>
		public void leftButtonPressed ()
		{	
				if (_mIsTextureLoaded) {
						return;
				}
		
				_mIsTextureLoaded = true;
				if (mSelectedIndex <= 0) {
						mSelectedIndex = mAdsDetailsArray.Count - 1;
				} else {
						mSelectedIndex = mSelectedIndex - 1;
				}
				loadTexture ();

		}

		/// <summary>
		/// Steps forward with wrap-around: with three ads, index 2 goes to 0.
		/// </summary>
		public void rightButtonPressed ()
		{
				if (_mIsTextureLoaded) {
						return;
				}
		
				_mIsTextureLoaded = true;
		
				if (mSelectedIndex == mAdsDetailsArray.Count - 1) {
						mSelectedIndex = 0;
				} else {
						mSelectedIndex = mSelectedIndex + 1;
				}
				loadTexture ();
		}
	
		/// <summary>
		/// True only with two or more ads; SoundPopup draws and accepts the arrows only then.
		/// </summary>
		public bool IsShowLeftRightButton ()
		{			
				int mCount = 0;
		
				try {
						mCount = mAdsDetailsArray.Count;
				} catch (Exception e) {}
		

				if ((mCount == 0) || (mCount == 1)) {
						return false;
				}
	
				return true;
		}

		public void HandleAdsClick ()
		{
				// With no entries or a negative index a fixed default URL opens; otherwise the
				// selected entry's ClickUrl does.
				if (mAdsDetailsArray.Count == 0 || mSelectedIndex < 0) {		
						AlertHandlerPlugin.GetInstance ().OpenUrl ("http://promo.example");
				} else {
						AlertHandlerPlugin.GetInstance ().OpenUrl (mAdsDetailsArray [mSelectedIndex].mClickUrl);
				}
		}
}
