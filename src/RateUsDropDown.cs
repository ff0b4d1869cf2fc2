/*
 * Shows a rating dialog made of five smiley buttons and a close button over a dimmed full screen.
 * Whether it is showing is held by AlertHandlerPlugin's dialog status, and OnGUI and Update here
 * act only while that status is set. ShowRateUsDialog bumps a persisted counter and shows the
 * dialog only when several stored preferences and a static flag allow it. ShowRateUsDialogFromMenu
 * shows it with no checks, and IsRateUsDialogWillBeShow predicts the outcome without saving
 * anything. Every button clears the dialog status. Each smiley also records that the app was rated
 * before sending feedback or opening the store page.
 */
using UnityEngine;

/**
 * RateUsDropDown Class is used to display dialog with smiley.
 * This will have google play store, email and close buttons.
 */
public class RateUsDropDown : MonoBehaviour {
	
	// Textures
	private Texture2D _mBackground;
	
	/// <summary>
	/// Static, so it lasts across scene loads for the life of the process. It is set only on the
	/// skipped path of ShowRateUsDialog.
	/// </summary>
	public static bool _mIsAlradyShown = false;
	
	// Buttons
	private const int BUTTON_SMILEY_1 = 1;
	private const int BUTTON_SMILEY_2 = 2;
	private const int BUTTON_SMILEY_3 = 3;
	private const int BUTTON_SMILEY_4 = 4;
	private const int BUTTON_SMILEY_5 = 5;
	private const int BUTTON_EXIT = 6;
	
	private GuiButton _mCloseButton;
	
	/// <summary>
	/// Always holds five buttons, and OnGUI loops a literal 5 over this array.
	/// </summary>
	private GuiButton[] _mSmileyArray = new GuiButton[5];
	
	private Rect _mBackgroundRect;
	private Rect _mFullScreenRect;
	private Texture2D mBlackTexture;
	
	private Rect mScrrenRect = new Rect (0, 0, Screen.width, Screen.height);
	
	// Use this for initialization
	void Start ()
	{
	}
	
	/// <summary>
	/// Builds and shows the dialog without the count and preference checks in ShowRateUsDialog; the
	/// layout is the same.
	/// </summary>
	public void ShowRateUsDialogFromMenu()
	{
		// _mBackgroundRect.y is 0 both before and after the rect is built, so these y values are
		// the raw offsets. The rows are re-aligned below.
		_mSmileyArray[0] = new GuiButton("rateus/smilely1", 43, _mBackgroundRect.y + 161, BUTTON_SMILEY_1);
		_mSmileyArray[1] = new GuiButton("rateus/smilely2",  105, _mBackgroundRect.y + 155, BUTTON_SMILEY_2);
		_mSmileyArray[2] = new GuiButton("rateus/smilely3", 174, _mBackgroundRect.y + 144, BUTTON_SMILEY_3);
		_mSmileyArray[3] = new GuiButton("rateus/smilely4",  252, _mBackgroundRect.y + 135, BUTTON_SMILEY_4);
		_mSmileyArray[4] = new GuiButton("rateus/smilely5",  341, _mBackgroundRect.y + 121, BUTTON_SMILEY_5);
		Texture2D texture = new Texture2D (10, 10);
		
		for (int i = 0; i < 10; i++) {
			for (int j = 0; j < 10; j++) {
				texture.SetPixel (i, j, Color.black);
			}
		}
		
		texture.Apply ();
		
		// Destroys the texture from an earlier show before replacing it, so repeated shows don't
		// leave old textures alive.
		if (mBlackTexture != null) Destroy (mBlackTexture);
		mBlackTexture = texture;
		_mFullScreenRect = new Rect (0, 0, Screen.width, Screen.height);
		
		float w = 0;
		for (int i = 0; i < _mSmileyArray.Length; i++)
		{
			w = w + _mSmileyArray[i].Width;
		}
		float Gap = 6;
		
		
		w = w + Gap * (_mSmileyArray.Length - 1);
		
		// Centres the row. With five 80-wide smileys, w = 400 + 4*6 = 424, so on a 480-wide screen
		// x starts at 28 and the buttons land at 28, 114, 200, 286 and 372.
		float x = (Screen.width - w) / 2;
		
		for (int i = 0; i < _mSmileyArray.Length; i++)
		{
			_mSmileyArray[i].X = x;
			x = x + Gap + _mSmileyArray[i].Width;
		}
		
		for (int i = 0; i < _mSmileyArray.Length; i++)
		{
			
			// Bottom-aligns the row: each Y is the fifth smiley's Y plus ScaleY(97), minus the
			// button's own height. Index 4 is rewritten last, so the earlier buttons read its
			// constructed Y.
			_mSmileyArray[i].Y = _mSmileyArray[4].Y + (AlertHandlerPlugin.ScaleY(97)-(_mSmileyArray[i].Height));
			// Fresh buttons are built on each show, so the handlers attach to new objects.
			_mSmileyArray[i].ButtonPressedEvent += new GuiButton.ButtonPressed (buttonClicked);
		}
		
		_mBackground = Resources.Load ("rateus/base") as Texture2D;
		_mBackgroundRect = new Rect (0, 0, Screen.width, AlertHandlerPlugin.ScaleY(_mBackground.height));

		_mCloseButton = new GuiButton ("rateus/exit", 421, _mBackgroundRect.y + 7, BUTTON_EXIT);
		_mCloseButton.ButtonPressedEvent += new GuiButton.ButtonPressed (buttonClicked);
		
		// Showing is signalled through AlertHandlerPlugin, and OnGUI and Update act only while its
		// dialog status is set.
		AlertHandlerPlugin.SetDialogStatus (true);
		AlertHandlerPlugin.GetInstance().generateEvent (true);
	}
	
