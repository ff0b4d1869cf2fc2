/*
 * Shows the game-over screen with Unity's immediate-mode GUI: background, title, score art, up to
 * three buttons, labels for a fetched top record, this round's score, the stored best and coins.
 * Start lays out every rect and starts a coroutine that downloads a score text.
 * GetAllNameScoreAndCountry parses that text and sets _isAllScoreGot, which Update turns into one
 * flag request whose reply is itself the flag image's address. Update and OnGUI hold back while
 * the full-frame ad shows, and nothing is drawn or handled while the submit popup is open. Buttons
 * report ids to ButtonClicked, which opens the submit popup, replays through static GamePlay
 * state, or shows the rate-us dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameOver : MonoBehaviour
{
     /// <summary>
     /// Button ids match the 1-based ids given in Start, where button i gets id i + 1 and texture
     /// "over/(i+1)".
     /// </summary>
     private const int RATEUS_ID = 3;
    private const int REPLAY_ID = 2;
    private const int SUBMIT_ID = 1;
	 public static String test = "GameOver........";
    private Texture2D mTexture;
    private Texture2D mTextureOver;
    private Texture2D mTextureTitle;
    private Texture2D mTextureScore;
    private Rect mRectScore;
    private Rect mRectTitle;
    private Rect mRect;
    /// <summary>
    /// Index 0 is the submit button and is drawn and polled only when GameModel.mScore is above
    /// zero.
    /// </summary>
    private GuiButton[] mButton = new GuiButton[3];
    private int mFrameCounter;
    private Texture2D[] mPTexture;
    private string _GlobalName = "Not Found";
    private string _GlobalScore = "00";
    private string _GlobalCountry = "Not Found";
    /// <summary>
    /// Set once the score text has been parsed; together with _isFlagGet it makes Update start the
    /// flag request only once.
    /// </summary>
    private bool _isAllScoreGot;
	private bool _isFlagGet;
	private Texture2D mFlagThumbnail;
	private string _FlagPageUrl = "http://flags.example/CountryFlag/Getflag.aspx?country=";
	private Rect _RectFlag;
	private int _LocalTopScore;
	private UnityEngine.Object[] mPart;
	private RateusPopup _RateUsPopup;
	[SerializeField]
	private GUISkin _GuiSkin;
	private GUIStyle FontScore;
	private int _LocalTopSore;
	private BannerAddImp _BannerAddImp;
	private AddFullFrame _AddFrame;
	private AudioPlayer _AudioPlayer;
	private bool _IsPlayingSound;
	private int mCoinCounter;
	// Use this for initialization
	void Start()
	{
		 FontScore = new GUIStyle();
		// Font size scales from 22 at a 480-pixel width; at 720 wide, 22*720/480 gives 33, using
		// integer division.
		FontScore.fontSize = (22 * Screen.width) / 480;
		 // The best score is stored per mode under "<modeId>Score".
		 _LocalTopScore = PlayerPrefs.GetInt(GameModel.mGameModeId + "Score", 0);
	   
		// Mode 2 gets its own title art; for that mode the best score key read above is "2Score".
		if (GameModel.mGameModeId == 2)
		{
			mTextureTitle = Resources.Load<Texture2D>("over/timeOverTitle");
		}
		else
		{
			mTextureTitle = Resources.Load<Texture2D>("over/OverTitle");
		}
		// Centres the scaled title horizontally at design y 100.
		mRectTitle = new Rect(((Screen.width - ScaleX(mTextureTitle.width))) / 2, ScaleY(100), ScaleX(mTextureTitle.width), ScaleY(mTextureTitle.height));
       
		//Texture for backround
		mTexture = Resources.Load<Texture2D>("mainMenu/menu-bg");
		mRect = new Rect(0, 0, Screen.width, Screen.height);
		_RectFlag = new Rect((ScaleX(360)), (ScaleY(495)), (ScaleX(84)), (ScaleY(84)));
		//Button
		_RateUsPopup = new RateusPopup();

		// Buttons start a quarter of the way down and step by 9% of the height; at 800 high they
		// sit at y 200, 272 and 344, all at x 0.
		int y = (Screen.height * 25) / 100;
		int x = (Screen.width * 5) / 100;
		for (int i = 0; i < mButton.Length; i++)
		{

			mButton[i] = new GuiButton("over/" + (i + 1), 0, 0, i + 1);
			mButton[i].ButtonPressedEvent += ButtonClicked;
			mButton[i].X = 0;
			mButton[i].Y = (y);
			y += (Screen.height * 9)/100;

		}



		mTextureScore = Resources.Load<Texture2D>("over/Score");

		mRectScore = new Rect(((Screen.width - ScaleX(mTextureScore.width))) / 2, (Screen.height * 59) / 100, (ScaleX(mTextureScore.width)), ScaleY((mTextureScore.height)));

		mCoinCounter = GameModel.mCoinCounter;

		// The banner is shown on entry; Replay and the rate-us event hide it later.
		InitializeAddHandler._GoogleBannerTopAd.ShowGoogleBannerAdd();
		_AddFrame = GetComponent<AddFullFrame>();
		_BannerAddImp = GetComponent<BannerAddImp>();
		// Starts the score download; its result arrives on a later frame through WaitForRequest.
		GetSCoreData();
		GameObject _AudioObj = GameObject.FindGameObjectWithTag("AudioPlayer");
		_AudioPlayer = _AudioObj.GetComponent<AudioPlayer>();

	}

	private void Update()
	{
		// Starts the flag request on the first frame after parsing finishes, and only that once.
		if (_isAllScoreGot && !_isFlagGet)
		{

			_isFlagGet = true;
			GetFlagfromServer();
		}
		// While the full-frame ad is up, only Escape is read, and it stops the ad fetch; otherwise
		// sound 0 plays once and the buttons get input.
		if (!_AddFrame.isSHowingFrameAdd)//check for the frame add from server
		{
			if (!_IsPlayingSound)
			{
				_AudioPlayer.PlaySound(0);
				_IsPlayingSound = true;
			}
			HandleInput();
		}
		else
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				_AddFrame.StopFetchingAdd();
			}
		}

	}

	private void OnGUI()
	{
		// Unity draws lower depth values on top, so while a native dialog shows, this screen's GUI
		// moves to depth 2, under GUI at depth 1.
		if (AlertHandlerPlugin.IsAppShowingDialog())
		{
			GUI.depth = 2;
		}
		else
		{
			GUI.depth = 1;
		}
		if (!_AddFrame.isSHowingFrameAdd)
		{
            if (!SubmitScore.isSubmitScorePopupIsOpen)
            {
                if (!_RateUsPopup.IsRateUsShow)
                {
                  
                    GUI.DrawTexture(mRect, mTexture);
				
                    GUI.DrawTexture(mRectScore, mTextureScore);

                    GUI.DrawTexture(mRectTitle, mTextureTitle);

                    for (int i = 0; i < mButton.Length; i++)
                    {
                        
                        if (i > 0)
                        {
                            mButton[i].OnGui();
                        }
                        else
                        {
                            // Submit only appears when this round scored.
                            if (GameModel.mScore > 0)
                            {
                                mButton[i].OnGui();
                            }
                        }

                    }
                    // The name is capped at 12 characters; empty values show "Not Found".
                    String _Name = FirstCharToUpper(_GlobalName);
                    _Name = maxString12(_Name);
                    String _Score = _GlobalScore;
					string _CountryName = FirstCharToUpper(_GlobalCountry);

                    GUI.Label(new Rect(ScaleX(50), ScaleY(544), ScaleX(200), ScaleY(60)), "<color=White>Name: " + _Name + "</color>", FontScore);

                    GUI.Label(new Rect(ScaleX(50), ScaleY(569), ScaleX(200), ScaleY(60)), "<color=White>Score: " + _Score + "</color>", FontScore);

					GUI.Label(new Rect(ScaleX(50), ScaleY(595), ScaleX(200), ScaleY(60)), "<color=White>Coutry: " + _CountryName + "</color>", FontScore);


					// The New and Best labels are sized with CalcSize to the padded text, e.g.
					// score 42 shows "New: 00042".
					String label = "New: " + GetTextFromInt(GameModel.mScore);
					Vector2 tempVectorNew = FontScore.CalcSize(new GUIContent(label));
					float tempXNew = ScaleX(50);
					float tempYNew = ScaleY(680);//to match design in 480 x 800(W,H)

					GUI.skin = _GuiSkin;
					GUI.Label(new Rect(tempXNew, tempYNew, tempVectorNew.x, tempVectorNew.y), "<color=white>" + label + "</color>",  FontScore);


					label = "Best: " + GetTextFromInt(_LocalTopScore);
					Vector2 tempVector = FontScore.CalcSize(new GUIContent(label));
					float tempX = ScaleX(50);
					float tempY = ScaleY(710);//to match design in 480 x 800(W,H)

					GUI.skin = _GuiSkin;
					GUI.Label(new Rect(tempX, tempY, tempVector.x, tempVector.y), "<color=white>" + label + "</color>",  FontScore);
					GUI.Label(new Rect(ScaleX(50), ScaleY(740), ScaleX(200), ScaleY(60)), "<color=White>Coins: " + GetTextFromInt(mCoinCounter) + "</color>", FontScore);
					// mFlagThumbnail stays unset until the flag download finishes; it is drawn once it has come.
					if (mFlagThumbnail != null)
					{
						GUI.DrawTexture(_RectFlag, mFlagThumbnail);
					}
					_BannerAddImp.SetXAndY(true, Screen.width, 80, true);
                }
                else
                {
                    _RateUsPopup.OnGui();
                }
            }
		}
		else
		{

			// While the frame ad shows, only the banner call runs, with false as its first
			// argument, and nothing else is drawn.
			_BannerAddImp.SetXAndY(false, Screen.width, 80, true);
		}
	}

	private void HandleInput()
	{
        if (!SubmitScore.isSubmitScorePopupIsOpen)
        {
            // A native dialog blocks all button and Escape input here.
            if (AlertHandlerPlugin.IsAppShowingDialog())
            {
                return;
            }
            if (!_RateUsPopup.IsRateUsShow)
            {

                for (int i = 0; i < mButton.Length; i++)
                {
                    if (i > 0)
                    {
                        mButton[i].HandleInput();
                    }
                    else
                    {
                        if (GameModel.mScore > 0)
                        {
                            mButton[i].HandleInput();
                        }
                    }
                }
                // Escape resets the target wire and notification flag before returning to the
                // GameOption scene.
                if (Input.GetKeyDown(KeyCode.Escape))
                {
					//in ideal condition,this condition may not get satisfied
                    GamePlay.mTargetWire = 0;
                    GamePlay.mIsNotified = false;
                    Application.LoadLevel("GameOption");
                }
            }
            else
            {
                _RateUsPopup.HandleInput();
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    // Here Escape closes the rate-us popup instead of leaving the screen.
                    _RateUsPopup.IsRateUsShow = false;
                }
            }
        }
	}

	private void ButtonClicked(int aId)
	{
		switch (aId)
		{
            case SUBMIT_ID:
            test = "HHHHHHHHHHHHHHHHHHHHHHHHHHHHHHHHHHHHHHHHHHHHHHHHHHHHHHHHHHHHHH";
                    // This static flag is what stops drawing and input on this screen while the
                    // submit popup is open.
                    SubmitScore.isSubmitScorePopupIsOpen = true; // popup for submit score

                break;
			case REPLAY_ID:
				InitializeAddHandler._GoogleBannerTopAd.HideGoogleBanner();
				Replay();

				break;
			case RATEUS_ID:
				RateUsDropDown _RateUs = base.gameObject.GetComponent<RateUsDropDown>();
				// Removed before it is added, so repeated clicks keep one handler; OnDestroy removes it.
				AlertHandlerPlugin._mRateUsDialogEvent -= rateUsDialogEvent;
				AlertHandlerPlugin._mRateUsDialogEvent += rateUsDialogEvent;
				_RateUs.ShowRateUsDialogFromMenu();
				break;

		}
	}
	/// <summary>
	/// Hides the top banner while the rate-us dialog is visible and shows it again when it closes.
	/// </summary>
	public void rateUsDialogEvent(bool aIsVisible)
	{
		if (aIsVisible)
		{
			InitializeAddHandler._GoogleBannerTopAd.HideGoogleBanner();
		}
		else
		{
			InitializeAddHandler._GoogleBannerTopAd.ShowGoogleBannerAdd();
		}
	}
	/// <summary>
	/// Unsubscribes from the static event so it no longer calls into this destroyed component.
	/// </summary>
	void OnDestroy()
	{
		AlertHandlerPlugin._mRateUsDialogEvent -= rateUsDialogEvent;
	}
	public void Replay()
	{
		// Resets static GamePlay state to a fresh round, with three lives and a zero timer, before
		// the scene loads.
		GamePlay.mIsNotified = false;
		GamePlay.mLifeCounter = 3;
		GamePlay.mPickedWire = 0;
		GamePlay.mTimer = 0;
		//Reset the wire color
		GamePlay.changeWireColor();
		GamePlay.mTargetCompleted = false;
		Application.LoadLevel("GamePlay");
	}

	string GetTextFromInt(int score)
	{
		// Pads to five characters with leading zeros: 7 becomes "00007", 1234 becomes "01234";
		// five or more characters are left as they are.
		string finalString = string.Empty + score;
		if (finalString.Length == 1)
		{
			finalString = "0000" + finalString;
		}
		else if (finalString.Length == 2)
		{
			finalString = "000" + finalString;
		}
		else if (finalString.Length == 3)
		{
			finalString = "00" + finalString;
		}
		else if (finalString.Length == 4)
		{
			finalString = "0" + finalString;
		}
		return finalString;
	}

	private void GetSCoreData()
	{
		WWW www = new WWW(ScoreScene.GetScoreLink());
		StartCoroutine(WaitForRequest(www));
	}

	IEnumerator WaitForRequest(WWW www)
	{
		// Yielding the WWW waits until the download ends; on error the default name, score and
		// country stay shown.
		yield return www;
		
		
		if (www.error == null)
		{
            string Score;
            Score = www.text;
			Debug.Log("WWW Ok!: " + www.text);
			GetAllNameScoreAndCountry(Score);
		}
		else
		{
			Debug.Log("WWW Error: " + www.error);
		}
		Debug.Log(www.isDone);
		www.Dispose();
	}

	private void GetFlagfromServer()
	{
		// An empty country ends here and clears _isAllScoreGot; _isFlagGet stays true, so Update
		// does not retry.
		if(String.IsNullOrEmpty (_GlobalCountry))
		{
			_isAllScoreGot = false;
			return;
		}
		// Spaces become underscores and the elapsed time is appended as count, so each request
		// carries a different query string; an unparsed country sends "Not_Found".
		string url = _FlagPageUrl + RemoveSpace(_GlobalCountry)+"&count="+ Time.time ;
		WWW www = new WWW(url.Trim());
		StartCoroutine(WaitForRequestFlagLink(www));
		
	}
	private String RemoveSpace(String str)
	{
		// E.g. "Some Land" becomes "Some_Land", the reverse of the parser's underscore-to-space
		// step.
		string result = str.Replace('#', '_');
		result = result.Replace('#','_');
		result = result.Replace(' ', '_');
		return result;
	}

	IEnumerator WaitForRequestFlagLink(WWW www)
	{
		yield return www;

		if (www.error == null)
		{
			// The reply body is taken as the image address, fetched by a second request.
			string _URL = www.text;
			GetFlagTextureFromServer(_URL);
		}
		else
		{
			Debug.Log("WWW Error: " + www.error);
		}
		www.Dispose();

	}

	private void GetFlagTextureFromServer(String str)
	{
		WWW www = new WWW(str.Trim());
		StartCoroutine(WaitForRequestFlagTexture(www));
	}

	IEnumerator WaitForRequestFlagTexture(WWW www)
	{
		yield return www;

		if (www.error == null)
		{
			// Once set, OnGUI draws this texture in _RectFlag.
			mFlagThumbnail = www.texture;			 	
		}
		else
		{
			Debug.Log("WWW Error: " + www.error);
		}
		www.Dispose();


	}

	/// <summary>
	/// Reads the first record of the form name#country#score&lt;br/&gt;, turning underscores in
	/// name and country into spaces: "Top_Player#Some_Land#120&lt;br/&gt;..." gives name "Top
	/// Player", country "Some Land" and score "120".
	/// </summary>
	public void GetAllNameScoreAndCountry(String str)
	{
		if (str == null)
		{
			return;
		}
		Debug.Log("Score Screen" + str);
		char[] _Data = str.ToCharArray();
		string temp = string.Empty;

		bool isNameStart = true;
		bool isCounstart = false;
		char SPECIALCHAR = '#';

		int i = 0;
		while (i < _Data.Length)
		{

			// First state: collect name characters until the first '#'.
			if (_Data[i] != SPECIALCHAR && isNameStart)
			{
				if (_Data[i] == '_')
				{
					temp += ' ';
				}
				else
				{
					temp += _Data[i];
				}
				i++;
			}
			else if (_Data[i] == SPECIALCHAR && isNameStart)
			{

				_GlobalName = temp;
                temp = string.Empty;
				isNameStart = false;
				isCounstart = true;
				i++;
			}		
			else if (_Data[i] != SPECIALCHAR && isCounstart)
			{
				if (_Data[i] == '_')
				{
					temp += ' ';
				}
				else
				{
					temp += _Data[i];
				}
				i++;
			}
			else if (_Data[i] == SPECIALCHAR && isCounstart)
			{

				// The second '#' ends the country; both flags turn false, so the score branches
				// take over.
				_GlobalCountry = temp;
				temp = string.Empty;
				isNameStart = false;
				isCounstart = false;
				i++;
			}
			else if ((!isNameStart)&&(!isCounstart) && _Data[i] != SPECIALCHAR && _Data[i] != '<' && CharAt(_Data, i + 1) != 'b' && CharAt(_Data, i + 2) != 'r' && CharAt(_Data, i + 3) != '/' && CharAt(_Data, i + 4) != '>')
			{
				// Score characters are collected while the lookahead checks pass; CharAt keeps
				// those checks inside the array.
				temp += _Data[i];

				i++;
			}
			else if (_Data[i] == '<' && CharAt(_Data, i + 1) == 'b' && CharAt(_Data, i + 2) == 'r' && CharAt(_Data, i + 3) == '/' && CharAt(_Data, i + 4) == '>')
			{
				// The first "<br/>" stores the score and stops, so later records are ignored.
				_GlobalScore = temp;
                temp = string.Empty;
				isNameStart = true;
				isCounstart = false;
				i=i+5;
				break;
			}
			else
			{
				// Any other character ends parsing early; fields not reached keep their earlier
				// values.
				break;
			}

		}
		// Set even when parsing stopped early, so the flag request still runs.
		_isAllScoreGot = true;
	}

	private static char CharAt(char[] data, int index)
	{
		// Returns '\0' for an index past the end, letting the "<br/>" lookahead run near the end
		// of the text.
		return index < data.Length ? data[index] : '\0';
	}
	string FirstCharToUpper(string input)
	{
		if (!String.IsNullOrEmpty(input))
		{
			// E.g. "some land" becomes "Some land"; only the first character changes.
			String _Capitalize = input.Substring(0, 1).ToString().ToUpper() +
					 input.Substring(1, input.Length - 1);
			return _Capitalize;
		}
		return "Not Found";
		
	}

	string ReplaceSpaceAndOtherSymbol(string str)
	{//# is converted into _ and ' ' is converted into _ ... ex. abc#gh into abc_gh and ab ab ab into ab_ab_ab
		str = str.Replace('#', '_');
		return  str = str.Replace(' ', '_');
	
	

	}
    /// <summary>
    /// Names over 12 characters keep their first 12 and get "..".
    /// </summary>
    public string maxString12(string str)
    {
        if (str.Length > 12)
        {
            // E.g. a 15-character name becomes its first 12 characters followed by "..".
            return str.Substring(0, 12) + "..";
        }
        return str;
    }

    public string maxString18(string str)
    {
        // Strings of 18 or more characters keep their first 18 and get "..".
        if (str.Length > 17)
        {
            return str.Substring(0, 18) + "..";
        }
        return str;
    }

	float ScaleX(float x)
	{
		// Scales a 480-wide design coordinate to the screen; the net result is x * Screen.width /
		// 480, so at 720 wide percent is 50 and x 100 becomes 150.
		float percent = (((Screen.width - 480) / 480.0f) * 100);
		float _Newx = (x * percent) / 100;

		return x + _Newx;
	}
	float ScaleY(float y)
	{
		// Same scaling against an 800-high design: at 1200 high, y 100 becomes 150.
		float percent = (((Screen.height - 800) / 800.0f) * 100);
		float _Newy = (y * percent) / 100;
		return y + _Newy;
	}
}
