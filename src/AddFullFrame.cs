/*
 * Shows a full-screen image ad when the app is not the full version and ads-at-banner is on. It
 * either hands off to the interstitial object on InitializeAddHandler or fetches its own banner
 * from an ad server. Start lays out the frame and close button, and Update runs a timer that calls
 * StartFetchingAdsURL_From_Server every mAdsChangeDuration seconds. GetAllUrlFromServer parses the
 * reply and WaitForRequestTexture downloads the image into the static mBannerTexture. OnGUI draws
 * that texture over a black backdrop while isSHowingFrameAdd is set, and HandleInput sends taps to
 * BannerTap or the close button.
 */
using UnityEngine;
using System.Collections;

public class AddFullFrame : MonoBehaviour,GoogleCallBack
{

    /// <summary>
    /// Built in LoadTexture; pressing it runs ButtonCliked, which requests a new ad and hides the
    /// overlay.
    /// </summary>
    GuiButton mCloseButton;
	public static int mCounterCheck;

	[SerializeField]
	Texture2D _TextureDefaultAdd;
	Texture2D _TextureFrame;

	/// <summary>
	/// Shared by every instance through TextureFrameBanner; Start skips the first server fetch when
	/// it is already set, and OnGUI hides the overlay while it is null.
	/// </summary>
	static Texture2D mBannerTexture;

	/// <summary>
	/// Read first by OnGUI, Update and HandleInput; false stops drawing and input and also pauses
	/// the refetch timer in Update.
	/// </summary>
	public  static bool mIsAdsVisible = true;
	public static void SetVisibility(bool aVisibile)
	{
		mIsAdsVisible = aVisibile;
	}

	public static Texture2D TextureFrameBanner
	{
		get{
			return mBannerTexture;
		}
		set{
			mBannerTexture = value;	
		}
	}

	Texture2D mTextureDot;
	Texture2D _TextureBlack;

	/// <summary>
	/// Click target used by BannerTap, taken from the first field of the server reply and reset to
	/// a fixed mediation address when a GIF fails or the app resumes.
	/// </summary>
	static  string mImageClickUrlDownLoded;

	public static string ClickUrl
	{
		get{
			return mImageClickUrlDownLoded;
		}
		set{
			mImageClickUrlDownLoded = value;	
		}
	}

	/// <summary>
	/// Image URL that is downloaded and recorded in InitializeAddHandler._WrapperAddImageUrl.
	/// </summary>
	string mImageSHownUrl;
	string mImageDownLodedUrl;

	string mBannerClickurl;

	/// <summary>
	/// Close-button hit area in GUI coordinates, with the origin at the top-left; taps inside it
	/// close the overlay and are never treated as banner taps.
	/// </summary>
	Rect _RectButton ;
	Rect _BannerRect ;
	Rect _RectFrame;
	/// <summary>
	/// Full-screen rectangle the banner is stretched over, and also the area that counts as a
	/// banner tap.
	/// </summary>
	Rect _mRectBg;

	int  _ScreenWidth;
	int _ScreenHeight;

	float mTextureWidth;
	float mTextureHeight;

	/// <summary>
	/// Pixel size of the current banner texture; it stays zero until SetSizeOfBanner first measures
	/// one.
	/// </summary>
	float mActualWidth ;
	float mActualHeight ;

	float mBannerWidth;
	float mBannerHeight;

	/// <summary>
	/// True while a tiny placeholder image has been replaced by a GIF clip that is still loading or
	/// playing; Update polls the clip only while it is set.
	/// </summary>
	bool _isAddGif = false;
	/// <summary>
	/// Seconds between server fetches; Update compares it with Time.time minus _CurrentTime.
	/// </summary>
	float _NextAddfecthingTime ; 
	float _CurrentTime ;
	Vector2 mBannerPosition;
	string Str = string.Empty;

	public bool isSHowingFrameAdd =  false;
	/// <summary>
	/// One-shot flag: Start raises it and the next Update lowers it and shows the ad once.
	/// </summary>
	public static bool isStartAddFetching = false;


