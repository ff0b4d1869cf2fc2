/*
 * Shows a full-screen score-submission popup, drawn with immediate-mode GUI while the static
 * isSubmitScorePopupIsOpen flag is set. The player edits a name with the on-screen keyboard and
 * picks a country from a scrolling list built from a comma-separated text asset. Start loads
 * textures, lays out rectangles and buttons, and restores the name and country from PlayerPrefs;
 * every button reports to ButtonClicked. Submitting sends the score in a web request, and
 * ShowingMsg turns the reply into the alert text. Flags are fetched in two requests: the first
 * returns an image address, the second loads its pixels into the flag texture. Update handles
 * input and OnGUI draws, both switching on the same two panel flags.
 */
using UnityEngine;
using System.Collections;

public class SubmitScore : MonoBehaviour
{
	/// <summary>
	/// Ids given to each GuiButton and handed back to ButtonClicked, which switches on them, so
	/// they must stay distinct.
	/// </summary>
	private const int BUTTON_ID_EDITNAME = 1;
	private const int BUTTON_ID_EDITCOUNTRY = 2;
	private const int BUTTON_ID_SUBMIT = 3;
	private const int BUTTON_ID_OK = 4;

	/// <summary>
	/// Its text is split on commas into the country list in Start, so it must be assigned in the
	/// inspector.
	/// </summary>
	[SerializeField] TextAsset _TextAsset;

	[SerializeField]
	GUISkin _GuiSkin;

	Texture2D _TextureBg;
	Texture2D _TexturePopup;
	Texture2D _TextureFlagThumb;
	Texture2D _TextureAlertPopup;
	/// <summary>
	/// Start points this at the thumbnail texture object, so a downloaded flag is loaded into that
	/// same object and then drawn in the flag slot.
	/// </summary>
	Texture2D _TextureFlag;

	Rect _RectPopup;
	Rect _RectFlag;
	Rect _RectAlertPopup;

	/// <summary>
	/// Together these pick the panel that Update and OnGUI handle: the country list when
	/// _isCountryListShowing is set, otherwise the alert when _isAlerShowing is set, otherwise the
	/// name and country form.
	/// </summary>
	bool _isCountryListShowing = false;
	bool _isAlerShowing = false;

	int _ScreenWidth;
	int _ScreenHeight;

	/// <summary>
	/// "Not Found" is the placeholder; submission is refused while the name still equals it.
	/// </summary>
	string mPlayerName = "Not Found";
	string mCountryName = "Not Found";

	GuiButton mButtonEditName;
	GuiButton mButtonEditCountry;
	GuiButton mButtonSubmit;
	GuiButton mButtonOk;

	/// <summary>
	/// While this keyboard is active ButtonClicked ignores every button, and OnGUI copies its text
	/// into mPlayerName on each pass.
	/// </summary>
	TouchScreenKeyboard keyboardName;

	GUIStyle FontScore;
	GUIStyle FontLabel;

	Vector2 _ScrollPosition = Vector2.zero;

	string[] _CountryList;
	string _TextAssetString = null;





	string _FlagPageUrl = "http://www.scoreserver.example/CountryFlag/Getflag.aspx?country=";
	string _AlertMessege = "Unable to establish connection. Please try again!";

