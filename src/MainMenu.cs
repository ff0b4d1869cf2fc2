/*
 * Runs the main menu scene with Unity's immediate-mode GUI. Start reads PlayerPrefs, builds the
 * buttons and the sound popup, and subscribes to the plugin's dialog event. Update handles input
 * each frame and OnGUI draws the page chosen by _PageIndex, but both act only while
 * GameModel._GameScene is Menu. Every button reports clicks through ButtonPressedEvent to
 * ButtonClicked, which loads scenes, opens URLs, sets sound or changes _PageIndex. Update skips
 * all input while AlertHandlerPlugin reports a native dialog, and OnGUI then draws at a deeper GUI
 * depth.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// It contains main menu Playable Scene. 
/// It contains play, Store, Share, Like, Score, Help and About
/// </summary>
public class MainMenu : MonoBehaviour {
    #region Variable Declaration 
    /// <summary>
    /// Chooses which page Update and OnGUI handle; Menu is the enum's zero value, so a new
    /// component starts on the menu page.
    /// </summary>
    private enum PageIndex
    {
        Menu,
        HelpIndex,
        About,
    }
    /// <summary>
    /// Ids are handed to each GuiButton and come back to ButtonClicked, so they must stay distinct;
    /// image file and position come from the order in LoadButton's array, not from these values.
    /// </summary>
    private const int BUTTON_ID_PLAY = 1;
    private const int BUTTON_ID_SHARE = 3;
    private const int BUTTON_ID_LIKE = 4;
    private const int BUTTON_ID_SCORE = 5;
    private const int BUTTON_ID_HELP = 6;
    private const int BUTTON_ID_ABOUT = 7;
    private const int BUTTON_ID_STORE = 2;
    private const int BUTTON_ID_BUY = 14;
    private const int BUTTON_SOUND_OK = 12; 
    private const int BUTTON_SOUND_CANCEL = 13;
    /// <summary>
    /// Filled by LoadButton in the order of its id array; SetButtonPosition moves the last two
    /// entries to the bottom corners.
    /// </summary>
    GuiButton[] mMenuButton = new GuiButton[7];
    private float _ScreenWidth;
    private float _ScreenHeight;
    private float _PLayeButtonWidth;
    private float _PlayButtonHeight;

	[SerializeField]
	private AudioClip[] mClip;
    private BannerAddImp _BannerAddImp;
    private Texture2D _mBackgroudTexture;// background image of screen
    private Texture2D _mAbout;
    private Texture2D _mHelp;
    private Texture2D mTextureSoundPopup;
    private Rect mRectSoundPopup;
    private Texture2D mTextureTitle;
    private Rect mRectTitle;
    /// <summary>
    /// Set from the PlayerPrefs key "AdsId" (default "0"); the value "3" sets
    /// InitializeAddHandler.mApplicationCode to "full".
    /// </summary>
    private string mAdsId = string.Empty;

    private GuiButton mButtonSoundOff;
    private GuiButton mButtonOk;
    private GuiButton mButtonCancel;
    private Rect _mBackgroundRect; // rectangle of background image 
    private Texture2D mTextureHand;
    private Rect mRectHand;
    private Texture2D blackTexture;
    private GuiButton mBuyButton;
    private RateUsDropDown _rateUSPopDialog; 
    [SerializeField]
	private RateusPopup _RateUsPopup; 
    private PageIndex _PageIndex;
    private AudioPlayer _AudioPlayer;

    private bool msoundPlaying;
    /// <summary>
    /// Counts frames in which the menu buttons took input.
    /// </summary>
    private int updateCount;
    /// <summary>
    /// Counts touch-began events on the About page, capped at 10.
    /// </summary>
    private int count = 0;
    private int cnt = 0;
    #endregion
    /// <summary>
    /// To Load images and button 
    /// </summary>
    void Start()
    {
        mAdsId = PlayerPrefs.GetString("AdsId", "0");
        if (mAdsId == "3")
            InitializeAddHandler.mApplicationCode = "full";

        // These run Screen.width and Screen.height through the scaling again: at width 960,
        // ScaleX(960) = 960 + 960 * 100 / 100 = 1920.
        _ScreenWidth =  ScaleX(Screen.width);
        _ScreenHeight = ScaleY(Screen.height);
        _RateUsPopup = new RateusPopup();
		 // This local shadows the field of the same name. "usages" starts at 1 and grows by one
		 // each Start, so the buy button appears from the fourth start on: starts one to three
		 // read 1, 2 and 3.
		 int count = PlayerPrefs.GetInt("usages", 1);
        if(count >= 4)
        {
            // The buy button must exist before LoadButton runs, because LoadButton attaches its
            // click handler only when it is non-null.
            mBuyButton = new GuiButton("mainMenu/buy_211x711", "mainMenu/buy_211x711", 211, 711, BUTTON_ID_BUY);
        }
        else{mBuyButton = null;}
        count++;
        PlayerPrefs.SetInt("usages",count);
		LoadButton ();
        // RateUsDropDown must be on this same GameObject, otherwise the call two lines below
        // throws on a null reference.
        _rateUSPopDialog = gameObject.GetComponent<RateUsDropDown>();
        // Added before the dialog is requested, so visibility events raised through the plugin
        // after the request reach rateUsDialogEvent.
        AlertHandlerPlugin._mRateUsDialogEvent += rateUsDialogEvent;
		_rateUSPopDialog.ShowRateUsDialog();
		LoadTexture ();

        mTextureTitle = Resources.Load<Texture2D>("mainMenu/title");
        // Centers the scaled title horizontally; its top sits at ScaleY(120).
        mRectTitle = new Rect((Screen.width - ScaleX(mTextureTitle.width)) / 2, ScaleY(120), ScaleX(mTextureTitle.width), ScaleY(mTextureTitle.height));
        _BannerAddImp = GetComponent<BannerAddImp>();
        GameObject tempAudio = GameObject.FindGameObjectWithTag("AudioPlayer");
        // The scene needs an object tagged "AudioPlayer"; otherwise the lookup returns null and
        // GetComponent throws.
        _AudioPlayer = tempAudio.GetComponent<AudioPlayer>();
    }
    /// <summary>
    /// When Rate us dialog Box event Source
    /// </summary>
    public void rateUsDialogEvent(bool aIsVisible)
    {
        // Keeps the top banner hidden while the rate-us dialog is visible and shows it again once
        // the dialog closes.
        if (aIsVisible)
        {
            InitializeAddHandler._GoogleBannerTopAd.HideGoogleBanner();

        }
        else
        {
            InitializeAddHandler._GoogleBannerTopAd.ShowGoogleBannerAdd();
        }

    }
    private void LoadTexture() {
        _mBackgroudTexture = Resources.Load("mainMenu/menu-bg") as Texture2D;
        _mAbout = Resources.Load ("mainMenu/About") as Texture2D;
        _mHelp = Resources.Load("mainMenu/Help") as Texture2D;
        mTextureSoundPopup = Resources.Load("soundpopup/popup") as Texture2D;
        float width = ScaleX(mTextureSoundPopup.width);
        float height = ScaleY(mTextureSoundPopup.height);
        // Centers the sound popup on screen using its scaled texture size.
        mRectSoundPopup = new Rect((Screen.width - width) / 2, (Screen.height - height) / 2, width, height);
        mButtonCancel = new GuiButton("soundpopup/wrong", "soundpopup/wrongp", 0, 0, BUTTON_SOUND_CANCEL);
        mButtonCancel.ButtonPressedEvent += this.ButtonClicked;
        mButtonOk = new GuiButton("soundpopup/right", "soundpopup/rightp", 0, 0, BUTTON_SOUND_OK);
        mButtonOk.ButtonPressedEvent += this.ButtonClicked;
        // Button offsets are percentages of the full screen, not of the popup.
        mButtonCancel.X = mRectSoundPopup.x + Screen.width * 63 / 100;
        mButtonCancel.Y = mRectSoundPopup.y + Screen.height * 23 / 100;
        mButtonOk.X = mRectSoundPopup.x + Screen.width * 12 / 100;
        mButtonOk.Y = mRectSoundPopup.y + Screen.height * 23 / 100;
        blackTexture = Resources.Load("mainMenu/blackbg") as Texture2D;
        SetRect();
    }
    private void SetRect() {
        float width = _ScreenWidth;
        float height = _ScreenHeight;
        // The background covers the whole screen in pixels.
        _mBackgroundRect = new Rect(0, 0, Screen.width, Screen.height);
        int _UniformXPosition = Screen.width * 10 / 100;
        int _UniformYPosition = Screen.height * 2 / 100;
        _UniformXPosition = Screen.width * 50 / 100;
        _UniformYPosition = Screen.height * 20 / 100;
    }

    private void LoadButton() {
        int[] buttonId = {
			BUTTON_ID_PLAY,
			BUTTON_ID_STORE,
			BUTTON_ID_SHARE,
			BUTTON_ID_LIKE,
			BUTTON_ID_SCORE,
			BUTTON_ID_HELP,
			BUTTON_ID_ABOUT
		};

        for (int i = 0; i < mMenuButton.Length; i++) {
            // Images are loaded as "mainMenu/" plus the 1-based index, so entry 0 uses
            // "mainMenu/1" with the PLAY id; buttonId needs at least as many entries as
            // mMenuButton.
            mMenuButton[i] = new GuiButton("mainMenu/" + (i + 1), 0, 0, buttonId[i]);
            mMenuButton[i].ButtonPressedEvent += this.ButtonClicked;
        }
        if (mBuyButton != null)
        {
            mBuyButton.ButtonPressedEvent += this.ButtonClicked;
        }
        SetButtonPosition();
    }

    private void SetButtonPosition() {
        float x = 0;
        // The first five buttons keep the X they were built with (0) and get Y at 40, 48, 56, 64
        // and 72 percent of the height, for example 320 to 576 at a height of 800. The last two
        // are then moved to 88 percent, at the left and right edges.
        float y = Screen.height * 40 / 100;
        for (int i = 0; i < mMenuButton.Length; i++) {
            mMenuButton[i].Y = y;
			y += Screen.height * 8 / 100;
            if (i == mMenuButton.Length - 2) {
				mMenuButton[i].X = Screen.width * 2 / 100;
				mMenuButton[i].Y = Screen.height * 88 / 100;
            } else if (i == mMenuButton.Length - 1) {
                mMenuButton[i].X = Screen.width * 82 / 100;
				mMenuButton[i].Y = Screen.height * 88 / 100;
            }
        }
    }
    private void ButtonClicked(int id) {
        switch (id) {
            case BUTTON_ID_PLAY:
                Application.LoadLevel("GameOption");
                break;
            case BUTTON_ID_STORE:
				string url = "http://store.example/UC.ASPX?type=3";
                url = "http://store.example/UC.ASPX?type=2";
				Application.OpenURL(url);
                break;
            case BUTTON_ID_SCORE:
                InitializeAddHandler._GoogleBannerTopAd.HideGoogleBanner();
                // Leaving the Menu scene makes Update and OnGUI here skip all menu input and
                // drawing.
                GameModel._GameScene = GameModel.GameScene.Score; 
                
                break;
            case BUTTON_ID_HELP:
                InitializeAddHandler._GoogleBannerTopAd.HideGoogleBanner();
                _PageIndex = PageIndex.HelpIndex;
                break;
            case BUTTON_ID_ABOUT:
                 InitializeAddHandler._GoogleBannerTopAd.HideGoogleBanner();
                _PageIndex = PageIndex.About;
                break;
            case BUTTON_ID_LIKE:
                Application.OpenURL("https://www.facebook.com/pages/Example-Games/100000000000000");
                break;
            case BUTTON_SOUND_OK:
                // OK and Cancel both return to the Menu scene and may open the rate-us popup. Only
                // OK starts track 0, and Update keeps restarting it while sound is enabled.
                GameModel._isSoundEnabled = true;
				GameModel._GameScene = GameModel.GameScene.Menu;
			    _AudioPlayer.PlaySound(0);
                showRateus();

                break;
            case BUTTON_SOUND_CANCEL:
                GameModel._isSoundEnabled = false;
				GameModel._GameScene = GameModel.GameScene.Menu;
                showRateus();

                break;
			case BUTTON_ID_SHARE:
				// mIsProcessing is true while ShareAppUrlHandler runs, so repeated taps start only
				// one share. The coroutine is started by name, so the string must match the method
				// name.
				if (mIsProcessing)
				{
					break;
				}
                else
                {
                    StartCoroutine("ShareAppUrlHandler");
                }
                break;
            case BUTTON_ID_BUY:
               // The plugin replaces "mmitand" in this string with "&" and opens it on the Android
               // UI thread.
               AlertHandlerPlugin.GetInstance().OpenUrl("com.example.pickapencilfull");
                break;
            default:
                break;
        }
    }
    public void showRateus()
    {
        // "rateCount" is set to 1 after every call, so the popup never opens on the very first
        // call. Later calls open it unless "rate" holds 1000.
        int value = PlayerPrefs.GetInt("rate",0);
        int count  = PlayerPrefs.GetInt("rateCount",0);
        if(value != 1000 && count > 0)
             _RateUsPopup.IsRateUsShow = true;
         PlayerPrefs.SetInt("rateCount",1);
    }
    /// <summary>
    /// press "Esc" At Any Screen Goes To Main Menu Screen 
    /// </summary>
    void Update() {
       
        // While a native dialog is up, Escape, music restarts and all button input are skipped.
        if(AlertHandlerPlugin.IsAppShowingDialog()){
            return;
        }

        // Escape exits to the Promotion scene only from the plain menu page, with no popup or
        // About/Help page open.
        if (Input.GetKeyDown(KeyCode.Escape) && (GameModel._GameScene == GameModel.GameScene.Menu) && _RateUsPopup.IsRateUsShow == false && (_PageIndex != PageIndex.About && _PageIndex != PageIndex.HelpIndex)) {
            cnt++;
            if (cnt >= 1)
            {
                cnt = 0;
                InitializeAddHandler._GoogleBannerTopAd.HideGoogleBanner();
                _AudioPlayer.StopSound();
                Application.LoadLevel("Promotion");
                GameModel._GameScene = GameModel.GameScene.ExitScene;
            }
            
        }
        // Restarting track 0 whenever it stops makes the menu music loop while sound is enabled.
        if (GameModel._isSoundEnabled) {
            if (!_AudioPlayer.IsAudioPlaying) {
                _AudioPlayer.PlaySound(0);
            }
        }
        if (GameModel._GameScene == GameModel.GameScene.Menu) {

            switch (_PageIndex) {
                case PageIndex.Menu:
                    // The buy button takes input whether or not the rate-us popup is open.
                    if (mBuyButton != null)
                    {
                        mBuyButton.HandleInput();
                    }
				
                    // While the popup is open, the menu buttons are skipped and the popup gets
                    // input instead. Escape closes it and shows the banner again.
                    if (_RateUsPopup.IsRateUsShow == false) {
                        for (int i = 0; i < mMenuButton.Length; i++) {
                            mMenuButton[i].HandleInput();
                        }

                        updateCount++;
                    }
                    else {
                        _RateUsPopup.HandleInput();
                        if (Input.GetKeyDown(KeyCode.Escape)) {
                            _RateUsPopup.IsRateUsShow = false;
                            InitializeAddHandler._GoogleBannerTopAd.ShowGoogleBannerAdd();
                        }
                    }
                    break;
                case PageIndex.About:
                    // Ten touch-began events, counted across frames, set
                    // Elnonor_Authentication.isElnonorAuthentication and reset the counter. While
                    // that flag is true, Escape does not return to the menu and OnGUI stops
                    // drawing the About image.
                    if (Input.touchCount > 0)
                    {
                        if (Input.GetTouch(0).phase == TouchPhase.Began && count < 10)
                        {
                            count++;
                        }
                    }
                    if (count >= 10)
                    {
                        Elnonor_Authentication.isElnonorAuthentication = true;
                        count = 0;
                    }
                    if (!Elnonor_Authentication.isElnonorAuthentication && Input.GetKeyDown(KeyCode.Escape))
                    {
                        _PageIndex = PageIndex.Menu;
                        // The page has already switched back to Menu, so a failure while showing
                        // the banner is ignored and does not undo the switch.
                        try
                        {
                            InitializeAddHandler._GoogleBannerTopAd.ShowGoogleBannerAdd();
                        }
                        catch (System.Exception)
                        {
                        }
                    }
                    break;
                case PageIndex.HelpIndex:
                    {
                        // Animates the help hand upward by 0.5 percent of the screen width per
                        // frame and jumps it back to ScaleY(600) once it passes half the height.
                        // At 480x800 it moves 2.4 px per frame from 600 to below 400. Its starting
                        // y of 0 is below 400, so the first frame resets it.
                        if (mRectHand.y > Screen.height * 48 / 100)
                        {
                            mRectHand.y -= Screen.width * 0.5f / 100;
                        }
                        if (mRectHand.y < Screen.height * 50 / 100)
                        {
                            mRectHand.y = ScaleY(600);
                        }
                        if (Input.GetKeyDown(KeyCode.Escape))
                        {
                            _PageIndex = PageIndex.Menu;
                            InitializeAddHandler._GoogleBannerTopAd.ShowGoogleBannerAdd();
                        }
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// Draws the current menu page.
    /// </summary>
    void OnGUI() {

        // A larger GUI.depth draws further back, so the menu sits behind other OnGUI layers while
        // a native dialog is shown.
        if (AlertHandlerPlugin.IsAppShowingDialog()) {
            GUI.depth = 2;
        }
        else
        {
            GUI.depth = 1;
        }
        
        if (GameModel._GameScene == GameModel.GameScene.Menu) {
            switch (_PageIndex) {

                case PageIndex.Menu:
                    {
                        // The background is drawn first, then the buttons, then the title on top.
                        // The banner call gets true as its last argument only while this plain
                        // menu page is drawn.
                        if (_RateUsPopup.IsRateUsShow == false)
                        {
                            GUI.DrawTexture(_mBackgroundRect, _mBackgroudTexture);
                            for (int i = 0; i < mMenuButton.Length; i++)
                            {
                                mMenuButton[i].OnGui();
                            }
                            GUI.DrawTexture(mRectTitle, mTextureTitle);
                            _BannerAddImp.SetXAndY(true, Screen.width, 80, true);
                        }
                        else
                        {
                            _BannerAddImp.SetXAndY(true, Screen.width, 80, false);
                            _RateUsPopup.OnGui();
                        }

                        // Drawn after the menu or the popup, so the buy button stays on top in
                        // both cases.
                        if (mBuyButton != null)
                        {
                            mBuyButton.OnGui();
                        }	
                    }
                    break;
               
                case PageIndex.About:

                    // The About image is not drawn once the ten-touch flag is set; the banner is
                    // still positioned.
                    if (!Elnonor_Authentication.isElnonorAuthentication)
                        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), _mAbout);
                    _BannerAddImp.SetXAndY(true, Screen.width, 80, false);
                    break;
                case PageIndex.HelpIndex:
                    GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), _mHelp);
                    GUI.DrawTexture(mRectHand, mTextureHand);
                     _BannerAddImp.SetXAndY(true, Screen.width, 80, false);
                    break;
            }
        }
    }

    private float ScaleX(float x) {
        // Returns x * Screen.width / 480 through a percentage: at width 720 the scale is 50, so
        // ScaleX(100) = 100 + 50 = 150.
        float scale = ((float)Screen.width - 480) / 480 * 100;
        float extra = (x * scale) / 100;
        return x + extra;
    }

    private float ScaleY(float y) {
        // Returns y * Screen.height / 800: at height 1280 the scale is 60, so ScaleY(120) = 120 +
        // 72 = 192.
        float scale = ((float)Screen.height - 800) / 800 * 100;
        float extra = (y * scale) / 100;
        return y + extra;
    }
    /// <summary>
    /// True from the start of ShareAppUrlHandler until it finishes; ButtonClicked ignores Share
    /// while it is set.
    /// </summary>
    private bool mIsProcessing;
    /// <summary>
    /// Share the urlApp to other platforms
    /// </summary>
	public IEnumerator ShareAppUrlHandler()
	{
        string subject = "Game for You";
        // The share text is the game name plus a store link built from the package name, both read
        // through ElnonorUtilityAndroid.
        string body = "Hi! sharing you awesome game " + ElnonorUtilityAndroid.GetGameName() + ". https://play.google.com/store/apps/details?id=" + ElnonorUtilityAndroid.GetPackageName();
		mIsProcessing = true;
		// The flag is raised before waiting for the end of the frame, so a second Share press in
		// the meantime is ignored.
		yield return new WaitForEndOfFrame();
		// In the editor no Android intent is sent, and the flag is simply cleared after the wait.
		if (!Application.isEditor) {
			AndroidJavaClass intentClass = new AndroidJavaClass ("android.content.Intent");
			AndroidJavaObject intentObject = new AndroidJavaObject ("android.content.Intent");
			// Builds a plain-text ACTION_SEND intent with title, subject and text extras, and
			// starts it from Unity's current activity so Android shows its share chooser.
			intentObject.Call<AndroidJavaObject> ("setAction", intentClass.GetStatic<string> ("ACTION_SEND"));
			intentObject.Call<AndroidJavaObject>("setType", "text/plain");
			intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_TITLE"), "Share Via");
			intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_SUBJECT"), subject);
			intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_TEXT"), body);
			AndroidJavaClass unity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject> ("currentActivity");
			currentActivity.Call ("startActivity",intentObject);
		}
		mIsProcessing = false;
	}
    public void sendSMS(string number)
    {
        // Prepends the "sms:" scheme to the number as given and lets Application.OpenURL hand it
        // to the platform.
        Application.OpenURL("sms:" + number);
    }
}