	zneGifAnimation _gifAnimation;
	string mAdsId;
	/// <summary>
	/// Time of the last accepted banner tap, zero before the first one.
	/// </summary>
	float mClickTime ;

	void Start()
	{
		// With the stored value "2", Start returns before raising isStartAddFetching or building
		// the frame.
		mAdsId = PlayerPrefs.GetString ("AdsId", "0");
		if (mAdsId == "2")
		{
			return;
		}
		isStartAddFetching = true; 
        if (!InitializeAddHandler.mIsApplicationFullVersion && InitializeAddHandler.mIsAddsAtBanner)
        {
            // A 1x1 black texture that OnGUI stretches across the whole screen as the backdrop.
            _TextureBlack = new Texture2D(1, 1);
            _TextureBlack.SetPixel(0, 0, Color.black);
            _TextureBlack.Apply();

			// Only the self-served path captures the screen size, the timer, the GIF player and
			// the layout; the interstitial path leaves them at their defaults.
			if(!InitializeAddHandler._isAddRequestFromGoogle){
				_ScreenWidth = Screen.width;
				_ScreenHeight = Screen.height;
				
				
				_NextAddfecthingTime = InitializeAddHandler.mAdsChangeDuration;
				
				// An object tagged AddGif that carries a zneGifAnimation must exist in the scene
				// before Start runs.
				GameObject tempGameObject = GameObject.FindGameObjectWithTag("AddGif");
				_gifAnimation  = tempGameObject.GetComponent<zneGifAnimation>();    
				
				// Must come after the screen size is captured, because ScaleX and ScaleY read
				// _ScreenWidth and _ScreenHeight.
				LoadTexture();
				if (mBannerTexture == null)
				{
					StartFetchingAdsURL_From_Server();
				}
			}
		}
	}
	
	/// <summary>
	/// Loads the frame for the current orientation, centres it and sets the banner slot 10
	/// reference units in from the frame's top-left. On a 480x800 portrait screen the scale is 1,
	/// so the slot is the frame texture size minus 20 wide and minus 112 tall.
	/// </summary>
	void LoadTexture()
	{
		mCloseButton = new GuiButton("Add/x", 0, 0, 1);
		_mRectBg = new Rect (0, 0, Screen.width, Screen.height);
		// A square screen takes the landscape branch.
		if (_ScreenWidth < _ScreenHeight) {//portrait mode 
			_TextureFrame = Resources.Load ("Add/frameportrait", typeof(Texture2D)) as Texture2D;
			
			// call ScaleX and ScaleY
			float rFrameWidth = ScaleX (_TextureFrame.width);
			float rFrameHeight = ScaleY (_TextureFrame.height);
			_RectFrame = new Rect ((_ScreenWidth - rFrameWidth) / 2, (_ScreenHeight - rFrameHeight) / 2, rFrameWidth, rFrameHeight);
			
			SetBannerSizeAndPosition (rFrameWidth - ScaleX (20), rFrameHeight - ScaleY (112), _RectFrame.x + ScaleX (10), _RectFrame.y + ScaleY (10));
			
		} else { // for Landscape mode
			_TextureFrame = Resources.Load("Add/framelandscape",typeof(Texture2D)) as Texture2D;
			
			// The landscape frame is enlarged by 80 reference units in width and 100 in height
			// beyond its texture.
			float rFrameWidth = ScaleX (_TextureFrame.width) + ScaleX (80);
			float rFrameHeight = ScaleY (_TextureFrame.height) + ScaleY (100);
			
			#region Frame Landscape
			_RectFrame = new Rect((_ScreenWidth - rFrameWidth)/2 ,(_ScreenHeight - rFrameHeight)/2, rFrameWidth, rFrameHeight);
			
			#endregion

			SetBannerSizeAndPosition(rFrameWidth - ScaleX(112) , rFrameHeight - ScaleY(20), _RectFrame.x + ScaleX(10), _RectFrame.y + ScaleY(10));
		}
		
		mCloseButton.X = ScaleX (10);
		mCloseButton.Y = ScaleY (15);
		
		// Both sides use ScaleX so the hit area stays square.
		_RectButton = new Rect(ScaleX(5),ScaleY(10), ScaleX(150), ScaleX(150));
		mCloseButton.ButtonPressedEvent += new GuiButton.ButtonPressed (ButtonCliked);
	}
	