	/// <summary>
	/// Font sizes scale with screen width against a 480-pixel reference, using integer math: at
	/// width 720 the score font is 25*720/480 = 37. Both popups are centred on screen using their
	/// texture sizes scaled by ScaleX and ScaleY, so those textures must have loaded.
	/// </summary>
	void Start ()
	{
		_ScreenWidth = Screen.width;
		_ScreenHeight = Screen.height;
		LoadTexture ();
		_TextureFlag = _TextureFlagThumb;
		FontScore = new GUIStyle ();
		FontScore.fontSize = 25 * _ScreenWidth / 480;

		FontLabel = new GUIStyle ();
		FontLabel.fontSize = 21 * _ScreenWidth / 480;
		float width, height;
		width = ScaleX (_TexturePopup.width);
		height = ScaleY (_TexturePopup.height);
		_RectPopup = new Rect (
			(_ScreenWidth - (width)) / 2,
			(_ScreenHeight - (height)) / 2, 
			width, 
			height);

		width = ScaleX (_TextureAlertPopup.width);
		height = ScaleY (_TextureAlertPopup.height);
		_RectAlertPopup = new Rect (
			(_ScreenWidth - (width)) / 2,
			(_ScreenHeight - (height)) / 2, 
			width, 
			height);
		mButtonEditName = new GuiButton ("SubmitPopUp/edit", 15, 284, BUTTON_ID_EDITNAME);

		mButtonEditCountry = new GuiButton ("SubmitPopUp/edit", 15, 416, BUTTON_ID_EDITCOUNTRY);

		mButtonSubmit = new GuiButton ("SubmitPopUp/submit", 104, 506, BUTTON_ID_SUBMIT);

		// The OK button's X and Y are computed after construction: it sits 18 scaled units above
		// the bottom edge of the alert popup. The submit button's X is likewise replaced so that
		// it is centred horizontally.
		mButtonOk = new GuiButton ("SubmitPopUp/ok", 0, 0, BUTTON_ID_OK);
		mButtonOk.Y = (_RectAlertPopup.y + _RectAlertPopup.height) - mButtonOk.Height - ScaleY (18f);
		mButtonOk.X = ((_ScreenWidth - mButtonOk.Width)) / 2;
		mButtonSubmit.X = (_ScreenWidth - mButtonSubmit.Width) / 2;
		mButtonEditName.ButtonPressedEvent += new GuiButton.ButtonPressed (ButtonClicked);
		mButtonEditCountry.ButtonPressedEvent += new GuiButton.ButtonPressed (ButtonClicked);
		mButtonSubmit.ButtonPressedEvent += new GuiButton.ButtonPressed (ButtonClicked);
		mButtonOk.ButtonPressedEvent += new GuiButton.ButtonPressed (ButtonClicked);


		// A 1x1 black pixel stretched over the whole screen as a backdrop; Apply is needed for
		// SetPixel to take effect when drawn.
		blackTexture = new Texture2D (1, 1);
		blackTexture.SetPixel (0, 0, Color.black);
		blackTexture.Apply ();
		_TextAssetString = _TextAsset.text;
		GetAllCountryList ();
		// The scroll content is one 60-unit row per country, matching the row spacing in OnGUI;
		// for example, 200 countries on an 800-high screen give a height of 12000.
		_RectScrollPosition = new Rect (0, 0, _ScreenWidth, _ScreenHeight);
		//60 is height of rows
		_RectScrollView = new Rect (0, 0, _ScreenWidth, (_CountryList.Length * (ScaleY (60))));

		// A saved country goes straight to the flag lookup; without one, the server is first asked
		// for a country name, which is then saved and used for the flag.
		if (PlayerPrefs.HasKey ("PlayerName")) {
			mPlayerName = PlayerPrefs.GetString ("PlayerName");
		} else {
			mPlayerName = "Not Found";
		}
		if (PlayerPrefs.HasKey ("Country")) {
			mCountryName = PlayerPrefs.GetString ("Country");
			GetFlagfromServer ();
		} else {
			mCountryName = "Not Found";
			GetCountryNameFromSever ();
		}

		// The flag box is given in reference units; on a 960x1600 screen it becomes x 996, y 460,
		// size 180x140.
		_RectFlag = new Rect (ScaleX (498), ScaleY (230), ScaleX (90), ScaleY (70));

	}

	/// <summary>
	/// Resources.Load gives null for a missing path, and the as-cast keeps that null. Start reads
	/// the sizes of the popup and alert textures, so those two paths must exist.
	/// </summary>
	private void LoadTexture ()
	{
		_TextureBg = (Resources.Load ("mainMenu/menu-bg") as Texture2D);
		_TexturePopup = (Resources.Load ("SubmitPopUp/popup") as Texture2D);
		_TextureFlagThumb = (Resources.Load ("SubmitPopUp/thumbnail") as Texture2D);
		_TextureAlertPopup = (Resources.Load ("SubmitPopUp/Alert") as Texture2D);
	}

