/*
 * Shows a full-screen prompt asking whether to turn sound on, with a rotating promo image from
 * ZneGifLoader in its middle, but only while GameModel's scene is SoundPopup. Start computes every
 * rectangle once from the screen size and wires the yes/no buttons to ButtonClicked. Update routes
 * touches and the back key, and OnGUI draws the layers each frame. Each way out sets the scene
 * back to Menu and calls StopElnonorGifLoader, which moves the loader on to its next ad.
 */
using UnityEngine;

public class SoundPopup : MonoBehaviour
{		
		public delegate void showAlert ();
		
		public event showAlert alertEvent;

		private const int BUTTON_ID_OK = 1;
		private const int BUTTON_ID_NO = 2;
		private const int BUTTON_ID_LEFT = 3;
		private const int BUTTON_ID_RIGHT = 4;

		private Texture2D _TexturePopup;
		private Texture2D _mainMenuBg;
		private Texture2D blackTexture;
		
		private int _ScreenWidth;
		private int _ScreenHeight;
		
		private Texture2D _mTexturePopupBg;
		private Rect _mRectPopupBg;

		private Texture2D _mPromopopup;
		private Rect _mRectPromo;
		
		private Texture2D _mTextureDefault;
		private Rect _mRectDefault;
		
		private Texture2D _mTextureSoundLogo;
		private Rect _mRectSoundLogo;

		private GuiButton _mLeftButton;
		private GuiButton _mRightButton;
		private Rect mRectTouch;
		private Rect _mRectLeftButtonTouch;
		private Rect _mRectRightButtonTouch;

		private bool _isAddGifType = true;
		private int mURL_Length = 1;
		private Texture2D mBannerTexture;
		private Rect mTempRect;
 

		private Texture2D PackageTexture;
		private string[] mClickPackage;
		private string GetNetworkType;

		private string URL;
		private int count;
		private int mTextureId;
	

		private Rect _RectPopup;

		private GuiButton mButtonSoundOk;
		private GuiButton mButtonSoundNo;
		
		private AudioPlayer _AudioPlayer1;

		private string CountryCode = "in";
		private string AppName = string.Empty;




		private RateusPopup _RateUsPopup;
		private BannerAddImp _BannerAddImp;

		private string[] mTempPackage = new string[1];
		private string[] mPackageClickURL = new string[1];



		private string mDefaultUrl = "http://promo.example";





		private ZneGifLoader _GifLoader;


		private int _RateusCount = 1;


		private bool mExitEntryStatus = true;