	/// <summary>
	/// Only the first touch is read, and only when it ends. Its y is flipped because touch origin
	/// is bottom-left while GUI rects are top-left: on an 800-tall screen, y=790 becomes 10.
	/// </summary>
	void HandleSkipButtonTouch()
	{
		if (Input.touchCount > 0)
		{
			Touch touch = Input.GetTouch(0);
			Vector2 _TouchPosition = new Vector2 (touch.position.x, Screen.height - touch.position.y);
			switch (touch.phase)
			{
			case TouchPhase.Began:
				break; 
			case TouchPhase.Ended://desided to implement touch phase because of error given only in ios
				if (_RectButton.Contains(_TouchPosition))
				{
					// Requesting the next ad before hiding means a new image is already loading
					// while the overlay is gone.
					StartFetchingAdsURL_From_Server();
					isSHowingFrameAdd = false;
				}
				break;
			}
		}
	}

	/// <summary>
	/// Shows the overlay and restarts the refetch timer. On the interstitial path it registers this
	/// object as the callback and shows the ad if one is loaded, otherwise it falls through to
	/// StopFetchingAdd. Exceptions are swallowed.
	/// </summary>
	public void StartFetchingAdd()
	{
		try
		{
			if (!InitializeAddHandler.mIsApplicationFullVersion && InitializeAddHandler.mIsAddsAtBanner)
			{
				isSHowingFrameAdd = true;
				_CurrentTime = Time.time;
				if (InitializeAddHandler._isAddRequestFromGoogle)
				{
					if (InitializeAddHandler._GoogleIntertitalFullAd._isGoogleInterstitialLoaded)
					{
						InitializeAddHandler._GoogleIntertitalFullAd.mCallBack = this;
						InitializeAddHandler._GoogleIntertitalFullAd.ShowInterstitialAd();
					}else{
						StopFetchingAdd();
					}
				}
			}
		}
		catch (System.Exception e)
		{
			
		}
	}
	
	/// <summary>
	/// Detaches the callback and requests a fresh interstitial only when one was loaded, then
	/// clears the overlay flag.
	/// </summary>
	public void StopFetchingAdd()
	{
		try
		{
			if (InitializeAddHandler._GoogleIntertitalFullAd._isGoogleInterstitialLoaded)
			{

				InitializeAddHandler._GoogleIntertitalFullAd.mCallBack = null;
				InitializeAddHandler._GoogleIntertitalFullAd.RequestGoogleAdd();                
			}
			isSHowingFrameAdd = false;
		}
		catch(System.Exception e)
		{
			
		}
	}
	
	/// <summary>
	/// Entry point for the interstitial object once it is registered in StartFetchingAdd; closing
	/// reuses StopFetchingAdd to queue the next interstitial.
	/// </summary>
	public void closedCallBack()
	{
		StopFetchingAdd();
	}
	
	/// <summary>
	/// The button id is ignored; this behaves like the touch path in HandleSkipButtonTouch.
	/// </summary>
	private void ButtonCliked(int id)
	{
		StartFetchingAdsURL_From_Server();
		isSHowingFrameAdd = false;
	}	
	
	void OnGUI()
	{
		if (!mIsAdsVisible) return;
		if(isSHowingFrameAdd == true)
		{
			// A lower GUI.depth draws on top of OnGUI output from scripts with a higher depth.
			GUI.depth = -1;
			GUI.DrawTexture(new Rect(0,0,_ScreenWidth, _ScreenHeight), _TextureBlack);
			if(!InitializeAddHandler._isAddRequestFromGoogle){
				
				if(mTextureWidth < mBannerWidth || mTextureHeight < mBannerHeight)
				{
					// A texture smaller than the slot is centred vertically: a slot height of 600
					// and a texture height of 200 give an offset of 200.
					_BannerRect = new Rect (mBannerPosition.x, mBannerPosition.y + (mBannerHeight - mTextureHeight)/2, (int)mTextureWidth, mTextureHeight);
				}
				else{
					_BannerRect = new Rect(mBannerPosition.x, mBannerPosition.y,mTextureWidth, mTextureHeight);
				}
				
				// set the banner loaded from server
				if (mBannerTexture!=null)
				{
					GUI.DrawTexture(_mRectBg, mBannerTexture);
				}else{
					// Without a banner texture the overlay is hidden, so the black backdrop does
					// not remain on its own.
					isSHowingFrameAdd = false;
				}
				//draw close button
				mCloseButton.OnGui();
			}
		}
	}