	void GetAllCountryList ()
	{
		// Split keeps empty entries, so a trailing or doubled comma yields an empty row in the
		// list.
		_CountryList = _TextAssetString.Split (',');
	}

	/// <summary>
	/// The early return stops any button from acting while the keyboard is open, so a second
	/// keyboard cannot be started mid-edit.
	/// </summary>
	void ButtonClicked (int id)
	{
		if (keyboardName != null && (keyboardName.active == true)) {
			return;
		}
		switch (id) {
		case BUTTON_ID_EDITNAME:
			// The name is cleared so the keyboard opens blank; the typed text flows back through
			// OnGUI.
			mPlayerName = "";
			keyboardName = TouchScreenKeyboard.Open (mPlayerName);
			if (mPlayerName.Length > 10) {
				mPlayerName = mPlayerName.Substring (0, 10) + "..";
			}
			break;
		case BUTTON_ID_EDITCOUNTRY:
			_isCountryListShowing = true;
			break;
		case BUTTON_ID_SUBMIT:
			// Mode 3 uses mScoreInf and every other mode uses mScore. Nothing is sent unless that
			// score is positive and the name is non-empty and not the placeholder.
			if (((GameModel.mGameModeId != 3) && (GameModel.mScore > 0)) || (((GameModel.mGameModeId == 3) && (GameModel.mScoreInf > 0)))) {
				if (mPlayerName != null && (mPlayerName.CompareTo("Not Found")!=0) && (System.String.IsNullOrEmpty (mPlayerName) == false)) {
					// Spaces are sent as underscores; RemoveSpaceAndOtherSymbol turns underscores
					// back into spaces when the reply is shown.
					string _Name = mPlayerName.Replace (' ', '_');
					string _Country = mCountryName.Replace (' ', '_');
				

					int _score = GameModel.mScore;
					if (GameModel.mGameModeId == 3) {
						_score = GameModel.mScoreInf;
					}
					// Each parameter is appended with a leading '&', so the base link from
					// ScoreScene.GetScoreLink is expected to already carry a query.
					string _Link = ScoreScene.GetScoreLink () + "&Name=" + _Name + "&Country=" + _Country + "&Score=" + _score;

					WWW www = new WWW (_Link);
					StartCoroutine (WaitForRequest (www));
				}
			}
			break;
		case BUTTON_ID_OK:
			// OK sets mSaveScore, moves the game to its game-over state, and closes both the alert
			// and the popup.
			GameModel.mSaveScore = true;
			GameModel._GameState = GameModel.GameState.GameStateGameOver;
			_isAlerShowing = false;
			isSubmitScorePopupIsOpen = false;
			break;
		}
	}

	/// <summary>
	/// On success the reply is parsed into a message; on error ShowingMsg gets null and leaves the
	/// connection-failure text. In both cases the alert panel is shown afterwards.
	/// </summary>
	IEnumerator WaitForRequest (WWW www)
	{
		yield return www;
		if (www.error == null) {
			string str = www.text;
			
			ShowingMsg (str);
			print ("WWW Ok!: " + www.text);
		} else {
			print ("WWW Error: " + www.error);
			ShowingMsg (null);
		}
		print (www.isDone);
		www.Dispose ();
		_isAlerShowing = true;
	}