	/// <summary>
	/// Runs the same test as ShowRateUsDialog on the count it would store, without saving it.
	/// </summary>
	public static bool IsRateUsDialogWillBeShow()
	{
		int _Count = PlayerPrefs.GetInt("RateUSCount",0);
		_Count += 1;
		if(_Count % 2 != 0||(PlayerPrefs.GetInt("GoodPlayer",0) == 0) || (PlayerPrefs.GetInt("RatedApp",0) == 1) || _mIsAlradyShown)
		{		
			return false;
		}
		
		return true;
	}
	
	public void ShowRateUsDialog ()
	{
		int _Count = PlayerPrefs.GetInt("RateUSCount",0);
		_Count += 1;
		
		// The counter is saved before the test, so it advances on every call. A stored 3 becomes 4
		// (even) and may show; a stored 4 becomes 5 (odd) and skips.
		PlayerPrefs.SetInt("RateUSCount",_Count);
		
		// The dialog shows only when the new count is even, GoodPlayer is nonzero, RatedApp is not
		// 1 and the static flag is clear.
		if(_Count % 2 != 0||(PlayerPrefs.GetInt("GoodPlayer",0) == 0) || (PlayerPrefs.GetInt("RatedApp",0) == 1) || _mIsAlradyShown)
		{
			AlertHandlerPlugin.GetInstance().generateEvent (false);
			// Setting the flag here makes every later call in this process skip as well, each
			// still firing generateEvent(false).
			_mIsAlradyShown = true;
			return;
		}
		
		_mSmileyArray[0] = new GuiButton("rateus/smilely1", 43, _mBackgroundRect.y + 161, BUTTON_SMILEY_1);
		_mSmileyArray[1] = new GuiButton("rateus/smilely2",  105, _mBackgroundRect.y + 155, BUTTON_SMILEY_2);
		_mSmileyArray[2] = new GuiButton("rateus/smilely3", 174, _mBackgroundRect.y + 144, BUTTON_SMILEY_3);
		_mSmileyArray[3] = new GuiButton("rateus/smilely4",  252, _mBackgroundRect.y + 135, BUTTON_SMILEY_4);
		_mSmileyArray[4] = new GuiButton("rateus/smilely5",  341, _mBackgroundRect.y + 121, BUTTON_SMILEY_5);
		Texture2D texture = new Texture2D (10, 10);
		
		for (int i = 0; i < 10; i++) {
			for (int j = 0; j < 10; j++) {
				texture.SetPixel (i, j, Color.black);
			}
		}
		
		texture.Apply ();
		
		if (mBlackTexture != null) Destroy (mBlackTexture);
		mBlackTexture = texture;
		_mFullScreenRect = new Rect (0, 0, Screen.width, Screen.height);
		
		float w = 0;
		for (int i = 0; i < _mSmileyArray.Length; i++)
		{
			w = w + _mSmileyArray[i].Width;
		}
		float Gap = 6;
		
		
		w = w + Gap * (_mSmileyArray.Length - 1);
		
		float x = (Screen.width - w) / 2;
		
		for (int i = 0; i < _mSmileyArray.Length; i++)
		{
			_mSmileyArray[i].X = x;
			x = x + Gap + _mSmileyArray[i].Width;
		}
		
		for (int i = 0; i < _mSmileyArray.Length; i++)
		{
			
			_mSmileyArray[i].Y = _mSmileyArray[4].Y + (AlertHandlerPlugin.ScaleY(97)-(_mSmileyArray[i].Height));
			_mSmileyArray[i].ButtonPressedEvent += new GuiButton.ButtonPressed (buttonClicked);
		}
		
		_mBackground = Resources.Load ("rateus/base") as Texture2D;
		_mBackgroundRect = new Rect (0, 0, Screen.width, AlertHandlerPlugin.ScaleY(_mBackground.height));
		
		_mCloseButton = new GuiButton ("rateus/exit", 421, _mBackgroundRect.y + 7, BUTTON_EXIT);
		_mCloseButton.ButtonPressedEvent += new GuiButton.ButtonPressed (buttonClicked);
		
		AlertHandlerPlugin.SetDialogStatus (true);
		AlertHandlerPlugin.GetInstance().generateEvent (true);
	}
	
