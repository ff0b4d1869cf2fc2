/*
 * Shows an exit screen with a promo banner: a dimmed background, a popup base, an animated banner,
 * left and right arrows, and yes/no buttons. Start reads the network country code and game name
 * from the Android activity, loads textures and lays out rects on a 480x800 reference scaled to
 * the screen. It then finds the AudioPlayer and ZneGifLoader components by tag. Update and OnGUI
 * act only while GameModel._GameScene is ExitScene. Single taps go to the gif loader's arrow or ad
 * handling, and the yes/no buttons are polled. Yes quits the app and No stops the loader and loads
 * the Menu scene.
 */
using System;
using UnityEngine;

public class ExitPromo : MonoBehaviour
{

	
	public delegate void showAlert();
	private const int BUTTON_ID_OK = 1;
	private const int BUTTON_ID_NO = 2;
	private const int BUTTON_ID_LEFT = 3;
	private const int BUTTON_ID_RIGHT = 4;
	
	
	private Texture2D _TexturePopup;
	private Texture2D _mainMenuBg;
	private Texture2D blackTexture;
	private bool _isAddGifType = true;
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
	
	
	private GuiButton _mLeftButton = null;
	private GuiButton _mRightButton = null;

	
	Rect mRectTouch;
	private Rect _mRectLeftButtonTouch;
	private Rect _mRectRightButtonTouch;

	private Texture2D mBannerTexture;
	private Texture2D PackageTexture;
	
	String[] mTempPackage = new String[1];
	String[] mPackageClickURL = new String[1];
	
	String[] mClickPackage;
	String GetNetworkType;
	private int mURL_Length = 1;
	Rect mTempRect;
	string URL;
	private string CountryCode="in";
	string AppName=string.Empty;
	int count;
	string mDefaultUrl = "http://www.promo-site.example";
	
	int mTextureId;
	Rect _RectPopup;
	
	GuiButton mButtonSoundOk;
	GuiButton mButtonSoundNo;
	
	AudioPlayer _AudioPlayer1;
	
	RateusPopup _RateUsPopup;
	
	int _RateusCount=1;
	static bool mTouchHandler = false;
	ZneGifLoader _GifLoader;
	
	public event showAlert alertEvent;
	
	private bool mExitEntryStatus = false;
	