	/// <summary>
	/// The reply loses its last five characters and is then split on '#' into name, country, score
	/// and rank. For example, "Ann#India#120#0xxxxx" becomes rank 0. A reply shorter than five
	/// characters, one with fewer than four fields, or a non-numeric rank throws.
	/// </summary>
	void ShowingMsg (string str)
	{
		string _alertText = "Connection failure";
		// The message is reset to the connection-failure text first, so a null reply leaves this
		// text showing.
		_AlertMessege = "Unable to establish connection.\n\n Please try again!";
		if (str != null) {
			str = str.Remove ((str.Length - 5), 5);
			string[] userArray = str.Split ("#" [0]);

			string mName = userArray [0];
			string mCountry = userArray [1];
			string mScore = userArray [2];
			string mRank = userArray [3];

			if (mName.Length > 7) {
				mName = mName.Substring (0, 7) + "..";
			}
			if (mCountry.Length > 15) {
				mCountry = mCountry.Substring (0, 15) + "..";
			}
			print ("mName" + mName + "mCountry" + mCountry + "mScore" + mScore + "mRank" + mRank);

			// Rank 1 means the returned entry holds the top score. Rank 0 shows another player's
			// name and score as the one to beat. Any other rank gets the top-10 message built from
			// the local player's name.
			int Rank = int.Parse (mRank);
			if (Rank == 1) {
				_alertText = "Congratulations";
				// These country values are treated as "no real country", so the message leaves the
				// country out.
				if (mCountry == "other" || mCountry == "Not Found" || mCountry == "OTHER" || mCountry =="Other") {
					_AlertMessege = "Hello! \n\n" + (maxString12 (RemoveSpaceAndOtherSymbol (FirstCharToUpper (mName)))) + "! you have highest\n\nscore in the World.";
				} else {
					_AlertMessege = "Hello \n\n" + (maxString12 (RemoveSpaceAndOtherSymbol (FirstCharToUpper (mName)))) + "! you made your country\n( " + RemoveSpaceAndOtherSymbol (mCountry) + " ) proud since \nyou have highest\nscore in the World.";
				}
			} else if (Rank == 0) {
				_alertText = "Try again";
				if (mCountry == "other" || mCountry == "Not Found" || mCountry == "OTHER" || mCountry =="Other") {
					_AlertMessege = (maxString12 (RemoveSpaceAndOtherSymbol (FirstCharToUpper (mName)))) + " has highest score " + mScore + ".\nNow its your turn :)";

				} else {
					_AlertMessege = "Hello! \n\n" + (maxString12 (RemoveSpaceAndOtherSymbol (FirstCharToUpper (mPlayerName)))) + " ,\n" + RemoveSpaceAndOtherSymbol (FirstCharToUpper (mName)) + " from " + RemoveSpaceAndOtherSymbol (mCountry) + "\nhas highest score " + mScore + ".\nNow its your turn :)";
				}
			} else {
				_alertText = "Congratulations";
				_AlertMessege = "Hello! \n\n" + (maxString12 (RemoveSpaceAndOtherSymbol (FirstCharToUpper (mPlayerName)))) + "! You are among\nthe top 10 scorers in the world :)";
			}
		}
	}

	void ShowingAlert()
	{
		string _alertText = "Connection failure";
		_alertText = "Try again";
		_AlertMessege = "Score not sholud be  0.\n\n Please try again!";
	}


	/// <summary>
	/// Cuts to 12 characters plus "..", so a 15-character name comes out 14 characters long.
	/// </summary>
	string maxString12 (string str)
	{
		if (str.Length > 12) {
			return str.Substring (0, 12) + "..";
		} else {
			return str;
		}
	}

	/// <summary>
	/// Turns both '#' and '_' into spaces for display, undoing the underscores used in requests.
	/// </summary>
	string RemoveSpaceAndOtherSymbol (string str)
	{
		str = str.Replace ('#', ' ');
		return str = str.Replace ('_', ' ');
	}

	/// <summary>
	/// Only the first character is upper-cased; null or empty input returns the placeholder "Not
	/// Found".
	/// </summary>
	string FirstCharToUpper (string input)
	{
		if (string.IsNullOrEmpty (input))
			return "Not Found";
		else
			return input.Substring (0, 1).ToString ().ToUpper () + input.Substring (1, input.Length - 1);
	}