	private void buttonClicked (int aButtonId)
	{
		switch (aButtonId)
		{
		// Exit closes; smileys 1-3 send feedback e-mail; 4-5 open the store page.
		case BUTTON_EXIT:
			
			AlertHandlerPlugin.SetDialogStatus (false);
			AlertHandlerPlugin.GetInstance().generateEvent (false);
			
			break;
		case BUTTON_SMILEY_1:
		case BUTTON_SMILEY_2:
		case BUTTON_SMILEY_3:
			// Any smiley stores RatedApp=1, so later ShowRateUsDialog calls skip.
			PlayerPrefs.SetInt("RatedApp",1);
			AlertHandlerPlugin.SetDialogStatus (false);
			AlertHandlerPlugin.GetInstance().generateEvent (false);
			AlertHandlerPlugin.GetInstance().sendEmail ();
			
			break;
		case BUTTON_SMILEY_4:
		case BUTTON_SMILEY_5:
			PlayerPrefs.SetInt("RatedApp",1);
			AlertHandlerPlugin.SetDialogStatus (false);
			AlertHandlerPlugin.GetInstance().generateEvent (false);
			AlertHandlerPlugin.GetInstance().OpenUrl (ElnonorUtilityAndroid.GetPackageName());
			break;
		}
	}
	
	public bool IsShowingRateUsDialog ()
	{
		return AlertHandlerPlugin.IsAppShowingDialog ();
	}
	
	void OnGUI ()
	{
		if (AlertHandlerPlugin.IsAppShowingDialog ()) {
			// A lower GUI.depth draws in front of GUI with a higher depth.
			GUI.depth = 1;
			
			Color _blackColor = new Color(0, 0, 0, 0.7f);
			GUI.color = _blackColor;
			// The 10x10 black texture is stretched over the screen, and its 0.7 opacity comes from
			// GUI.color.
			GUI.DrawTexture (_mFullScreenRect, mBlackTexture);
			GUI.color = new Color (255, 255, 255, 1);
			
			GUI.DrawTexture (_mBackgroundRect, _mBackground);
			
			_mCloseButton.OnGui ();
			
			for (int i = 0; i < 5; i++)
			{
				_mSmileyArray[i].OnGui ();
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		
		// Buttons poll input only when at least one touch is down and the dialog is showing.
		if ((Input.touchCount > 0) && (AlertHandlerPlugin.IsAppShowingDialog ())) {
			
			_mCloseButton.HandleInput ();
			
			
			for (int i = 0; i < _mSmileyArray.Length; i++)
			{
				_mSmileyArray[i].HandleInput ();
			}
		}
		
		// Back closes the dialog while one is showing.
		if (Input.GetKeyDown (KeyCode.Escape) && AlertHandlerPlugin.IsAppShowingDialog ())
		{
			AlertHandlerPlugin.SetDialogStatus (false);
			AlertHandlerPlugin.GetInstance().generateEvent (false);
		}
	}
}