		void Start ()
		{	

				// Asks Android's telephony service for the network country ISO code, replacing the
				// default "in".
				AndroidJavaObject android = ElnonorUtilityAndroid.GetUnityActivity ().Call<AndroidJavaObject> ("getSystemService", "phone");
				CountryCode = android.Call<string> ("getNetworkCountryIso");
				AppName = ElnonorUtilityAndroid.GetGameName ();		
				// Spaces become underscores, so "My Game" becomes "My_Game".
				AppName = AppName.Replace (" ", "_");
		
				_ScreenWidth = Screen.width;
				_ScreenHeight = Screen.height;

				_mainMenuBg = Resources.Load ("SoundPromo/BG1") as Texture2D;

				_mTexturePopupBg = Resources.Load ("AdsPopupModule/base") as Texture2D;
				// The popup base sits at design offset (36, 129) with its texture's scaled size.
				// Later rectangles are placed relative to its x and y, so it must be built first.
				_mRectPopupBg = new Rect (AlertHandlerPlugin.ScaleX (36f), AlertHandlerPlugin.ScaleY (129f), ScaleX (_mTexturePopupBg.width), ScaleY (_mTexturePopupBg.height));

				// The same flag decides in ButtonClicked whether yes enables sound or quits, so
				// the text shown and the yes action always match.
				if (mExitEntryStatus) {
						_mPromopopup = Resources.Load ("AdsPopupModule/sound_text") as Texture2D;
				} else {
						_mPromopopup = Resources.Load ("AdsPopupModule/exit") as Texture2D;
				}

	
				// Centred horizontally, x = (screen width − scaled texture width) / 2, and placed
				// 366 design units below the popup top.
				_mRectPromo = new Rect ((Screen.width - AlertHandlerPlugin.ScaleX (_mPromopopup.width)) / 2, _mRectPopupBg.y + AlertHandlerPlugin.ScaleY (366f), AlertHandlerPlugin.ScaleX (_mPromopopup.width), AlertHandlerPlugin.ScaleY (_mPromopopup.height));
		
				_mTextureDefault = Resources.Load ("AdsPopupModule/default_banner") as Texture2D;
		
				_mTextureSoundLogo = Resources.Load ("SoundPromo/ads") as Texture2D;


				// The ad is drawn here, and drawGif stores this rect as the clickable ad area that
				// GetAdsRect returns.
				_mRectDefault = new Rect (AlertHandlerPlugin.ScaleX (40), ScaleY (134), ScaleX (400), ScaleY (360));


				mRectTouch = new Rect ((Screen.width - ScaleX (377)) / 2, _mRectPopupBg.y + ScaleY (5), ScaleX (377), ScaleY (280));

				// Buttons take design coordinates and an id, and both report to ButtonClicked,
				// which switches on that id.
				mButtonSoundOk = new GuiButton ("AdsPopupModule/buttonyes", 36, 607, BUTTON_ID_OK);
				mButtonSoundNo = new GuiButton ("AdsPopupModule/buttonno", 240, 607, BUTTON_ID_NO);

				mButtonSoundOk.ButtonPressedEvent += new GuiButton.ButtonPressed (ButtonClicked);
				mButtonSoundNo.ButtonPressedEvent += new GuiButton.ButtonPressed (ButtonClicked);

	
				_mLeftButton = new GuiButton ("AdsPopupModule/left_button", 0, 0, BUTTON_ID_LEFT);
				_mLeftButton.X = _mRectPopupBg.x + ScaleX (20);
				_mLeftButton.Y = _mRectPopupBg.y + ScaleY (320);
				// The arrow touch targets are 100 by 100 design units and are hit-tested in
				// HandleDownloadTouch separately from the drawn arrow buttons.
				_mRectLeftButtonTouch = new Rect (_mRectPopupBg.x + ScaleX (10), _mRectPopupBg.y + ScaleY (290), ScaleX (100), ScaleY (100));


				_mRightButton = new GuiButton ("AdsPopupModule/rihgt_button", 0, 0, BUTTON_ID_RIGHT);

				// The right arrow is placed inward from the popup's right edge: right edge minus a
				// 20-unit margin minus the button's own width.
				_mRightButton.X = _mRectPopupBg.x + _mRectPopupBg.width - (ScaleX (20) + _mRightButton.Width);
				_mRightButton.Y = _mRectPopupBg.y + ScaleY (320);
				_mRectRightButtonTouch = new Rect (_mRectPopupBg.x + ScaleX (290), _mRectPopupBg.y + ScaleY (290), ScaleX (100), ScaleY (100));


				
				// One-pixel texture stretched over the screen. Color.black * 0.6f also scales
				// alpha, giving a 0.6-alpha black pixel.
				blackTexture = new Texture2D (1, 1);
				blackTexture.SetPixel (0, 0, Color.black * 0.6f);
				blackTexture.Apply ();

		
				// FindGameObjectWithTag returns null when no object has the tag, so the scene
				// needs objects tagged "AudioPlayer" and "ZneGifLoader" or GetComponent throws
				// here.
				GameObject _GoAudioPlayer = GameObject.FindGameObjectWithTag ("AudioPlayer");
				_AudioPlayer1 = _GoAudioPlayer.GetComponent<AudioPlayer> ();

		
				_BannerAddImp = GetComponent<BannerAddImp> ();

	
				GameObject _GoGifLoader = GameObject.FindGameObjectWithTag ("ZneGifLoader");
				_GifLoader = _GoGifLoader.GetComponent<ZneGifLoader> ();
		}
		
		/// <summary>
		/// Yes stops the loader and then either turns sound on or quits, depending on
		/// mExitEntryStatus; no turns sound off. Both set the scene to Menu, so Update and OnGUI
		/// stop handling the popup from the next frame.
		/// </summary>
		private void ButtonClicked (int id)
		{
		
				switch (id) {
				case BUTTON_ID_OK:
						
						_GifLoader.StopElnonorGifLoader ();
						GameModel._GameScene = GameModel.GameScene.Menu;
	
						if (mExitEntryStatus) {
								GameModel._isSoundEnabled = true;
						} else {

								Application.Quit ();
						}
						break;
				
				case BUTTON_ID_NO:
						
						GameModel._GameScene = GameModel.GameScene.Menu;
						_GifLoader.StopElnonorGifLoader ();
						GameModel._isSoundEnabled = false;
						break;

				}
				ShowRateUsPopup ();
		}

	
		private void ShowRateUsPopup ()
		{
		
				// The counter persists across launches under the "rate" key. Without the key, the
				// field's start value of 1 is used.
				if (PlayerPrefs.HasKey ("rate")) {
				
						_RateusCount = PlayerPrefs.GetInt ("rate");
				}

				if ((_RateusCount > 5000) && (_RateusCount < 1000)) {
						_RateusCount++;
						PlayerPrefs.SetInt ("rate", _RateusCount);
				} else {
						// The stored count rises by one per button press, e.g. 4 becomes 5, and
						// the scene is set to Menu.
						_RateusCount++;
						PlayerPrefs.SetInt ("rate", _RateusCount);
						GameModel._GameScene = GameModel.GameScene.Menu;
				}
		}