	// Use this for initialization
	void Start ()
	{
		// Reads the network country ISO code from the Android telephony service, replacing the
		// "in" default.
		AndroidJavaObject _telMgr = ElnonorUtilityAndroid.GetUnityActivity().Call<AndroidJavaObject>("getSystemService", "phone");
		CountryCode = _telMgr.Call<string>("getNetworkCountryIso");

		AppName = ElnonorUtilityAndroid.GetGameName();
		// Spaces become underscores, so a name like "My Game" is held as "My_Game".
		AppName=AppName.Replace(" ","_");				
		_ScreenWidth = Screen.width;
		_ScreenHeight = Screen.height;
		
		_mainMenuBg = Resources.Load ("SoundPromo/BG1") as Texture2D;	

		_mTexturePopupBg = Resources.Load ("AdsPopupModule/base") as Texture2D;
		// The popup base sits at (36,129) in the 480x800 layout, and its texture size is scaled to
		// the screen.
		_mRectPopupBg = new Rect (AlertHandlerPlugin.ScaleX(36f), AlertHandlerPlugin.ScaleY(129f),ScaleX(_mTexturePopupBg.width), ScaleY(_mTexturePopupBg.height));

		if(mExitEntryStatus)
		{
			_mPromopopup = Resources.Load("AdsPopupModule/sound_text") as Texture2D;
		}
		else
		{
			_mPromopopup = Resources.Load("AdsPopupModule/exit") as Texture2D;
		}

		// Centred horizontally: on a 720-wide screen with a scaled width of 300, x = (720-300)/2 =
		// 210. It sits 366 scaled units below the top of the base.
		_mRectPromo = new Rect((Screen.width - AlertHandlerPlugin.ScaleX(_mPromopopup.width))/2, _mRectPopupBg.y + AlertHandlerPlugin.ScaleY(366),	AlertHandlerPlugin.ScaleX(_mPromopopup.width), AlertHandlerPlugin.ScaleY(_mPromopopup.height));

		_mTextureDefault =  Resources.Load("AdsPopupModule/default_banner")as Texture2D;
		
		Texture2D _mTexturePromopopup =  Resources.Load("SoundPromo/ads")as Texture2D;
		
		_mRectDefault = new Rect(AlertHandlerPlugin.ScaleX(40), ScaleY (134), ScaleX(400), ScaleY(360));
		mRectTouch = new Rect ((Screen.width - ScaleX(_mTextureDefault.width))/2 , _mRectPopupBg.y + ScaleY(5),ScaleX(_mTextureDefault.width), ScaleY(280));
		
		
		mButtonSoundOk=new GuiButton("AdsPopupModule/buttonyes",36,607,BUTTON_ID_OK);
		mButtonSoundNo=new GuiButton("AdsPopupModule/buttonno",240,607,BUTTON_ID_NO);

		
		// Both buttons share ButtonClicked, which tells them apart by the id given at
		// construction.
		mButtonSoundOk.ButtonPressedEvent		+= new GuiButton.ButtonPressed ( ButtonClicked);
		mButtonSoundNo.ButtonPressedEvent		+= new GuiButton.ButtonPressed ( ButtonClicked);
		
		_mLeftButton = new GuiButton("AdsPopupModule/left_button", 0, 0,BUTTON_ID_LEFT);
		_mLeftButton.X = _mRectPopupBg.x + ScaleX(20);
		_mLeftButton.Y = _mRectPopupBg.y + ScaleY(320);
		// Arrow taps are tested against these 100x100 scaled squares in HandleDownloadTouch, not
		// against the button images.
		_mRectLeftButtonTouch = new Rect(_mRectPopupBg.x + ScaleX(10), _mRectPopupBg.y + ScaleY(290), ScaleX(100), ScaleY(100));
		
		_mRightButton = new GuiButton("AdsPopupModule/rihgt_button", 0, 0,BUTTON_ID_RIGHT);
		// Right-aligns the arrow so its right edge sits ScaleX(20) inside the base's right edge,
		// mirroring the left arrow's margin.
		_mRightButton.X = _mRectPopupBg.x + _mRectPopupBg.width - (ScaleX(20) + _mRightButton.Width);
		_mRightButton.Y = _mRectPopupBg.y + ScaleY(320);
		_mRectRightButtonTouch = new Rect(_mRectPopupBg.x + ScaleX(290), _mRectPopupBg.y + ScaleY(290), ScaleX(100), ScaleY(100));
		
		blackTexture = new Texture2D(1, 1);
		// Color * float scales all four channels, so the pixel is black with alpha 0.6. OnGUI then
		// tints it to alpha 0.8, giving roughly 0.48 opacity.
		blackTexture.SetPixel (0, 0, Color.black * 0.6f);
		blackTexture.Apply ();
		
		// The scene needs objects tagged "AudioPlayer" and "ZneGifLoader". If either is missing,
		// the lookup returns null and the GetComponent call throws.
		GameObject audio1 = GameObject.FindGameObjectWithTag ("AudioPlayer");
		_AudioPlayer1 = audio1.GetComponent<AudioPlayer> ();
		
		GameObject _GifObject = GameObject.FindGameObjectWithTag("ZneGifLoader");
		_GifLoader = _GifObject.GetComponent<ZneGifLoader>();
		
		_GifLoader.startTimerAgain();
		
		// Setting the scene last means Update and OnGUI only act after every field above has
		// been assigned.
		GameModel._GameScene = GameModel.GameScene.ExitScene;
		
		
	}
	
	
	/// <summary>
	/// Yes quits and No stops the gif loader and loads the Menu scene. For any id, ShowRateUsPopup
	/// runs afterwards; it sets the scene to Menu, which ends the ExitScene guard in Update and
	/// OnGUI.
	/// </summary>
	private void ButtonClicked(int id)
	{
		switch (id)
		{
		case BUTTON_ID_OK:
			Application.Quit();
			
			break;
		case BUTTON_ID_NO:
			_GifLoader.StopElnonorGifLoader();
			
			GameModel._GameScene = GameModel.GameScene.Menu;
			Application.LoadLevel("Menu");
			break;
		}

		ShowRateUsPopup();
	}

	/// <summary>
	/// Loads the persisted "rate" counter (1 if never stored), adds one and saves it, so a stored 7
	/// becomes 8. It then sets the scene to Menu.
	/// </summary>
	private void ShowRateUsPopup()
	{
		if(PlayerPrefs.HasKey("rate"))
		{
			_RateusCount = PlayerPrefs.GetInt("rate");
		}
		if(_RateusCount > 5000 && _RateusCount < 1000)
		{
			_RateusCount ++;
			PlayerPrefs.SetInt("rate",_RateusCount);
		}
		else 
		{
			_RateusCount ++;
			PlayerPrefs.SetInt("rate",_RateusCount);
			GameModel._GameScene = GameModel.GameScene.Menu;
		}
	}
	