	/// <summary>
	/// Static so other code can open the popup; while it is false, OnGUI and Update do nothing.
	/// </summary>
	public static bool isSubmitScorePopupIsOpen = false;
	//DrawingStuff
	Texture2D blackTexture;
	Rect _RectScrollPosition;
	Rect _RectScrollView;
	/// <summary>
	/// Draws in layers: a black backdrop, then either the country list, or the menu background and
	/// a second black layer at 30% alpha under the form or alert. The earlier colour is restored so
	/// later widgets draw opaque.
	/// </summary>
	void OnGUI ()
	{
		if (isSubmitScorePopupIsOpen==true) {
			GUI.DrawTexture (new Rect (0, 0, _ScreenWidth, _ScreenHeight), blackTexture);
			if (_isCountryListShowing == false) {
				Color c = GUI.color;
				GUI.color = new Color (c.r, c.g, c.b, 0.3f);
				GUI.DrawTexture (new Rect (0, 0, _ScreenWidth, _ScreenHeight), _TextureBg);
				GUI.DrawTexture (new Rect (0, 0, _ScreenWidth, _ScreenHeight), blackTexture);
				GUI.color = c;
				if (_isAlerShowing == false) {
					GUI.DrawTexture (_RectPopup, _TexturePopup);
	
					mButtonSubmit.OnGui ();

					// The keyboard text is copied and saved to PlayerPrefs on every GUI pass, so
					// the name persists as it is typed.
					if (keyboardName != null) {
						mPlayerName = keyboardName.text;
						PlayerPrefs.SetString ("PlayerName", mPlayerName);
	
					}

					GUI.DrawTexture (_RectFlag, _TextureFlag);
	
					GUI.Label (new Rect (ScaleX (45), ScaleY (295), ScaleX (400), ScaleY (60)), "<color=White>" + mPlayerName + "</color>", FontScore);
					// Long country names are cut to 15 characters plus "..".
					GUI.Label (new Rect (ScaleX (45), ScaleY (427), ScaleX (400), ScaleY (60)), "<color=White>" + (mCountryName.Length > 15 ? mCountryName.Substring (0, 15) + ".." : mCountryName) + "</color>", FontScore);
				} else {
					GUI.DrawTexture (_RectAlertPopup, _TextureAlertPopup);
					GUI.Label (new Rect (_RectAlertPopup.x + ScaleX (40), _RectAlertPopup.y + ScaleY (70), ScaleX (200), ScaleY (60)), "<color=White>" + _AlertMessege + "</color>", FontLabel);
					mButtonOk.OnGui ();
				}
			} else {
				// Buttons are 25 units tall and spaced 60 units apart, matching the content height
				// set in Start. Picking one saves the country, closes the list and starts a flag
				// fetch.
				float buttonPositionOnY = 0;
				_ScrollPosition = GUI.BeginScrollView (_RectScrollPosition, _ScrollPosition, _RectScrollView);
				for (int i = 0; i < _CountryList.Length; i++) {

					if (GUI.Button (new Rect (0, buttonPositionOnY, _ScreenWidth, ScaleY (25)), "<color=white>" + _CountryList [i] + "</color>", FontScore)) {
						mCountryName = _CountryList [i];
				
						_isCountryListShowing = false;
						PlayerPrefs.SetString ("Country", mCountryName);
						GetFlagfromServer ();
					}
					buttonPositionOnY += ScaleY (60);
				}
				GUI.EndScrollView ();
			
			}


		}
	}

	/// <summary>
	/// Only the visible panel's buttons get input. Escape closes the whole popup from the form or
	/// the alert, but from the country list it only closes the list; all three paths set
	/// mSaveScore.
	/// </summary>
	void Update ()
	{
		if (isSubmitScorePopupIsOpen == true) {

			if (_isCountryListShowing == false) {
				if (_isAlerShowing == false) {
					mButtonEditName.HandleInput ();
					mButtonEditCountry.HandleInput ();
					mButtonSubmit.HandleInput ();
					if (Input.GetKeyDown (KeyCode.Escape)) {
						isSubmitScorePopupIsOpen = false;
						GameModel.mSaveScore = true;
					}
				} else {
					mButtonOk.HandleInput ();
					if (Input.GetKeyDown (KeyCode.Escape)) {
						GameModel.mSaveScore = true;
						isSubmitScorePopupIsOpen = false;
					}
				}
			} else {
				if (Input.GetKeyDown (KeyCode.Escape)) {
					GameModel.mSaveScore = true;
					_isCountryListShowing = false;
				}

				if (Input.touchCount > 0) {

					// Store the first touch detected.
					Touch touch = Input.GetTouch (0);
					Vector2 position;
					// Touch y is flipped because screen coordinates start at the bottom while GUI
					// coordinates start at the top.
					position = new Vector2 (touch.position.x, (Screen.height - touch.position.y));
					switch (touch.phase) {
					case TouchPhase.Began:
						break;
					case TouchPhase.Moved:

						// Get movement of the finger since last frame
						float framesPerSecond = Time.deltaTime / touch.deltaTime;
						if (framesPerSecond == 0 || float.IsNaN (framesPerSecond) || float.IsInfinity (framesPerSecond)) {
							framesPerSecond = 1;
						}
				
						Vector2 newPosition = (touch.deltaPosition) * framesPerSecond;
						_ScrollPosition.y += newPosition.y;
						break;
					}

				}

			
			}

		}
	}