		/// <summary>
		/// Static, so all instances share one Began/Ended pairing. An Ended with no Began seen
		/// first is ignored.
		/// </summary>
		private static bool mTouchHandler = false;
		
		private void HandleDownloadTouch ()
		{

				if (Input.touchCount == 1) {
						Touch touch = Input.GetTouch (0);
						// Touch y counts from the screen bottom while GUI rectangles count from
						// the top, so y is flipped before hit testing.
						Vector2 touchPos = new Vector2 (touch.position.x, Screen.height - touch.position.y);
	
						switch (touch.phase) {
						case TouchPhase.Began:	
								mTouchHandler = true;
								break;
						case TouchPhase.Ended:
					
								if (mTouchHandler) {
										mTouchHandler = false;

										// Arrow targets are checked before the ad area and only
										// respond when the loader has two or more ads. Any other
										// tap inside the ad rect goes to HandleAdsClick.
										if (_mRectLeftButtonTouch.Contains (new Vector2 (touchPos.x, touchPos.y)) && (_GifLoader.IsShowLeftRightButton ())) {

												_GifLoader.leftButtonPressed ();

										} else if (_mRectRightButtonTouch.Contains (new Vector2 (touchPos.x, touchPos.y)) && (_GifLoader.IsShowLeftRightButton ())) {

												_GifLoader.rightButtonPressed ();

						
										} else if (_GifLoader.GetAdsRect ().Contains (new Vector2 (touchPos.x, touchPos.y))) {
								
												_GifLoader.HandleAdsClick();
										}
								}
								break;
						}
				}
		}
		
		void Update ()
		{	
				if (GameModel._GameScene == GameModel.GameScene.SoundPopup) {


						HandleDownloadTouch ();
		
						mButtonSoundOk.HandleInput ();
						mButtonSoundNo.HandleInput ();
		
						// The Android back key maps to Escape. It acts like no but skips the rate
						// counter update.
						if (Input.GetKeyDown (KeyCode.Escape)) {
								GameModel._isSoundEnabled = false;
								_GifLoader.StopElnonorGifLoader ();
								GameModel._GameScene = GameModel.GameScene.Menu;
						}
				}
		}	

		
		void OnGUI ()
		{	
				if (GameModel._GameScene == GameModel.GameScene.SoundPopup) {
						
						// Later GUI draws cover earlier ones, so the order is backdrop, dim
						// overlay, popup base, ad, text, arrows, then buttons.
						GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), _mainMenuBg);
						
						Color col = GUI.color;
						// GUI.color tints later draws, so with the overlay's 0.6 alpha the result
						// is about 0.48 opacity (0.6 × 0.8). Restoring the colour right after
						// keeps the popup itself from being dimmed.
						GUI.color = new Color (col.r, col.g, col.b, 0.8f);

						GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), blackTexture);
		
         
						GUI.color = col;

		
						GUI.DrawTexture (_mRectPopupBg, _mTexturePopupBg);

		
						_GifLoader.drawGif (_mRectDefault, _mTextureDefault);
					
				
						GUI.DrawTexture (_mRectPromo, _mPromopopup);

				
						if (_GifLoader.IsShowLeftRightButton ()) {
								_mLeftButton.OnGui ();
								_mRightButton.OnGui ();
						}


						mButtonSoundOk.OnGui ();
						mButtonSoundNo.OnGui ();

		
						_BannerAddImp.SetXAndY (true, Screen.width, 80, true);

				}
		}

	
		/// <summary>
		/// Maps a design coordinate to pixels; the steps reduce to x × Screen.width / 480, so
		/// ScaleX(480) is the full width. For a 720-wide screen and x = 100: ratio 50, added part
		/// 50, result 150. The int difference is divided by 480.0f, so nothing truncates. ScaleY
		/// does the same against 800.
		/// </summary>
		public static float ScaleX (float x)
		{
		
			float _ScaleWidthradio = ((Screen.width - 480) / 480.0f) * 100;
			
			float _Scaleradio = ((x * _ScaleWidthradio) / 100);
		
			return (x + _Scaleradio);
			
		}
		
		
	
		public static float ScaleY (float y)
		{
				
			float _ScaleHeightradio = ((Screen.height - 800) / 800.0f) * 100;
			
			float _Scaleradio = ((y * _ScaleHeightradio) / 100);
			
			return (y + _Scaleradio);
		}


}