	void OnApplicationPause(bool pauseStatus) {
		Debug.Log("pause=" + pauseStatus);
		// Acts only on resume, on the self-served path, and while a GIF is pending. It drops the
		// GIF, shows the bundled banner with the default click target, resets the timer and
		// fetches again.
		if(!InitializeAddHandler.mIsApplicationFullVersion  && InitializeAddHandler.mIsAddsAtBanner &&!InitializeAddHandler._isAddRequestFromGoogle &&  !pauseStatus &&  _isAddGif)
		{
			Debug.Log ("puse false");
			_isAddGif = false;
			mBannerTexture = Resources.Load("Add/baner",typeof(Texture2D)) as Texture2D;// handler ads fetch
			SetSizeOfBanner();
			_CurrentTime = Time.time;
			mImageClickUrlDownLoded = "http://ads.example/UC.ASPX?type=2";
			StartFetchingAdsURL_From_Server ();
		}
	}
	
	/// <summary>
	/// On the self-served path, Update consumes the one-shot flag, measures and shows the banner,
	/// and refetches on the timer. While a GIF is active it also copies the renderer's current
	/// material texture each frame, so the banner follows the animation. The interstitial path only
	/// consumes the flag.
	/// </summary>
	void Update()
	{

		if (!mIsAdsVisible)
		{
			return;
		}

		if (isSHowingFrameAdd == true)
		{
			HandleInput();
			HandleSkipButtonTouch();
		}

        if (!InitializeAddHandler._isAddRequestFromGoogle)
        {
			if (isStartAddFetching) {
				isStartAddFetching = false;
				SetSizeOfBanner();
				StartFetchingAdd ();

			}
			if (!InitializeAddHandler.mIsApplicationFullVersion && InitializeAddHandler.mIsAddsAtBanner)
			{
				// With a duration of 30 and _CurrentTime at 100, the fetch runs at Time.time 130
				// and the timer restarts from there.
				if(_NextAddfecthingTime <= Time.time - _CurrentTime)
				{
					_CurrentTime = Time.time;
					Debug.Log("Start downloaing");
					StartFetchingAdsURL_From_Server();

				}
			}
			if(_isAddGif == true)
			{ 
				if (_gifAnimation._clip.GetStatus() == zneGIF.Clip.STATUS.DONE)
				{
					if(_gifAnimation._clip.GetError()==null)
					{
						
						// The GIF's current frame is read from the first material on its renderer.
						if (_gifAnimation.gameObject.GetComponent<Renderer>().materials.Length > 0) 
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
			if(isStartAddFetching){
				isStartAddFetching = false;
				StartFetchingAdd ();

			}
        }
    }
    
	/// <summary>
	/// A tap anywhere on screen outside the close-button area opens the banner, and the close
	/// button then processes its own input.
	/// </summary>
	void HandleInput()
	{
		if (!mIsAdsVisible)
		{
			return;
		}
		if(!InitializeAddHandler._isAddRequestFromGoogle){
			if (Input.touchCount > 0)
			{
				Touch touch = Input.GetTouch(0);
				Vector2 _TouchPosition = new Vector2 (touch.position.x, Screen.height - touch.position.y);
				switch (touch.phase)
				{
				case TouchPhase.Began:
					break; 
				case TouchPhase.Ended://desided to implement touch phase because of error given only in ios
					if (_mRectBg.Contains(_TouchPosition) && !_RectButton.Contains(_TouchPosition))
					{
						BannerTap();
					}
					break;
				}
			}
			mCloseButton.HandleInput();
		}
	}
	
	/// <summary>
	/// A banner at least twice as wide as it is tall is fitted to the slot width, keeping its
	/// aspect ratio; anything else fills the slot. Landscape widens it by 80 units and enlarges the
	/// height by 140%. On an 800x480 screen, a 500-wide slot and a 320x50 texture give a height of
	/// 78.125 plus 109.375, so 187.5, and a width of 580.
	/// </summary>
	void SetSizeOfBanner()
	{
		if (mBannerTexture == null)
		{
			return;
		}

		mActualWidth = mBannerTexture.width; 
		mActualHeight = mBannerTexture.height;
		if (mActualWidth >= mActualHeight * 2)
		{//if the banner texture set is scaled version of wide banner only
			if (_ScreenWidth > _ScreenHeight)
			{// for landscape
				mTextureWidth = mBannerWidth + ScaleX (80); 
				mTextureHeight = (mBannerWidth / mActualWidth) * mActualHeight;
				mTextureHeight = mTextureHeight + ((mTextureHeight * 140) / 100);
			} else
			{
				mTextureWidth = mBannerWidth;
				mTextureHeight = (mBannerWidth / mActualWidth) * mActualHeight;	
			}
		} else
		{
			mTextureWidth = mBannerWidth;
			mTextureHeight = mBannerHeight;	
		}
	}
	
	/// <summary>
	/// Stores the slot's size and top-left corner and sizes the banner by the same rules as
	/// SetSizeOfBanner. Before any texture has been measured, the banner simply fills the slot.
	/// </summary>
	public void SetBannerSizeAndPosition(float w, float h, float x, float y)
	{
		mBannerWidth = w;
		mBannerHeight = h;
		if (mActualWidth == 0 || mActualHeight == 0)
		{
			mTextureWidth = w;
			mTextureHeight = h;
		}
		else if (mActualWidth >= mActualHeight * 2)
		{//if the banner texture set is scaled version of wide banner only
			if (_ScreenWidth > _ScreenHeight)
			{// for landscape
				mTextureWidth = mBannerWidth + ScaleX (80); 
				mTextureHeight = (mBannerWidth / mActualWidth) * mActualHeight;
				mTextureHeight = mTextureHeight + ((mTextureHeight * 140) / 100);
			} else
			{
				mTextureWidth = mBannerWidth;
				mTextureHeight = (mBannerWidth / mActualWidth) * mActualHeight;	
			}
		} else
		{
			mTextureWidth = mBannerWidth;
			mTextureHeight = mBannerHeight;	
		}
		mBannerPosition = new Vector2(x, y);
	}
	#region Fetching Banner Image url from server
	/// <summary>
	/// Builds the ad request from app and device fields on InitializeAddHandler, a millisecond
	/// timestamp and a counter that is post-incremented so each request sends the next value. It
	/// then appends the length and the last 30 characters of the two most recent click and image
	/// URLs, writing null where an entry is missing.
	/// </summary>
	private void StartFetchingAdsURL_From_Server()
	{
		string RequestUrl = "http://www.ads.example/adsserver/android/get_largebanner_android.aspx?";
		
		// DateTime ticks are 100-nanosecond units, so dividing by 10000 gives milliseconds.
		long _Time = System.DateTime.Now.Ticks/10000;
		string _Millisecond = _Time.ToString();
		
		RequestUrl = RequestUrl + "&packagename=" + WWW.EscapeURL(InitializeAddHandler.mPackageName) +
			"&id=" + WWW.EscapeURL(InitializeAddHandler.mBlockPageName) +
				"&metadata=" + InitializeAddHandler.metadata +
				"&count=" + InitializeAddHandler.addFetchingCount++ + "&time=" + _Millisecond + "&imei=" + InitializeAddHandler.IMEI +
				"&width=" + InitializeAddHandler.mScreenWidth + "&height=" + InitializeAddHandler.mScreenHeight +
				"&adsstatus=" + InitializeAddHandler.mBlockStatus +
				"&pos=" + InitializeAddHandler.mAddPosition +
				"&api=" + InitializeAddHandler.mAPiVersion +
				"&unity=1&clientid=" + InitializeAddHandler.mActiveClient  
				+ "&model=" + WWW.EscapeURL(InitializeAddHandler._DeviceModel) +
				"&os=" + WWW.EscapeURL(InitializeAddHandler._OperatingSystem) +
				"&aid=" + WWW.EscapeURL(InitializeAddHandler.mDeviceId) + 
				"&orientation=p";

		if (InitializeAddHandler._WrapperAddTargetUrl.Count > 0) {
			if (!string.IsNullOrEmpty (InitializeAddHandler._WrapperAddTargetUrl [0])) {
				int _firstClickUrlLenghth = InitializeAddHandler._WrapperAddTargetUrl [0].Length;
				RequestUrl = RequestUrl + "&length1=" + _firstClickUrlLenghth;
				
				string _SubUrl = string.Empty;
				// Only the tail is sent: a 45-character URL gives length1=45 and its characters 15
				// to 44.
				if (_firstClickUrlLenghth >= 30) {
					_SubUrl = InitializeAddHandler._WrapperAddTargetUrl [0].Substring (_firstClickUrlLenghth - 30, 30);
				} else {
					_SubUrl = InitializeAddHandler._WrapperAddTargetUrl [0].Substring (0, _firstClickUrlLenghth);
				}
				Debug.Log ("suburl=" + _SubUrl);
				RequestUrl = RequestUrl + "&clickurl1=" + WWW.EscapeURL (_SubUrl);
			} else {
				RequestUrl = RequestUrl + "&length1=" + 0  + "&clickurl1=null";
			}
		} else {
			// An empty list writes both the first and second placeholders here, so the Count>1
			// branch below adds nothing for that case.
			RequestUrl = RequestUrl + "&length1=" + 0  + "&clickurl1=null&length2=" + 0 +"&clickurl2=null";
		}

		if (InitializeAddHandler._WrapperAddTargetUrl.Count > 1) {
			if (!string.IsNullOrEmpty (InitializeAddHandler._WrapperAddTargetUrl [1])) {
				int _seconClickUrlLenghth = InitializeAddHandler._WrapperAddTargetUrl [1].Length;
				RequestUrl = RequestUrl + "&length2=" + _seconClickUrlLenghth;
				
				string _SecondSubUrl = string.Empty;
				if (_seconClickUrlLenghth >= 30) {
					_SecondSubUrl = InitializeAddHandler._WrapperAddTargetUrl [1].Substring (_seconClickUrlLenghth - 30, 30);
				} else {
					_SecondSubUrl = InitializeAddHandler._WrapperAddTargetUrl [1].Substring (0, _seconClickUrlLenghth);
				}
				Debug.Log ("suburl" + _SecondSubUrl);
				RequestUrl = RequestUrl + "&clickurl2=" + WWW.EscapeURL (_SecondSubUrl);
			} else {
				RequestUrl = RequestUrl + "&length2=" + 0+ "&clickurl2=null";
			}
		} else if (InitializeAddHandler._WrapperAddTargetUrl.Count > 0) {
			RequestUrl = RequestUrl + "&length2=" + 0+ "&clickurl2=null";
		}

		if (InitializeAddHandler._WrapperAddImageUrl.Count > 0) {
			if (!string.IsNullOrEmpty (InitializeAddHandler._WrapperAddImageUrl [0])) {
				int _FirstImageUrlLenghth = InitializeAddHandler._WrapperAddImageUrl [0].Length;
				string _FirstImageSubUrl = string.Empty;
				if (_FirstImageUrlLenghth >= 30) {
					_FirstImageSubUrl = InitializeAddHandler._WrapperAddImageUrl [0].Substring (_FirstImageUrlLenghth - 30, 30);
				} else {
					_FirstImageSubUrl = InitializeAddHandler._WrapperAddImageUrl [0].Substring (0, _FirstImageUrlLenghth);
				}
				Debug.Log ("suburl=" + _FirstImageSubUrl);
				RequestUrl = RequestUrl + "&imageurl1=" + WWW.EscapeURL (_FirstImageSubUrl);
			} else {
				RequestUrl = RequestUrl + "&imageurl1=null";
			}
		} else {
			RequestUrl = RequestUrl + "&imageurl1=null&imageurl2=null";
		}

		if (InitializeAddHandler._WrapperAddImageUrl.Count > 1) {
			if (!string.IsNullOrEmpty (InitializeAddHandler._WrapperAddImageUrl [1])) {
				int _SecondImageUrlLenghth = InitializeAddHandler._WrapperAddImageUrl [1].Length;
				string _SecondImageSubUrl = string.Empty;
				if (_SecondImageUrlLenghth >= 30) {
					_SecondImageSubUrl = InitializeAddHandler._WrapperAddImageUrl [1].Substring (_SecondImageUrlLenghth - 30, 30);
				} else {
					_SecondImageSubUrl = InitializeAddHandler._WrapperAddImageUrl [1].Substring (0, _SecondImageUrlLenghth);
				}
				Debug.Log ("suburl" + _SecondImageSubUrl);
				RequestUrl = RequestUrl + "&imageurl2=" + WWW.EscapeURL (_SecondImageSubUrl);
			} else {
				RequestUrl = RequestUrl + "&imageurl2=null";
			}
		} else if (InitializeAddHandler._WrapperAddImageUrl.Count > 0) {
			RequestUrl = RequestUrl + "&imageurl2=null";
		}
		Debug.Log (RequestUrl);

		// The request runs asynchronously; WaitForRequest handles the reply on later frames.
		WWW www = new WWW (RequestUrl.Trim ());
		StartCoroutine (WaitForRequest (www));
	}
	


	/// <summary>
	/// Waits for the download to finish; only a successful body reaches GetAllUrlFromServer, and an
	/// error leaves the current banner in place.
	/// </summary>
	IEnumerator WaitForRequest(WWW www)
	{
		yield return www;
		
		// check for errors
		if (www.error == null) {
			string mResult = www.text;
			Debug.Log ("WWW Ok!: " + www.text);
			GetAllUrlFromServer (mResult);
		} else {
			Debug.Log ("WWW Ok!: " + www.text);
			Debug.Log ("WWW Error: hello " + www.error);
		}    
	}
	/// <summary>
	/// Splits the reply on "&lt;br/&gt;", dropping empty pieces, and expects the click URL first
	/// and the image URL second. Each URL is inserted newest-first into a list capped at two
	/// entries, which the next request reads. A reply with a single field updates the click URL,
	/// and the missing second field is caught by the surrounding catch.
	/// </summary>
	void GetAllUrlFromServer(string result)
	{
		try
		{
			string[] seperator = {"<br/>"};
			string[] args = result.Split(seperator, System.StringSplitOptions.RemoveEmptyEntries);
			mImageClickUrlDownLoded = args[0];				
			Debug.Log(mImageClickUrlDownLoded);
			InitializeAddHandler._WrapperAddTargetUrl.Insert(0, mImageClickUrlDownLoded);
			if (InitializeAddHandler._WrapperAddTargetUrl.Count > 2)
			{
				InitializeAddHandler._WrapperAddTargetUrl.RemoveAt(InitializeAddHandler._WrapperAddTargetUrl.Count - 1);
			}
			
			// A "mmittag" marker splits the second field into the image to show and a second URL
			// that is requested separately.
			if (args[1].Contains("mmittag"))
			{
				Debug.Log("Contains mmittag");
				string[] seperator1 = {"mmittag"};
				string[] args1 = args[1].Split(seperator1, System.StringSplitOptions.RemoveEmptyEntries);
				mImageSHownUrl = args1[0];
				Debug.Log("Image Url" + mImageSHownUrl);
				mImageDownLodedUrl  = args1[1];
				Debug.Log("second Image Url" + mImageDownLodedUrl);
				WWW mReq = new WWW(mImageDownLodedUrl);
				StartCoroutine(RequsetmmitTagTexture(mReq));	
			}
			else
			{
				mImageDownLodedUrl = null;
				mImageSHownUrl = args[1];
			}
			InitializeAddHandler._WrapperAddImageUrl.Insert(0, mImageSHownUrl);
			if (InitializeAddHandler._WrapperAddImageUrl.Count > 2)
			{
				InitializeAddHandler._WrapperAddImageUrl.RemoveAt(InitializeAddHandler._WrapperAddImageUrl.Count - 1);
			}
			WWW www = new WWW(mImageSHownUrl);
			StartCoroutine(WaitForRequestTexture(www));	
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
	/// Loads the bytes into a DXT1 texture. An image under 30 pixels on both sides is treated as a
	/// placeholder, and its URL goes to the GIF player for Update to poll. Otherwise the image
	/// becomes the shared banner, and both cases re-measure it.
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
				
				// For example, a 1x1 image starts a GIF, but a 20x40 image is used as the banner.
				if (BannerTexture.width < 30 && BannerTexture.height < 30)
				{// it is a fake image so load gif.
					_isAddGif = true;
					_gifAnimation.LoadGifClipByUrl(www.url);  
				}
				else
				{
					mBannerTexture = BannerTexture;
					_isAddGif = false;
				}
				SetSizeOfBanner();
				Debug.Log("WWW Ok!: " + www.text);
			}
			else
			{
				Debug.Log("WWW Ok!: " + www.text);
				Debug.Log("WWW Error: hello " + www.error);
			}
		}catch
		{
		}
		StopCoroutine ("WaitForRequestTexture");
	}
	//to open url in other more addvertisement server to get url from there
	private void BannerTap()
	{
		// Debounces taps: with the last tap at 10, a tap at 11.5 is ignored and one at 12.1 is
		// accepted. The zero check lets the very first tap through.
		if ((Time.time - mClickTime) <= 2 && mClickTime != 0) {
			return;
		}
		mClickTime = Time.time;
		try
		{
			if (string.IsNullOrEmpty(mImageClickUrlDownLoded))
			{
				string _getCommonMediationUrl = "http://ads.example/UC.ASPX?type=2";
				Application.OpenURL(_getCommonMediationUrl);
				return;
			}
			mBannerClickurl = mImageClickUrlDownLoded;
			try
			{
				if (mBannerClickurl.EndsWith("_elnonor"))
				{
					mBannerClickurl = mImageClickUrlDownLoded.Substring(0, mImageClickUrlDownLoded.Length - 8);
					Application.OpenURL(mBannerClickurl);
				}
				else if (mBannerClickurl.EndsWith("_call")) {
					mBannerClickurl = mImageClickUrlDownLoded.Substring(0, mImageClickUrlDownLoded.Length - 5);
					Application.OpenURL("tel://"+mBannerClickurl);
				}
				else if (mBannerClickurl.EndsWith("_SMS")) {
					mBannerClickurl = mImageClickUrlDownLoded.Substring(0, mImageClickUrlDownLoded.Length - 4);
					string[] seperator = {"#_#"};
					string[] args = mBannerClickurl.Split(seperator, System.StringSplitOptions.RemoveEmptyEntries);
					Application.OpenURL("sms:"+args[0]);
				}
				else
				{
					Application.OpenURL(mBannerClickurl);
				}
			}
			catch (System.Exception e) { }
		}
		catch (System.Exception e) { }
	}
	#endregion
	#region scale-conversion-of-banner-frame-and-close-button
	//scale-conversion
	private float ScaleX(float x)
	{
		if (_ScreenWidth > _ScreenHeight)
		{
			return x * _ScreenWidth / 800f;
		}
		return x * _ScreenWidth / 480f;
	}
	
	/// <summary>
	/// Vertical counterpart with 480-tall landscape and 800-tall portrait references: on a 720x1280
	/// portrait screen, ScaleY(112) is 179.2.
	/// </summary>
	private float ScaleY(float y)
	{
		if (_ScreenWidth > _ScreenHeight)
		{
			return y * _ScreenHeight / 480f;
		}
		return y * _ScreenHeight / 800f;
	}
	#endregion
}