	/// <summary>
	/// First step of the flag fetch: the country name, with '#' and spaces turned into underscores,
	/// is appended to the lookup address. The reply text is treated as an image address by the next
	/// step.
	/// </summary>
	void GetFlagfromServer ()
	{
		string _flagLinkPageUrl = _FlagPageUrl + RemoveSpace (mCountryName);
		WWW www = new WWW (_flagLinkPageUrl.Trim ());
		StartCoroutine (WaitForRequestFlagLink (www));
	}

	string RemoveSpace (string str)
	{
		str = str.Replace ('#', '_');
		str = str.Replace ('#', '_');
		return str = str.Replace (' ', '_');
	}

	IEnumerator WaitForRequestFlagLink (WWW www)
	{
		
		yield return www;
		// check for errors
		if (www.error == null) {
			string str = www.text;
			// The response body is handed on as the image address for the second request.
			GetFlagTextureFromServer (str);
			print ("WWW Ok!: " + www.text);
		} else {
			print ("WWW Error: " + www.error);
		}
		www.Dispose ();
	}

	void GetFlagTextureFromServer (string str)
	{
		WWW www = new WWW (str.Trim ());
		
		StartCoroutine (WaitForRequestFlagTexture (www));
	}

	/// <summary>
	/// The image is written into _TextureFlag, which shares its object with the thumbnail, so the
	/// form shows the new flag on its next pass.
	/// </summary>
	IEnumerator WaitForRequestFlagTexture (WWW www)
	{
		yield return www;
		// check for errors
		if (www.error == null) {
			www.LoadImageIntoTexture (_TextureFlag);
			print ("WWW Ok!: " + www.text);
		} else {
			print ("WWW Error: " + www.error);
		}    
		www.Dispose ();
	}

	/// <summary>
	/// Used only when no country is saved; the reply text becomes the country name unchanged, is
	/// saved, and then drives the flag lookup.
	/// </summary>
	void GetCountryNameFromSever ()
	{
		string _getCountryPageUrl_URL = "http://scoreserver.example/score/TopTenScore.aspx?ScoreModule=1";
		WWW www = new WWW (_getCountryPageUrl_URL);
		StartCoroutine (WaitForCountry (www));
	}

	IEnumerator WaitForCountry (WWW www)
	{
		yield return www;
		// check for errors
		if (www.error == null) {
			string str = www.text;
			mCountryName = str;
			PlayerPrefs.SetString ("Country", mCountryName);
			GetFlagfromServer ();
			print ("WWW Ok!: " + www.text);
		} else {
			print ("WWW Error: " + www.error);
		}
		www.Dispose ();
	}

	/// <summary>
	/// Equivalent to x*Screen.width/480, so at width 720 an input of 100 gives 150; ScaleY does the
	/// same against 800, so at height 1280 an input of 60 gives 96.
	/// </summary>
	float ScaleX (float x)
	{
		float percentX = ((Screen.width) - 480f) / (480f) * 100;
		float factorX = x * ((percentX)) / 100;
		return x + factorX;
	}

	float ScaleY (float y)
	{
		float percentY = ((Screen.height) - 800f) / (800f) * 100;
		float factorY = y * ((percentY)) / 100;
		return y + factorY;
	}
}