	/// <summary>
	/// A tap counts only if it began and ended while exactly one finger was down. On release the
	/// point is tested against the left arrow, then the right arrow, then the gif's ad rect, and
	/// only the first hit acts. The arrows count only while the gif loader reports them as shown.
	/// </summary>
	private void HandleDownloadTouch()  {
		
		int count = Input.touchCount;
		
		if (count == 1) {
			
			Touch touch = Input.GetTouch (0);
			
			// Touch positions start at the bottom-left while GUI rects start at the top-left, so y
			// is flipped. On an 800-high screen, a touch at y=700 becomes 100.
			Vector2 touchPosition = new Vector2 (touch.position.x, Screen.height - touch.position.y);
			
			switch (touch.phase)
			{
			case TouchPhase.Began:
				// mTouchHandler is static, so every ExitPromo instance shares it.
				mTouchHandler = true;
				break;
				
			case TouchPhase.Ended:
				
				if (mTouchHandler == true) {
					
					
					mTouchHandler = false;
					
					if (_mRectLeftButtonTouch.Contains(new Vector2(touchPosition.x,touchPosition.y)) && _GifLoader.IsShowLeftRightButton())
					{
						_GifLoader.leftButtonPressed();
					}
					else if (_mRectRightButtonTouch.Contains(new Vector2(touchPosition.x,touchPosition.y)) && _GifLoader.IsShowLeftRightButton())
					{
						_GifLoader.rightButtonPressed();
					}
					else if(_GifLoader.GetAdsRect().Contains(new Vector2(touchPosition.x,touchPosition.y)))
					{
						_GifLoader.HandleAdsClick();
					
					}
				}
				break;
				
			}
		}
	}
	
	void Update ()
	{
		if (GameModel._GameScene == GameModel.GameScene.ExitScene)
		{
			HandleDownloadTouch();

			mButtonSoundOk.HandleInput();
			mButtonSoundNo.HandleInput();
			
			// Back quits at once after clearing the sound flag, without going through
			// ButtonClicked or ShowRateUsPopup.
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				GameModel._isSoundEnabled = false;
				Application.Quit();
			}
		}
	}
	
	/// <summary>
	/// Draw order sets the stacking: background, dimming overlay, popup base, gif, promo text, then
	/// arrows and yes/no buttons on top.
	/// </summary>
	private void OnGUI ()
	{
		if (GameModel._GameScene == GameModel.GameScene.ExitScene)
		{
			GUI.DrawTexture(new Rect (0, 0, Screen.width,Screen.height), _mainMenuBg);

						Color oldColor = GUI.color;
			
						// Only the alpha changes, and the earlier colour is restored straight
						// after so later draws are not dimmed.
						GUI.color = new Color (oldColor.r, oldColor.g, oldColor.b, 0.8f);
						GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), blackTexture);
			
						GUI.color = oldColor;
			
						GUI.DrawTexture (_mRectPopupBg, _mTexturePopupBg);
			
			_GifLoader.drawGif(_mRectDefault,_mTextureDefault);


			
						GUI.DrawTexture(_mRectPromo, _mPromopopup);
			
			
				if (_GifLoader.IsShowLeftRightButton())
				{
					_mLeftButton.OnGui ();
					_mRightButton.OnGui ();
				}
			
			
						mButtonSoundOk.OnGui();
						mButtonSoundNo.OnGui();
	
		}
	}
	
	/// <summary>
	/// Scales a value from the 480-wide layout to the screen. The steps reduce to x * Screen.width
	/// / 480, so on 720 pixels the factor is 50 and ScaleX(20) = 30.
	/// </summary>
	public static float ScaleX (float x)
	{
		float factor = (Screen.width - 480f) / 480f * 100f;
	
		float extra = x * factor / 100.0f;
	
		return x + extra;
	}
	
	/// <summary>
	/// Works the same way for height against 800: on 1280 pixels the factor is 60 and ScaleY(320) =
	/// 512.
	/// </summary>
	public static float ScaleY (float y)
	{
		float factor = (Screen.height - 800.0f) / 800.0f * 100f;
	
		float extra = y * factor / 100.0f;
	
		return y + extra;
	}
}
