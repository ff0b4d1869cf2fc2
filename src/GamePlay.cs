/*
 * Runs one round of a pencil-picking game as a Unity component. Start loads textures, uses
 * PlayerPrefs to rotate the promo image and the active wire pattern, and builds the round's target
 * through setGamePlan. Update runs the per-frame state, and OnGUI draws either the HUD or the
 * pause menu, as chosen by _PageIndex. A touch goes through HandleInput, which looks for the
 * collider of the object named obj plus mTopWireIndex, updates score, coins, lives and streak, and
 * sets mIsPressed. The following Update frames hide that pencil, move the index down and call
 * RelloadScene to check the target, while static fields carry round state across reloads of the
 * GamePlay scene.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GamePlay : MonoBehaviour
{
	/// <summary>
	/// Button ids passed to each GuiButton and switched on in ButtonClicked, so each value must
	/// stay distinct.
	/// </summary>
	const int RESUME_ID = 1;
	const int NEWGAME_ID = 2;
	const int RATEUS_ID = 3;
	const int BUTTON_ID_SOUND = 8;
	const int BUTTON_ID_SUBMIT = 4;
	/// <summary>
	/// While mInstructionsCount is at or below this value, the hint image shows, the top pencil
	/// blinks and misses cost no life. Start sets the count to 100 on later visits to a mode, which
	/// skips this hint phase.
	/// </summary>
	const int ALLOWED_INSTRUCTIONS = 3;
    /// <summary>
    /// Degrees per radian, used by getAngle.
    /// </summary>
    double Rad2Deg = 180/(double)Mathf.PI;
	int mTotalWires = 1;
	Texture2D mTexture,mTexturePaused,mTextureStorry,mTextureOver,mTextureTimeOver,mTextureBlack,mBlack,mTextureRed;
	Texture2D mTextureBar,mTextureInfinityBar,mTextureTarget,mTextureTitle;
	Rect mRectTitle;
	Texture2D mTextureUnlock; Rect mRectUnlock;
	Texture2D mTextureCoinBar; Rect mRectCoinBar;
	Rect mRectBar,mRectTarget,mRectOver,mRect,mRectStorry;
	bool mIsLoading = true;
	bool mIsGameLoading = true;
	GuiButton mButtonSubmit,mButtonSound,mButtonNew,mButtonResume,mButtonRateUs;
	
	GUIStyle FontScore,FontLevel;
	/// <summary>
	/// Which of the nine tagged wire patterns is active. Start takes it from PlayerPrefs "level".
	/// </summary>
	public static int selectedLevel = 1;
	public static bool _mSoundPlayCondition = true;
	int _TouchX,_TouchY;
	int mMoveCounter = 0;
	bool mIsLoaded = false;
	
	
	
	int mParticalCounter = 0;
	[SerializeField] AudioClip[] mClip;
	int mLevel = 0;
	bool _mTestMode = true;
	bool _mTimerSwitch = true;
	
	private BannerAddImp _BannerAddImp;
	
	private AudioPlayer _AudioPlayer,_AudioPlayer1;
	bool mIsGameCompleted,mIsGameOver,mIsTagetComplete;
	
	/// <summary>
	/// Seconds elapsed in the timed modes. It is static, so setGamePlan, the new-game button and
	/// Escape reset it explicitly; the scene reload does not.
	/// </summary>
	public static float mTimer;
	private RateusPopup _RateUsPopup;
	private ParticleEmitter[] _Particle;
	private PageIndex _PageIndex;
	
	/// <summary>
	/// Lives shown in the non-infinity modes. A new game sets 4 and Escape from the pause menu sets
	/// 0. Outside mode 3, a streak of 15 adds one life when there are 2 or fewer.
	/// </summary>
	public static int mLifeCounter;
	/// <summary>
	/// Pencils needed to finish the round. A value of 0, or one already reached, makes Start call
	/// setGamePlan.
	/// </summary>
	public static int mTargetWire;
	public static int mPickedWire;
	/// <summary>
	/// Correct picks since the last coin award. Every fifth one grants coins and resets this count.
	/// </summary>
	static int mWireCouter;
	/// <summary>
	/// Streak of correct picks without a miss. At 5, 10 and 15 it triggers bonuses, 15 also resets
	/// it, and a miss sets it to 0.
	/// </summary>
	static int mPickedWireSounndCounter;
	/// <summary>
	/// Stays false until the target popup has slid off after the first touch. The countdown runs,
	/// and picks are accepted, only once it is true.
	/// </summary>
	public static bool mIsNotified;
	public bool mConfirmNotification;
	public static int mTargetTime;
	/// <summary>
	/// Sprite-name number that a pencil must have to count in mode 4; changeWireColor chooses it.
	/// </summary>
	public static int mTargetColor;
	public static int mColor;
	bool mIsRefresh;
	/// <summary>
	/// Set when a round's target was met. While it is true, Start shows the completed popup instead
	/// of the target popup.
	/// </summary>
	public static bool mTargetCompleted;
	GameObject mTopMostGameObject;
	Wire[] mWireList;
	GameObject[] obj;
	GameObject mTopWire;
	GameObject mTopMostWire;
	bool mIsWrongPress = false;
	int mWrongCounter = 0;
	bool mIsPressed = false;
	/// <summary>
	/// Floating bonus popups. Update advances and drops them, and OnGUI draws them.
	/// </summary>
	public List<Bonus> mBonusList = new List<Bonus>();
	int[][] mWirePosition;
	static bool mIsFirst;
	/// <summary>
	/// Index of the current topmost pencil. Pencils are found by the name obj plus this index,
	/// which starts at 130 and drops by one per correct pick.
	/// </summary>
	int mTopWireIndex = 130;
	int mCorrectPencilPickCount;
	int mChoosenTopWireIndex;
	Texture2D _mAlertTextureForNote;
	Rect _mAlertRectForNote;
	int mSelectedLayerId;
	static bool mLevelSound1;
	bool mIsPlayedNotifySound;
	bool mIsTimeOver;
	bool mIsReadyToOver;
	int mOverCounter;
	Color m_Terrain;
	int m_TerrainWidth;
	int m_TerrainHeight;
	Ray ray;
	bool touched;
	int mTopWireSelectedIndex;
	public static string test;
	Vector2 mTouchPos = new Vector2();
	Vector2 mEndPos = new Vector2();
	enum PageIndex
	{
		GamePlay,
		GamePaused,
		Submit
	}
	
	/// <summary>
	/// Correct picks counted during the hint phase, compared against ALLOWED_INSTRUCTIONS.
	/// </summary>
	public static int mInstructionsCount;
	
	/// <summary>
	/// Per-mode flags that stay 0 until that mode is first entered in this run of the app, so only
	/// the first visit shows the hint phase.
	/// </summary>
	private static int _mMode1;
	private static int _mMode2;
	private static int _mMode3;
	private static int _mMode4;
	public static bool mTestCount;
	bool mRunLoop = true;
	/// <summary>
	/// Promo image names and their matching link ids, opened from the pause screen. Both arrays are
	/// indexed together by mPromoSelectedIndex.
	/// </summary>
	string[] mPromoArray = new string[3];
	string[] mPromoClickArray = new string[3];
	
	int mPromoSelectedIndex = 0;
	/// <summary>
	/// Builds every texture, rect and button, then picks the promo and wire pattern, loads score
	/// data and decides whether to start the blink hint. Rects use ScaleX and ScaleY, so positions
	/// are given in a 480 by 800 design space scaled to the screen.
	/// </summary>
	void Start()
	{
		_PageIndex = PageIndex.GamePlay;
		mPromoArray [0] = "promo0";
		mPromoArray [1] = "promo1";
		mPromoArray [2] = "promo2";
		
		mPromoClickArray [0] = "com.meltevo.pickawire2";
		mPromoClickArray [1] = "com.meltevo.buttonscutting";
		mPromoClickArray [2] = "com.meltevo.johnyjohny";
		GameModel.mSaveScore = false;
		
		// The enumerator object is kept so HandleInput can stop and later resume the same blink
		// loop.
		mTimerEnumerator = StartTimer();
		
		FontScore = new GUIStyle();
		// Font size scales with screen width from a 480-pixel base. At 720 pixels wide it is
		// 20*720/480 = 30.
		FontScore.fontSize = 20*Screen.width/480;
		FontLevel = new GUIStyle();
		if (GameModel.mGameModeId == 1) {
				FontLevel.fontSize = 30*Screen.width/480;
		} else {
			FontLevel.fontSize = 25*Screen.width/480;
		}
		_mHelpCounter = 0;
		_RateUsPopup = new RateusPopup();
		mTexture = Resources.Load("mainMenu/menu-bg",typeof(Texture2D)) as Texture2D;
		mTexturePaused = Resources.Load("game/bg",typeof(Texture2D)) as Texture2D;
		mTextureBlack = Resources.Load("game/blue",typeof(Texture2D)) as Texture2D;
		mBlack = Resources.Load("mainMenu/blackbg",typeof(Texture2D)) as Texture2D;
		mTextureRed = Resources.Load("game/red",typeof(Texture2D)) as Texture2D;


		// Rotates through three promo images across scene loads. The stored index is used and
		// index+1 is saved, so a stored 3 wraps to 0 and saves 1.
		mPromoSelectedIndex = PlayerPrefs.GetInt ("PromoIndex",0);

		if (mPromoSelectedIndex > 2) {
			mPromoSelectedIndex = 0;
		}
		PlayerPrefs.SetInt ("PromoIndex", mPromoSelectedIndex + 1);
		mTextureStorry  = Resources.Load("Paused/"+mPromoArray[mPromoSelectedIndex] ,typeof(Texture2D)) as Texture2D;

		
		mTextureBar = Resources.Load("game/bar",typeof(Texture2D)) as Texture2D;
		if (GameModel.mGameModeId == 1) {
			mTextureBar = Resources.Load("game/classicBar",typeof(Texture2D)) as Texture2D;
		}
		mTextureInfinityBar = Resources.Load("game/infinityBar",typeof(Texture2D)) as Texture2D;
		mTextureCoinBar = Resources.Load("game/coinBar",typeof(Texture2D)) as Texture2D;
		
		// Keeps the coin bar flush with the bottom edge of the screen.
		mRectCoinBar = new Rect(0,Screen.height-ScaleY(mTextureCoinBar.height),ScaleX(mTextureCoinBar.width), ScaleY(mTextureCoinBar.height));
		
		
		// mTargetCompleted from the previous round selects the completed popup. Otherwise mode 3
		// uses its own target image and the other modes share one.
		if (!mTargetCompleted) {
			if (GameModel.mGameModeId == 3) {
				mTextureTarget = Resources.Load("game/tpopup",typeof(Texture2D)) as Texture2D;
			} else {
				mTextureTarget = Resources.Load("game/tpopup1",typeof(Texture2D)) as Texture2D;
			}
		} else {
			mTextureTarget = Resources.Load("game/tcompleted",typeof(Texture2D)) as Texture2D;
		}

		_mAlertTextureForNote = Resources.Load("game/topmostpencil",typeof(Texture2D)) as Texture2D;
		_mAlertRectForNote = new Rect((Screen.width - AlertHandlerPlugin.ScaleX(_mAlertTextureForNote.width))/2, AlertHandlerPlugin.ScaleY(40 + 599 + 40), AlertHandlerPlugin.ScaleX(_mAlertTextureForNote.width), AlertHandlerPlugin.ScaleY(_mAlertTextureForNote.height));

		// The target popup starts beyond the right edge so that Update can slide it in toward the
		// centre.
		mRectTarget = new Rect(Screen.width+ScaleX(100), Screen.height*33/100,ScaleX(mTextureTarget.width),ScaleY(mTextureTarget.height));
		mRectBar = new Rect(0,0,Screen.width,Screen.height*6/100);
		
		mTextureOver = Resources.Load("game/over",typeof(Texture2D)) as Texture2D;
		mTextureTimeOver = Resources.Load("game/timeover",typeof(Texture2D)) as Texture2D;
		
		float width = ScaleX(mTextureOver.width);
		// The game-over image starts above the screen at design y -200. Update moves it down once
		// the round is lost.
		mRectOver = new Rect((Screen.width-width)/2,ScaleY(-200),width,ScaleY(mTextureOver.height));
		

		mRect = new Rect(0,0,Screen.width,Screen.height);
		
		mRectStorry = new Rect((Screen.width-ScaleX(mTextureStorry.width))/2, Screen.height*54/100,ScaleX(mTextureStorry.width), ScaleY(mTextureStorry.height));
		
		mTextureUnlock = Resources.Load("game/congratulation", typeof(Texture2D)) as Texture2D;
		mRectUnlock = new Rect((Screen.width - ScaleX(mTextureUnlock.width))/2, ScaleY(50), ScaleX(mTextureUnlock.width),ScaleY(mTextureUnlock.height));
		
		// Pause-menu buttons are stacked at 23, 31, 39 and 47 percent of the screen height, and
		// all of them route to ButtonClicked.
		mButtonResume = new GuiButton("Paused/1",0,0,RESUME_ID);
		mButtonResume.ButtonPressedEvent += new GuiButton.ButtonPressed (ButtonClicked);
		mButtonResume.X = 0;
		mButtonResume.Y = (Screen.height*23/100);
		
		mButtonNew = new GuiButton("Paused/2",0,0,NEWGAME_ID);
		mButtonNew.ButtonPressedEvent += new GuiButton.ButtonPressed (ButtonClicked);
		mButtonNew.X = 0;
		mButtonNew.Y = (Screen.height*31/100);
		
		mButtonRateUs = new GuiButton("Paused/3",0,0,RATEUS_ID);
		mButtonRateUs.ButtonPressedEvent += new GuiButton.ButtonPressed (ButtonClicked);
		mButtonRateUs.X = 0;
		mButtonRateUs.Y = (Screen.height*39/100);
		
		mButtonSubmit = new GuiButton("over/1",0,0,BUTTON_ID_SUBMIT);
		mButtonSubmit.ButtonPressedEvent += new GuiButton.ButtonPressed (ButtonClicked);
		mButtonSubmit.X = 0;
		mButtonSubmit.Y = (Screen.height*47/100);
		
		if (GameModel._isSoundEnabled) {
			mButtonSound = new GuiButton("game/soundon",0,0,BUTTON_ID_SOUND);
		} else {
			mButtonSound = new GuiButton("game/soundoff",0,0,BUTTON_ID_SOUND);
		}
		
		mButtonSound.X = Screen.width*80/100;
		mButtonSound.Y = Screen.height*25/100;
		mButtonSound.ButtonPressedEvent += new GuiButton.ButtonPressed (ButtonClicked);
		
		_Particle = GetComponentsInChildren<ParticleEmitter>();
		

		// Cycles the wire pattern 1 to 9 across scene loads, so a stored 10 wraps to 1 and 2 is
		// saved. All nine tagged pattern objects must be active at this point, because a tag
		// lookup only finds active objects. Only the matching one is left active.
		selectedLevel = PlayerPrefs.GetInt ("level", 1);
		if (selectedLevel > 9) {
			selectedLevel = 1;
		}
		PlayerPrefs.SetInt ("level", selectedLevel + 1);
		for (int i = 1; i <=9; i++) {
			if (selectedLevel == i) {
				GameObject.FindGameObjectWithTag ("WirePattern" + i).SetActive (true);
			} else {
				GameObject.FindGameObjectWithTag ("WirePattern" + i).SetActive (false);
			}
		}
		
		
		// The best score is kept per game mode, under the mode id followed by "Score".
		GameModel.mScore = PlayerPrefs.GetInt(GameModel.mGameModeId + "Score",0);
		GameModel.mCoinCounter = PlayerPrefs.GetInt("Coin",0);
		GameModel.mUnlockId = PlayerPrefs.GetInt("UnlockId",0); 
		// A new target is built only when the previous one was met or never set, so a reload in
		// the middle of a round keeps mTargetWire and mPickedWire. Mode 3 has no target.
		if (mPickedWire >= mTargetWire || mTargetWire == 0) {
			if (GameModel.mGameModeId != 3) {
				setGamePlan();
			}
		}

		// If an audio object is missing, the player fields stay null instead of Start stopping.
		try {
			GameObject tempObj = GameObject.FindGameObjectWithTag("AudioPlayer");
			_AudioPlayer = tempObj.GetComponent<AudioPlayer>();
			_AudioPlayer1 = GameObject.FindGameObjectWithTag("AudioPlayer1").GetComponent<AudioPlayer>();
		} catch(Exception ex) {
			
		}

		mTextureTitle = Resources.Load("Paused/title",typeof(Texture2D)) as Texture2D;
		mRectTitle = new Rect((Screen.width-ScaleX(mTextureTitle.width))/2, ScaleY(100),ScaleX(mTextureTitle.width),ScaleY(mTextureTitle.height));
		
		// The first entry into a mode during this app run gets the hint phase, with a count of 0.
		// Later entries set 100, which is above ALLOWED_INSTRUCTIONS, so there is no blinking and
		// no hint image.
		if (GameModel.mGameModeId == 1) {
			if (GamePlay._mMode1 == 0) {
				GamePlay._mMode1 = 1;
				mInstructionsCount = 0;
			} else {
				GamePlay.mInstructionsCount = 100;
				
			}
		} else if (GameModel.mGameModeId == 2) {
			if (GamePlay._mMode2 == 0) {
				GamePlay._mMode2 = 1;
				mInstructionsCount = 0;
			} else {
				GamePlay.mInstructionsCount = 100;
			}
		} else if (GameModel.mGameModeId == 3) {
			if (GamePlay._mMode3 == 0) {
				GamePlay._mMode3 = 1;
				mInstructionsCount = 0;
			} else {
				GamePlay.mInstructionsCount = 100;
			}
		} else if (GameModel.mGameModeId == 4) {
			if (GamePlay._mMode4 == 0) {
				GamePlay._mMode4 = 1;
				mInstructionsCount = 0;
			} else {
				GamePlay.mInstructionsCount = 100;
			}
		}
		// Clearing the cache forces a fresh lookup of the current top pencil before the blink
		// coroutine starts.
		if(mInstructionsCount == 0)
		{
			int obstacleLayer = LayerMask.NameToLayer("" + mTopWireIndex);
			_mTopLayerGameObj = null;
			SetTopMostPencilGameObect();
			StartCoroutine(mTimerEnumerator);
		}
	}
	int mTimeCounter=0;
	
	public void LoadWires1()
	{
		
	}
	
	/// <summary>
	/// Advances the unlock level by at most one step per call, where level n needs 300*(n+1) coins.
	/// With 650 coins and id 0, the id goes to 1 now and to 2 on the next call. Each step saves
	/// UnlockId, sets mIsUnlockedMode so the congratulation image shows, and plays sound 0 on the
	/// AudioPlayer1 object when sound is on.
	/// </summary>
	public static void checkUnlockMode() {
		
		if (GameModel.mCoinCounter >= 300 && GameModel.mUnlockId == 0) {
			GameModel.mIsUnlockedMode = true;
			GameModel.mUnlockId++;
			PlayerPrefs.SetInt("UnlockId", GameModel.mUnlockId);
			GameObject LayerSoundObject = GameObject.FindGameObjectWithTag("LayerSound"); 
			LayerSound mLayerSound = LayerSoundObject.GetComponent<LayerSound>();
			if (GameModel._isSoundEnabled) {
				AudioPlayer mAudioPlayer = GameObject.FindGameObjectWithTag("AudioPlayer1").GetComponent<AudioPlayer>();
				mAudioPlayer.PlaySound(0, 1f);
			}
			
			mLevelSound1 = true;
		} else if (GameModel.mCoinCounter >= 600 && GameModel.mUnlockId == 1) {
			GameModel.mIsUnlockedMode = true;
			GameModel.mUnlockId++;
			PlayerPrefs.SetInt("UnlockId", GameModel.mUnlockId);
			if (GameModel._isSoundEnabled) {
				AudioPlayer mAudioPlayer = GameObject.FindGameObjectWithTag("AudioPlayer1").GetComponent<AudioPlayer>();
				mAudioPlayer.PlaySound(0, 1f);
			}
		} else if (GameModel.mCoinCounter >= 900 && GameModel.mUnlockId == 2) {
			GameModel.mIsUnlockedMode = true;
			GameModel.mUnlockId++;
			PlayerPrefs.SetInt("UnlockId", GameModel.mUnlockId);
			if (GameModel._isSoundEnabled) {
				AudioPlayer mAudioPlayer = GameObject.FindGameObjectWithTag("AudioPlayer1").GetComponent<AudioPlayer>();
				mAudioPlayer.PlaySound(0, 1f);
			}
		} else if (GameModel.mCoinCounter >= 1200 && GameModel.mUnlockId == 3) {
			GameModel.mIsUnlockedMode = true;
			GameModel.mUnlockId++;
			PlayerPrefs.SetInt("UnlockId", GameModel.mUnlockId);
			if (GameModel._isSoundEnabled) {
				AudioPlayer mAudioPlayer = GameObject.FindGameObjectWithTag("AudioPlayer1").GetComponent<AudioPlayer>();
				mAudioPlayer.PlaySound(0, 1f);
			}
		} else if (GameModel.mCoinCounter >= 1500 && GameModel.mUnlockId == 4) {
			GameModel.mIsUnlockedMode = true;
			GameModel.mUnlockId++;
			PlayerPrefs.SetInt("UnlockId", GameModel.mUnlockId);
			if (GameModel._isSoundEnabled) {
				AudioPlayer mAudioPlayer = GameObject.FindGameObjectWithTag("AudioPlayer1").GetComponent<AudioPlayer>();
				mAudioPlayer.PlaySound(0, 1f);
			}
		} else if (GameModel.mCoinCounter >= 1800 && GameModel.mUnlockId == 5) {
			GameModel.mIsUnlockedMode = true;
			GameModel.mUnlockId++;
			PlayerPrefs.SetInt("UnlockId", GameModel.mUnlockId);
			if (GameModel._isSoundEnabled) {
				AudioPlayer mAudioPlayer = GameObject.FindGameObjectWithTag("AudioPlayer1").GetComponent<AudioPlayer>();
				mAudioPlayer.PlaySound(0, 1f);
			}
		} else if (GameModel.mCoinCounter >= 2100 && GameModel.mUnlockId == 6) {
			GameModel.mIsUnlockedMode = true;
			GameModel.mUnlockId++;
			PlayerPrefs.SetInt("UnlockId", GameModel.mUnlockId);
			if (GameModel._isSoundEnabled) {
				AudioPlayer mAudioPlayer = GameObject.FindGameObjectWithTag("AudioPlayer1").GetComponent<AudioPlayer>();
				mAudioPlayer.PlaySound(0, 1f);
			}
		}
	}
	
	/// <summary>
	/// Sets the round's target from a progress state stored under keys built as GameState plus wire
	/// type plus mode id; wire type 13 with mode 1 gives GameState131. It also clears the picked
	/// count, the timer and the notified flag. Mode 3 gets only these resets.
	/// </summary>
	public void setGamePlan() {
		mIsNotified = false;
		mPickedWire = 0;
		mTimer = 0;
		if (GameModel.mGameModeId == 1) {
			int mState = PlayerPrefs.GetInt("GameState"+GameModel.mWireTypeMode+""+GameModel.mGameModeId,0);
			if (mState == 0) {
				mTargetWire = 20;
				PlayerPrefs.SetInt("TargetWire"+GameModel.mWireTypeMode+""+GameModel.mGameModeId,mTargetWire);
			} else if (mState == 1) {
				mTargetWire = 35;
				PlayerPrefs.SetInt("TargetWire"+GameModel.mWireTypeMode+""+GameModel.mGameModeId,mTargetWire);
			} else if (mState == 2) {
				mTargetWire = 50;
				PlayerPrefs.SetInt("TargetWire"+GameModel.mWireTypeMode+""+GameModel.mGameModeId,mTargetWire);
			} else {
				// From state 3 on, the target is whatever RelloadScene saved when the previous
				// round was won.
				mTargetWire = PlayerPrefs.GetInt("TargetWire"+GameModel.mWireTypeMode+""+GameModel.mGameModeId,0);
				PlayerPrefs.SetInt("TargetWire"+GameModel.mWireTypeMode+""+GameModel.mGameModeId,mTargetWire);
			}
		} else if (GameModel.mGameModeId == 2) {
			int mState = PlayerPrefs.GetInt("GameState"+GameModel.mWireTypeMode+""+GameModel.mGameModeId,0);
			if (mState == 0) {
				mTargetWire = 30;
				mTargetTime = 30;
				PlayerPrefs.SetInt("TargetWire"+GameModel.mWireTypeMode+""+GameModel.mGameModeId,mTargetWire);
				PlayerPrefs.SetInt("TargetTime"+GameModel.mWireTypeMode+""+GameModel.mGameModeId,mTargetTime);
			} else {
				mTargetTime = PlayerPrefs.GetInt("TargetTime"+GameModel.mWireTypeMode+""+GameModel.mGameModeId,0);
				mTargetWire = PlayerPrefs.GetInt("TargetWire"+GameModel.mWireTypeMode+""+GameModel.mGameModeId,0);
				PlayerPrefs.SetInt("TargetWire"+GameModel.mWireTypeMode+""+GameModel.mGameModeId,mTargetWire);
				PlayerPrefs.SetInt("TargetTime"+GameModel.mWireTypeMode+""+GameModel.mGameModeId,mTargetTime);
			}
		}else if (GameModel.mGameModeId == 4) {
			int mState = PlayerPrefs.GetInt("GameState"+GameModel.mWireTypeMode+""+GameModel.mGameModeId,0);
			if (mState == 0) {
				mTargetTime = 30;
				// Mode 4 needs 30 percent of the seconds as pencils, truncated to an integer: 30 s
				// gives 9 and 60 s gives 18.
				mTargetWire = (mTargetTime*30)/100;
				PlayerPrefs.SetInt("TargetTime"+GameModel.mWireTypeMode+""+GameModel.mGameModeId,mTargetTime);
				changeWireColor();
				
			} else {
				mTargetTime = PlayerPrefs.GetInt("TargetTime"+GameModel.mWireTypeMode+""+GameModel.mGameModeId,0);
				mTargetWire = (mTargetTime*30)/100;
				changeWireColor();
			}
		}
	}
	
	/// <summary>
	/// Chooses one of two colour tables by the flag that RelloadScene flips on each won round, then
	/// a random row 0 to 2, since Range's int upper bound is exclusive. Column 1 of that row is
	/// parsed as the colour number matched against pencil sprite names. Column 2 is the word shown
	/// in the mode 4 banner.
	/// </summary>
	public static void changeWireColor() {
		if (GameModel.mIsChageColorType) {
			GameModel.mColor = GameModel.mColorData2;
		} else {
			GameModel.mColor = GameModel.mColorData1;
		}
		mColor = UnityEngine.Random.Range(0,3);
		mTargetColor = int.Parse (GameModel.mColor[mColor][1]);
	}
	/// <summary>
	/// Immediate-mode drawing for the current page; the Submit page draws nothing here. Label
	/// positions use ScaleX and ScaleY design coordinates, so a 480-wide layout doubles in size on
	/// a 960-wide screen.
	/// </summary>
	void OnGUI()
	{
		switch (_PageIndex) {
		case PageIndex.GamePlay:
				// The red flash lasts while mIsWrongPress is set, about 20 Update frames.
				if (mIsWrongPress) {
					GUI.DrawTexture(mRect, mTextureRed); 
				}
				if (mIsGameLoading) {
					GUI.DrawTexture(mRect, mTextureBlack); 
				}
				// Modes 2 and 4 show the best score and picked/target. Mode 1 shows only the best
				// score. Mode 3 shows the infinity bar with the best score, the run score and the
				// pick count.
				if (GameModel.mGameModeId != 3 && GameModel.mGameModeId != 1) {
					GUI.DrawTexture(mRectBar, mTextureBar);
					GUI.Label(new Rect(ScaleX(380), ScaleY(15), ScaleX(200), ScaleY(60)), "<color=White>"+GetTextFromInt2(GameModel.mScore)+"</color>",FontScore);
					GUI.Label(new Rect(ScaleX(120), ScaleY(15), ScaleX(200), ScaleY(100)),"<color=White>0"+mPickedWire+"/" + mTargetWire + "</color>",FontScore);
				} else if(GameModel.mGameModeId == 1) {
					GUI.DrawTexture(mRectBar, mTextureBar);
					GUI.Label(new Rect(ScaleX(380), ScaleY(15), ScaleX(200), ScaleY(60)), "<color=White>"+GetTextFromInt2(GameModel.mScore)+"</color>",FontScore);
				} else {
					GUI.DrawTexture(mRectBar, mTextureInfinityBar);
					if (GameModel.mScore >= 0) {
						GUI.Label(new Rect(ScaleX(370), ScaleY(15), ScaleX(200), ScaleY(60)), "<color=White>"+GetTextFromInt2(GameModel.mScore)+"</color>",FontScore);
					} else {
						// GetTextFromInt2 drops the sign, so the minus is added here for negative
						// scores.
						GUI.Label(new Rect(ScaleX(370), ScaleY(15), ScaleX(200), ScaleY(60)), "<color=White>-"+GetTextFromInt2(GameModel.mScore)+"</color>",FontScore);
					}
					if (GameModel.mScoreInf >= 0) {
						GUI.Label(new Rect(ScaleX(200), ScaleY(15), ScaleX(200), ScaleY(60)), "<color=White>"+GetTextFromInt2(GameModel.mScoreInf)+"</color>",FontScore);
					} else {
						GUI.Label(new Rect(ScaleX(200), ScaleY(15), ScaleX(200), ScaleY(60)), "<color=White>-"+GetTextFromInt2(GameModel.mScoreInf)+"</color>",FontScore);
					}
					if(mPickedWire<=9) {
						GUI.Label(new Rect(ScaleX(50), ScaleY(15), ScaleX(200), ScaleY(100)),"<color=White>0"+mPickedWire+"</color>",FontScore);
					} else {
						GUI.Label(new Rect(ScaleX(50), ScaleY(15), ScaleX(200), ScaleY(100)),"<color=White>"+mPickedWire+"</color>",FontScore);
					}	
				}
				// Until mIsNotified is set, a black overlay dims the field behind the sliding
				// target popup.
				if (GameModel.mGameModeId == 3) {
					if (!mIsNotified) {
						GUI.DrawTexture(mRect, mBlack);
					}
					GUI.DrawTexture(mRectTarget, mTextureTarget);
				} else {
					// Even modes (2 and 4) count down the remaining seconds as hh:mm:ss. The other
					// modes show picked/target at different x positions.
					if(GameModel.mGameModeId % 2 == 0) {
						GUI.Label(new Rect(ScaleX(250), ScaleY(15), ScaleX(200), ScaleY(100)),"<color=White>"+Convert_Time((int)(mTargetTime - mTimer))+"</color>",FontScore);
					} else if (GameModel.mGameModeId != 1) {
						if(mPickedWire<=9) {
							GUI.Label(new Rect(ScaleX(250), ScaleY(15), ScaleX(200), ScaleY(100)),"<color=White>0"+mPickedWire+"/" + mTargetWire + "</color>",FontScore);
						} else {
							GUI.Label(new Rect(ScaleX(250), ScaleY(15), ScaleX(200), ScaleY(100)),"<color=White>"+mPickedWire+"/" + mTargetWire + "</color>",FontScore);
						}
					} else {
						if(mPickedWire<=9) {
							GUI.Label(new Rect(ScaleX(220), ScaleY(15), ScaleX(200), ScaleY(100)),"<color=White>0"+mPickedWire+"/" + mTargetWire + "</color>",FontScore);
						} else {
							GUI.Label(new Rect(ScaleX(220), ScaleY(15), ScaleX(200), ScaleY(100)),"<color=White>"+mPickedWire+"/" + mTargetWire + "</color>",FontScore);
						}
					}
					// Lives are shown with a leading zero, for example 03.
					GUI.Label(new Rect(ScaleX(40), ScaleY(15), ScaleX(200), ScaleY(100)),"<color=White>0"+mLifeCounter+"</color>",FontScore);
					if (!mIsNotified) {
						GUI.DrawTexture(mRect, mBlack);
					}
					GUI.DrawTexture(mRectTarget, mTextureTarget);
					
					if(GameModel.mGameModeId != 3 || GameModel.mWireTypeMode == 13) {
						if(GameModel.mGameModeId == 1) {
							// Centres the goal text in the popup by measuring it with FontLevel
							// first.
							Vector2 vector = FontLevel.CalcSize(new GUIContent("Pick " + mTargetWire + " Pencils"));
							GUI.Label(new Rect(mRectTarget.x+(mRectTarget.width-vector.x)/2,mRectTarget.y+ScaleY(mTextureTarget.height)/2-ScaleX(20),ScaleX(200), ScaleY(100)), "<color=White>" + "Pick " + mTargetWire + " Pencils" + "</color>",FontLevel);
						} if(GameModel.mGameModeId == 2) {
							Vector2 vector = FontLevel.CalcSize(new GUIContent("Pick " + mTargetWire + " Pencils in " + mTargetTime + " Seconds"));
							GUI.Label(new Rect(mRectTarget.x+(mRectTarget.width-vector.x)/2,mRectTarget.y+ScaleY(mTextureTarget.height)/2-ScaleX(20),ScaleX(200), ScaleY(100)), "<color=White>" + "Pick " + mTargetWire + " Pencils in " + mTargetTime + " Seconds" + "</color>",FontLevel);
						} if(GameModel.mGameModeId == 4) {
							// With a target time of 30, this reads "Pick 9", then the colour word
							// from the table row, then "Pencils in 30 Sec".
							Vector2 vector = FontLevel.CalcSize(new GUIContent("Pick " + mTargetWire + " " + GameModel.mColor[mColor][2] +" Pencils in " + mTargetTime + " Sec"));
							GUI.Label(new Rect(mRectTarget.x+(mRectTarget.width-vector.x)/2,mRectTarget.y+ScaleY(mTextureTarget.height)/2-ScaleX(20),ScaleX(200), ScaleY(100)), "<color=White>" + "Pick " + mTargetWire + " " + GameModel.mColor[mColor][2] +" Pencils in " + mTargetTime + " Sec" + "</color>",FontLevel);
						}
					}
				}	
				//Draw coin
				GUI.DrawTexture(mRectCoinBar,mTextureCoinBar);
				// The coin count is padded to five digits by GetTextFromInt.
				GUI.Label(new Rect(ScaleX(45), Screen.height*96.3f/100, ScaleX(200), ScaleY(100)),"<color=White>"+GetTextFromInt(GameModel.mCoinCounter)+"</color>",FontScore);
				//Draw Bonus point
				for (int i = 0; i<mBonusList.Count; i++) 
				{
					mBonusList[i].onGui();
				}
				// Once the round is lost, the over image slides down across a black overlay, and
				// mIsTimeOver chooses the time-out art.
				if (mIsGameOver) {
					GUI.DrawTexture(mRect, mBlack);
					if (mIsTimeOver) {
						GUI.DrawTexture(mRectOver, mTextureTimeOver);
					} else {
						GUI.DrawTexture(mRectOver, mTextureOver);
					}
				}
				if (GameModel.mIsUnlockedMode) {
					GUI.DrawTexture(mRectUnlock,mTextureUnlock);
				}
				// Banner ads are hidden on every frame of play. Escape from the pause menu and the
				// rate-us close handler show the top one again.
				InitializeAddHandler._GoogleBannerTopAd.HideGoogleBanner();
				InitializeAddHandler._GoogleBannerBottomAd.HideGoogleBanner();

			// The hint image shows only during the hint phase and after the player has touched to
			// confirm the goal. Mode 3 shows it without waiting for that confirmation.
			if (mInstructionsCount <= ALLOWED_INSTRUCTIONS) {
				if (mConfirmNotification || GameModel.mGameModeId == 3) {
					GUI.DrawTexture(_mAlertRectForNote,_mAlertTextureForNote);
				}
			}
			break;
		case PageIndex.GamePaused:
				// Higher GUI.depth values draw behind lower ones, so the pause menu drops back
				// while a dialog is showing.
				if (AlertHandlerPlugin.IsAppShowingDialog()) {
					GUI.depth = 2;
				} else {
					GUI.depth = 1;
				}
				if (_RateUsPopup.IsRateUsShow) {
					_RateUsPopup.OnGui();
				} else {
					GUI.DrawTexture(mRect, mTexturePaused);
					mButtonResume.OnGui();
					mButtonNew.OnGui();
					mButtonRateUs.OnGui();
					GUI.DrawTexture(mRectStorry,mTextureStorry);

					// Submit is offered only in mode 3 after a positive run score, and Update
					// gates its input the same way.
					if (GameModel.mGameModeId == 3 && GameModel.mScoreInf > 0) {
						mButtonSubmit.OnGui();
					}
					mButtonSound.OnGui();
					GUI.DrawTexture(mRectTitle,mTextureTitle);
				}
				break;
		}
	}

	/// <summary>
	/// Keeps the top banner in step with the rate-us dialog: hidden while the dialog is visible,
	/// shown again when it closes.
	/// </summary>
	public void rateUsDialogEvent(bool aIsVisible)
	{
			if (aIsVisible) {
			InitializeAddHandler._GoogleBannerTopAd.HideGoogleBanner();
			} else {
			InitializeAddHandler._GoogleBannerTopAd.ShowGoogleBannerAdd();
			}
	}
	void OnDestroy()
	{
		// The handler is added to a static event in ButtonClicked. Removing it here stops the
		// event calling into a destroyed component.
		AlertHandlerPlugin._mRateUsDialogEvent -= rateUsDialogEvent;
	}
	/// <summary>
	/// Handles the pause-menu buttons by their id.
	/// </summary>
	void ButtonClicked(int aId)
	{
		switch(aId)
		{
		case RESUME_ID:
			_PageIndex = PageIndex.GamePlay;
			GameModel._GameState = GameModel.GameState.GameStatePlaying;
			if (!(_AudioPlayer.IsAudioPlaying)) {
				_AudioPlayer.PlaySound(0);
			}
			break;
		// Clears every round static so the reloaded scene starts fresh, and lives restart at 4.
		// Setting mTargetWire to 0 makes Start call setGamePlan.
		case NEWGAME_ID:
			mPickedWire = 0;
			mLifeCounter = 4;
			mTimer = 0;
			mTargetTime = 0;
			mTargetColor = 0;
			mTargetWire = 0;
			mIsNotified = false;
			GameModel._GameState = GameModel.GameState.GameStatePlaying;
			// For ints, Range(1,8) gives a value from 1 to 7.
			GameModel.mSingleColorId = UnityEngine.Random.Range(1,8);
			Application.LoadLevel("GamePlay");
			mWireCouter = 0;
			mPickedWireSounndCounter = 0;
			_AudioPlayer.PlaySound(0);
			break;
		
		case RATEUS_ID:
			RateUsDropDown mRateUsDropDown =  gameObject.GetComponent<RateUsDropDown>();
			// Removing and then adding keeps exactly one subscription, however often the button is
			// pressed.
			AlertHandlerPlugin._mRateUsDialogEvent -= rateUsDialogEvent;
			AlertHandlerPlugin._mRateUsDialogEvent += rateUsDialogEvent;
			mRateUsDropDown.ShowRateUsDialogFromMenu();
			break;
		// Toggles sound and swaps the button art. Turning sound off also stops the music; turning
		// it on does not restart it.
		case BUTTON_ID_SOUND:
			if (GameModel._isSoundEnabled) {
				if (_AudioPlayer.IsAudioPlaying) {
					_AudioPlayer.StopSound();
				}
				GameModel._isSoundEnabled = false;
				mButtonSound.ChangeButtonImage("game/soundoff");
			} else {
				GameModel._isSoundEnabled = true;
				mButtonSound.ChangeButtonImage("game/soundon");
			}
			break;
		case BUTTON_ID_SUBMIT:
			// The Submit page has no drawing or input here. Update returns to the pause page when
			// GameModel.mSaveScore is set, and Escape returns to play.
			_PageIndex = PageIndex.Submit; 
			SubmitScore.isSubmitScorePopupIsOpen = true;
			break;
		}
	}
	/// <summary>
	/// Waits 0.3 seconds, hides the picked pencil and clears the enumerator handle.
	/// </summary>
	IEnumerator fadeOut() {
		yield return new WaitForSeconds (0.3f);
		mTopWire.SetActive (false);
		mFadeEnumerator = null;
	}

	IEnumerator mTimerEnumerator, mFadeEnumerator;
	private int _mHelpCounter = 0;
	/// <summary>
	/// Runs page-specific logic each frame. The play page counts frames rather than time: 50 for
	/// loading, 20 for the wrong-press lockout, 150 for the unlock banner and 50 before loading
	/// GameOver. These durations therefore depend on the frame rate.
	/// </summary>
	void Update()
	{
		if (GameModel.mSaveScore) {
			_PageIndex = PageIndex.GamePaused;
			GameModel.mSaveScore = false;
		}
		// On the pause page, Escape leaves to GameOption, or only closes the rate-us popup if it
		// is open. On the play page it pauses and stops the music. On the Submit page it returns
		// to play.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (_PageIndex == PageIndex.GamePaused) {
				InitializeAddHandler._GoogleBannerTopAd.ShowGoogleBannerAdd();
				if (!_RateUsPopup.IsRateUsShow) {
					// Round statics are cleared before leaving. Unlike a new game, lives are set
					// to 0 here.
					mPickedWire = 0;
					mLifeCounter = 0;
					mTimer = 0;
					mTargetTime = 0;
					mTargetColor = 0;
					mTargetWire = 0;
					mIsNotified = false;
					mTargetCompleted = false;
					// With the submit popup open, Escape stays on the pause page and does not
					// leave the scene.
					if (SubmitScore.isSubmitScorePopupIsOpen) {
						_PageIndex = PageIndex.GamePaused;
						return;
					} else {
						Application.LoadLevel("GameOption");
						_AudioPlayer.PlaySound(0);
					}
				} else {
					_RateUsPopup.IsRateUsShow = false;
				}
			} else if (_PageIndex == PageIndex.GamePlay) {
				_PageIndex = PageIndex.GamePaused;
				if (_AudioPlayer.IsAudioPlaying) {
					_AudioPlayer.StopSound();
				}
			} else {
				_PageIndex = PageIndex.GamePlay;
			}
		}
		
		switch(_PageIndex)
		{
		case PageIndex.GamePlay:
			// When the run score passes the stored best, the record sound plays once, as guarded
			// by GameModel.mIsNotifiedRecord. The best is saved and read back on every frame this
			// holds.
			if (GameModel.mScoreInf > GameModel.mScore) {
				if (!GameModel.mIsNotifiedRecord) {
					GameObject LayerSoundObject = GameObject.FindGameObjectWithTag("LayerSound"); 
					LayerSound mLayerSound = LayerSoundObject.GetComponent<LayerSound>();
					mLayerSound.PlaySound(5);
					GameModel.mIsNotifiedRecord = true;
				}
				PlayerPrefs.SetInt(GameModel.mGameModeId + "Score", GameModel.mScoreInf);
				GameModel.mScore = PlayerPrefs.GetInt(GameModel.mGameModeId + "Score",0);
			}
			// Called on every play frame, so several pending unlock steps are taken one per frame.
			checkUnlockMode();
			//Check unlock mode
			if (GameModel.mIsUnlockedMode) {
				GameModel.mUnlockCounter++;
				if (GameModel.mUnlockCounter > 150) {
					GameModel.mUnlockCounter = 0;
					GameModel.mIsUnlockedMode = false;
				}
			}
			//Bonus logic
			for (int i = 0; i<mBonusList.Count; i++) {
				mBonusList[i].update();
				if (mBonusList[i].mRect.y < -ScaleY(200)) {
					// Removing at i and then stepping i back keeps the next bonus from being
					// skipped.
					mBonusList.RemoveAt(i);
					i--;
				}
			}
			if (mIsGameOver) {
				// Moves the over image down by a screen-scaled step each frame until its top
				// passes the centred position. Then it starts the 50-frame count before loading
				// GameOver.
				if (mRectOver.y > (Screen.height-mRectOver.height)/2) {
					mIsReadyToOver = true;
				} else {
					mRectOver.y += Screen.height*AlertHandlerPlugin.ScaleY(1.6f)/100f;
				}
			}
			if (mIsReadyToOver) {
					mOverCounter++;
					mTargetCompleted = false;
				GameModel.mSingleColorId = UnityEngine.Random.Range(1,8);
					if(mOverCounter > 50) {
						Application.LoadLevel("GameOver");
					}
			}
			// Scene reloads wait until the clip on this object's AudioSource has finished, so the
			// win or end sound is heard first.
			if (mIsTagetComplete && !GetComponent<AudioSource>().isPlaying) {
				GameModel.mSingleColorId = UnityEngine.Random.Range(1, 8);
				Application.LoadLevel("GamePlay");
			} if (mIsRefresh && !GetComponent<AudioSource>().isPlaying) {
				GameModel.mSingleColorId = UnityEngine.Random.Range(1, 8);
				Application.LoadLevel("GamePlay");
			}
			// Target popup flow: clip 7 plays once (not in mode 3), and the popup slides in by 10
			// percent of the width per frame, then snaps to the centre. After the first touch sets
			// mConfirmNotification, it slides off until it passes design x -500, and then the
			// round is marked notified.
			if (!mIsGameLoading && !mIsNotified) {
				if (!mIsPlayedNotifySound && GameModel.mGameModeId != 3 && GameModel._isSoundEnabled) {
					GetComponent<AudioSource>().clip = mClip[7];
					GetComponent<AudioSource>().loop = false;
          if (!GetComponent<AudioSource>().isPlaying) {
            GetComponent<AudioSource>().Play();
            mIsPlayedNotifySound = true;
          }
				}
				if (mRectTarget.x > (Screen.width-mRectTarget.width)/2) {
					mRectTarget.x -= Screen.width * 10/100;
				} else if(!mConfirmNotification) {
					mRectTarget.x = (Screen.width - mRectTarget.width)/2;
				} if (mConfirmNotification) {
					if (mRectTarget.x > ScaleX(-500)) {
						mRectTarget.x -= Screen.width * 10/100;
					} else {
						mIsNotified = true;
					}
				}
			}
			// Input and the timer stay blocked for the first 50 play frames, while the blue
			// loading overlay shows.
			if (mTimeCounter < 50) {
				mTimeCounter++;
			} else {
				mIsGameLoading = false;
			}
			
			
			// A pick is finished over two frames. The first frame hides the picked pencil. The
			// next one moves mTopWireIndex down, looks up the new top pencil, clears mIsPressed
			// and checks the target in RelloadScene.
			if(mTopWire != null) {
				if(mTopWire.activeSelf) {
					mTopWire.SetActive(false);
				} else {
					mTopWire.SetActive(false);
					mTopWireIndex--;
					_mTopLayerGameObj = null;
					SetTopMostPencilGameObect();
					mTopWire = null;
					mIsPressed = false;
					RelloadScene();
				}
			}
			// If every pencil from 130 down has been picked and no target was met, the round
			// reloads through the refresh path.
			if(mTopWireIndex == 0 && !mIsTagetComplete) {
				mIsRefresh = true;
			}

			// In even modes, time counts only after the goal popup is gone. Reaching mTargetTime
			// stops the music, plays clip 6 and ends the round as a time-out.
			if(GameModel.mGameModeId % 2 == 0) {
				if (!mIsGameLoading && mIsNotified) {
					mTimer+=Time.deltaTime;
				}
				if(mTimer >= mTargetTime) {
					_AudioPlayer.StopSound();
					if(GameModel._isSoundEnabled)
					{
						
						GetComponent<AudioSource>().clip = mClip[6];
						GetComponent<AudioSource>().loop = false;
						if(!GetComponent<AudioSource>().isPlaying)
						{
							GetComponent<AudioSource>().Play();
						}
					}
					mIsGameOver = true;
					mIsTimeOver = true;
					mWireCouter = 0;
					mPickedWireSounndCounter = 0;
				}
			}
			// Touches are ignored during the wrong-press flash, loading and refresh. The counter
			// clears the flash after 20 frames.
			if(!mIsWrongPress && !mIsGameLoading && !mIsRefresh) {
				HandleInput();	
			} else {
				mWrongCounter++;
			} if(mWrongCounter > 20) {
				mIsWrongPress = false;
				mWrongCounter = 0;
			}
			break;
		case PageIndex.GamePaused:
			mButtonNew.HandleInput();
			mButtonResume.HandleInput();
			mButtonRateUs.HandleInput();
			mButtonSound.HandleInput();
			if (GameModel.mGameModeId == 3 && GameModel.mScoreInf > 0) {
				mButtonSubmit.HandleInput();
			}
			// The touch y is flipped to GUI coordinates, which have a top-left origin, before the
			// promo rect is tested. Tapping the rect opens the link id of the promo shown.
			if (Input.touchCount > 0) {
				if (Input.GetTouch(0).phase == TouchPhase.Began) {
					Touch touch = Input.GetTouch(0);
					
					Vector2 pos = touch.position;
					float TouchX = pos.x;
					float TouchY = Screen.height - pos.y;
					if (!_RateUsPopup.IsRateUsShow && mRectStorry.Contains(new Vector2(TouchX,TouchY))) {
						AlertHandlerPlugin.GetInstance().OpenUrl(mPromoClickArray[mPromoSelectedIndex]);
					} 
				}
			}
			if (_RateUsPopup.IsRateUsShow) {
				_RateUsPopup.HandleInput();
			}
			break;
		}
	}
	/// <summary>
	/// Reads one pixel, so the texture must be readable. Returns that colour, or black when the
	/// pixel is black, and keeps it in m_Terrain.
	/// </summary>
	public Color getColorBasisColision(Texture2D aTexture,int x,int y)
	{
		Color tempColor = Color.black;
		m_Terrain = aTexture.GetPixel(x,y);
		if(m_Terrain != Color.black)
		{
			tempColor =  m_Terrain;
		}
		return tempColor;
	}

	private void SetTopMostPencilGameObect()
	{
		_mTopLayerGameObj = GetTopGameObect(mTopWireIndex);
	}
	
	private GameObject _mTopLayerGameObj;
	/// <summary>
	/// Returns the cached top pencil and looks up obj plus mTopWireIndex only when the cache is
	/// empty. Callers set _mTopLayerGameObj to null first to force a new lookup.
	/// </summary>
	private GameObject GetTopGameObect(int aIndex)
	{
		if (_mTopLayerGameObj == null) {
			_mTopLayerGameObj = GameObject.Find("obj"+mTopWireIndex);
		}
		return _mTopLayerGameObj;
	}
	
	private Color _mSelectedPencilColor;
	private Color _mSelectedPencilTransparentColor;

	/// <summary>
	/// Called every 0.3 s by StartTimer. Finds the top pencil again and stores opaque and fully
	/// transparent copies of its sprite colour. Once notified, it switches between them on each
	/// tick so the pencil blinks, but keeps it opaque while a pick is pending.
	/// </summary>
	private void BlinkTopMostWire()
	{
		if (mTopWireSelectedIndex == 0 || mTopWireIndex != mTopWireSelectedIndex) {
			_mTopLayerGameObj = GameObject.Find("obj"+mTopWireIndex);
			_mSelectedPencilColor = new Color(_mTopLayerGameObj.GetComponentInChildren<SpriteRenderer>().color.r,_mTopLayerGameObj.GetComponentInChildren<SpriteRenderer>().color.g,_mTopLayerGameObj.GetComponentInChildren<SpriteRenderer>().color.b,1);
			_mSelectedPencilTransparentColor = new Color(_mSelectedPencilColor.r,_mSelectedPencilColor.g,_mSelectedPencilColor.b,0);
		}
		if (_mTopLayerGameObj == null) {
			_mTopLayerGameObj = GameObject.Find("obj"+mTopWireIndex);
		}
		if (mIsNotified) {
			if (mIsPressed) {
				_mTopLayerGameObj.GetComponentInChildren<SpriteRenderer> ().color = _mSelectedPencilColor;
			} else {
				if (status) {
					_mTopLayerGameObj.GetComponentInChildren<SpriteRenderer> ().color = _mSelectedPencilColor;
				} else {
					_mTopLayerGameObj.GetComponentInChildren<SpriteRenderer> ().color = _mSelectedPencilTransparentColor;
				}
				status = !status;
			}
		}
	}
	/// <summary>
	/// Blinks every 0.3 s during the hint phase. HandleInput stops and restarts this same
	/// enumerator object, so StartCoroutine resumes it after its last yield rather than from the
	/// top. When the phase ends, the loop clears the cached top pencil.
	/// </summary>
	private IEnumerator StartTimer() {
		while (mInstructionsCount <= ALLOWED_INSTRUCTIONS) {
			yield return new WaitForSeconds(0.3f);
			BlinkTopMostWire();

		}
		StopCoroutine(mTimerEnumerator);
		_mTopLayerGameObj = null;
	}

	private bool status = true;
	private Vector3 TARGET = new Vector3(0,0,0);
	
	private Vector3 temp = new Vector3(0,0,0);
	
	/// <summary>
	/// Handles touches during play. It returns at once while a pick is waiting to be processed or
	/// the round is won or lost. A touch before the goal popup is gone only confirms the popup.
	/// Later touches are converted to world space, and all 2D colliders at that point are searched
	/// for one whose object name contains obj plus the current top index.
	/// </summary>
	public void HandleInput()
	{
		if (mIsPressed) {
			return;
		}
		if(mIsTagetComplete) {
			return;
		}
		if(mIsGameOver) {
			return;
		}
		if (Input.touchCount > 0)
		{
			if (Input.GetTouch(0).phase == TouchPhase.Began)
			{
				if (!mIsNotified) {
					mConfirmNotification = true;
				} else {


					Vector3 touchPosition = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
					Vector2 vector2 = new Vector2(touchPosition.x, touchPosition.y);
					
					Collider2D[] colliders = Physics2D.OverlapPointAll(vector2);
					
					Collider2D collider =  null;
					Debug.Log("___________________________________________________________");
					
					for (int i =0; i<colliders.Length; i++) {
						collider = colliders[i];
						if (collider.transform.gameObject.name.Contains ("obj" + mTopWireIndex)) {
							break;
						}
						
						collider = null;
					}
					
					if (collider) {
						// During the hint phase the blink stops while the pick is processed, and
						// the last hint pick shows a toast.
						if(mInstructionsCount <= ALLOWED_INSTRUCTIONS) {
							if (mConfirmNotification || GameModel.mGameModeId == 3) {
								StopCoroutine(mTimerEnumerator);
								if (mInstructionsCount == ALLOWED_INSTRUCTIONS) {
									AlertHandlerPlugin.GetInstance ().showMsg ("Well done! Pick topmost pencil and enjoy.", 4);
								}
							}
						}
						mChoosenTopWireIndex = mTopWireIndex;
						mInstructionsCount += 1;
						mCorrectPencilPickCount ++;
						// mCorrectPencilPickCount is reset only on a game over by lives, so
						// GoodPlayer is saved as 1 from the eighth correct pick on.
						if (mCorrectPencilPickCount > 7) {
							PlayerPrefs.SetInt("GoodPlayer", 1);
						}
						string sObjectName = collider.transform.gameObject.name;
						Debug.Log("Inside " + sObjectName);
						mTopWire = collider.transform.gameObject;
						string cId = string.Empty;
						SpriteRenderer renderer = mTopWire.GetComponentInChildren<SpriteRenderer> ();
						if (renderer != null) {
							cId = renderer.sprite.name;
						}

						// Each correct pick adds 2: to the best score in modes with targets, and
						// to the run score in mode 3.
						if (GameModel.mGameModeId != 3) {
							GameModel.mScore += 2;
						} else {
							GameModel.mScoreInf += 2;
						}
						if(GameModel._isSoundEnabled)
						{
							
							GetComponent<AudioSource>().clip = mClip[4];
							GetComponent<AudioSource>().loop = false;
							GetComponent<AudioSource>().Play();
						}
						// Saves GameModel.mScore under this mode's key, in mode 3 as well.
						PlayerPrefs.SetInt(GameModel.mGameModeId + "Score", GameModel.mScore);
						mWireCouter ++;
						// In mode 4, only pencils whose sprite name parses to the target colour
						// count toward the goal, so sprite names must be numeric.
						if (GameModel.mGameModeId == 4) {
							if (int.Parse(cId) == mTargetColor) {
								mPickedWire ++;
							}
						} else {
							mPickedWire ++;
						}
						// Coins come every 5 correct picks, fewer as the total grows: 3 up to a
						// total of 600, 2 up to 1500, and 1 above that. For example, mTotalCoins
						// at 700 gives 2.
						if (GameModel.mTotalCoins <= 600) {
							if (mWireCouter == 5) {
								mWireCouter = 0;
								GameModel.mCoinCounter += 3;
								PlayerPrefs.SetInt("Coin",GameModel.mCoinCounter);
							}
						} else if (GameModel.mTotalCoins <= 1500) {
							if (mWireCouter == 5) {
								mWireCouter = 0;
								GameModel.mCoinCounter += 2;
								PlayerPrefs.SetInt("Coin",GameModel.mCoinCounter);
							}
						} else {
							if (mWireCouter == 5) {
								mWireCouter = 0;
								GameModel.mCoinCounter += 1;
								PlayerPrefs.SetInt("Coin",GameModel.mCoinCounter);
							}
						}
						// Streak rewards: at 5 and 10, mode 3 gains +5 and +10 run score. At 15,
						// mode 3 gains +15, or other modes gain a life when there are 2 or fewer,
						// and the streak restarts. The sounds at 5 and 10 play only while
						// _mSoundPlayCondition is true, and it flips at each 15 when sound is on.
						mPickedWireSounndCounter ++;
						if(mPickedWireSounndCounter == 5) {
							if (GameModel.mGameModeId == 3) {
								GameModel.mScoreInf += 5;
								mBonusList.Add(new Bonus(1));
								PlayerPrefs.SetInt(GameModel.mGameModeId + "Score", GameModel.mScore);
							}
							if (GameModel._isSoundEnabled && _mSoundPlayCondition) {
								AudioPlayer mAudioPlayer = GameObject.FindGameObjectWithTag("AudioPlayer1").GetComponent<AudioPlayer>();
								mAudioPlayer.PlaySound(3, 1f);
							}
						} else if(mPickedWireSounndCounter == 10) {
							if (GameModel.mGameModeId == 3) {
								mBonusList.Add(new Bonus(2));
								GameModel.mScoreInf += 10;
								PlayerPrefs.SetInt(GameModel.mGameModeId + "Score", GameModel.mScore);
							}
							if (GameModel._isSoundEnabled && _mSoundPlayCondition) {
								AudioPlayer mAudioPlayer = GameObject.FindGameObjectWithTag("AudioPlayer1").GetComponent<AudioPlayer>();
								mAudioPlayer.PlaySound(4, 1f);
							}
						} else if(mPickedWireSounndCounter == 15) {
							if (GameModel.mGameModeId == 3) {
								mBonusList.Add(new Bonus(3));
								GameModel.mScoreInf += 15;
								PlayerPrefs.SetInt(GameModel.mGameModeId + "Score", GameModel.mScore);
								if (GameModel._isSoundEnabled) {
									AudioPlayer mAudioPlayer = GameObject.FindGameObjectWithTag("AudioPlayer1").GetComponent<AudioPlayer>();
									mAudioPlayer.PlaySound(5, 1f);
								}
							} else {
								if(mLifeCounter <= 2) {
									mBonusList.Add(new Bonus(4));
									mLifeCounter ++;
									if (GameModel._isSoundEnabled) {
										AudioPlayer mAudioPlayer = GameObject.FindGameObjectWithTag("AudioPlayer1").GetComponent<AudioPlayer>();
										mAudioPlayer.PlaySound(2, 1f);
									}
								}
							}
							if (GameModel._isSoundEnabled) {
								_mSoundPlayCondition = !_mSoundPlayCondition;

								GameObject ObjLayerSound = GameObject.FindGameObjectWithTag("LayerSound");
								LayerSound _LayerSound = ObjLayerSound.GetComponent<LayerSound>();
								_LayerSound.PlaySound(8);
							}
							mPickedWireSounndCounter = 0;
						}
						// Blocks further touches until Update has hidden this pencil and advanced
						// the top index.
						mIsPressed = true;
						if(mInstructionsCount <= ALLOWED_INSTRUCTIONS) {
							if (mConfirmNotification || GameModel.mGameModeId == 3) {
								StartCoroutine(mTimerEnumerator);
							}
						}
					} else {
						// On a miss the screen flashes red and the streak resets. Outside mode 3,
						// a life is lost only after the hint phase, and reaching exactly 0 ends
						// the round. Mode 3 instead loses 4 run score and shows a penalty popup.
						if(mTopWireIndex >= 0 && !mIsPressed) {
							mIsWrongPress = true;
							
							mPickedWireSounndCounter = 0;
							if (GameModel.mGameModeId != 3) {
								if (mInstructionsCount > ALLOWED_INSTRUCTIONS) {
									mLifeCounter --;
								}
								if (mLifeCounter == 0) {
									_AudioPlayer.StopSound();
									if (GameModel._isSoundEnabled) {
										
										GetComponent<AudioSource>().clip = mClip[6];
										GetComponent<AudioSource>().loop = false;
										GetComponent<AudioSource>().Play();
									}
									mCorrectPencilPickCount = 0;
									mIsGameOver = true;
									mWireCouter = 0;
									mPickedWireSounndCounter = 0;
								}
							}
							if (GameModel.mGameModeId == 3) {
								GameModel.mScoreInf -= 4;
								mBonusList.Add(new Bonus(5));
								PlayerPrefs.SetInt(GameModel.mGameModeId + "Score", GameModel.mScore);
							}
							if(GameModel._isSoundEnabled)
							{
								GetComponent<AudioSource>().clip = mClip[3];
								GetComponent<AudioSource>().loop = false;
								GetComponent<AudioSource>().Play();
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Runs after each processed pick. When the target is met outside mode 3, it flips the colour
	/// table, saves a harder next target, bumps the stored progress state and flags a reload. For
	/// example, mode 2 at 30 pencils in 30 s saves 60 and 60, the state goes from 0 to 1, and
	/// setGamePlan reads 60/60 in the reloaded scene.
	/// </summary>
	public void RelloadScene()
	{
		if(mPickedWire >= mTargetWire && GameModel.mGameModeId != 3) {
			if(GameModel._isSoundEnabled) {
				GameObject LayerSoundObject = GameObject.FindGameObjectWithTag("LayerSound"); 
				LayerSound mLayerSound = LayerSoundObject.GetComponent<LayerSound>();
				mLayerSound.PlaySound(5);
			}
			GameModel.mIsChageColorType = !GameModel.mIsChageColorType;
			if (GameModel.mGameModeId == 1) {
				int mState = PlayerPrefs.GetInt("GameState"+GameModel.mWireTypeMode+""+GameModel.mGameModeId,0);
				
				// Mode 1 states 0 and 1 lead to the fixed targets 35 and 50. From state 2 the
				// stored target grows by 5, so 50 is saved as 55 and read back at state 3.
				if (mState > 1) {
					PlayerPrefs.SetInt("TargetWire"+GameModel.mWireTypeMode+""+GameModel.mGameModeId,mTargetWire + 5);
				}
			} else if(GameModel.mGameModeId == 2) {
				PlayerPrefs.SetInt("TargetWire"+GameModel.mWireTypeMode+""+GameModel.mGameModeId,mTargetWire + 30);
				PlayerPrefs.SetInt("TargetTime"+GameModel.mWireTypeMode+""+GameModel.mGameModeId,mTargetTime + 30);
			}else if(GameModel.mGameModeId == 4) {
				// Mode 4 adds 30 seconds, and setGamePlan then derives the pencil count, so 60 s
				// gives 18.
				PlayerPrefs.SetInt("TargetTime"+GameModel.mWireTypeMode+""+GameModel.mGameModeId,mTargetTime+30);
			}
			mTargetCompleted = true;
			int mState1 = PlayerPrefs.GetInt("GameState"+GameModel.mWireTypeMode+""+GameModel.mGameModeId,0);
			PlayerPrefs.SetInt("GameState"+GameModel.mWireTypeMode+""+GameModel.mGameModeId,mState1+1);
			
			mWireCouter = 0;
			mPickedWireSounndCounter = 0;
			
			// Both flags make Update reload GamePlay once the sound ends. mTargetCompleted makes
			// the next Start show the completed popup, and with mPickedWire at or above the
			// target, Start builds a new plan.
			mIsTagetComplete = true;
			mIsRefresh = true;
		}
	}
	
	/// <summary>
	/// Maps a screen pixel to world space for a view 4.8 units wide and 8 high, centred on the
	/// origin, with y flipped. On a 480x800 screen, (240,400) gives (0,0) and (0,0) gives (-2.4,4).
	/// </summary>
	public Vector3 setParticalPos(float aX,float aY)
	{
		Vector3 pos = new Vector3(0,0,0);
		float y = 4;
		float x = 2.4f;
		float xpos = 4.8f/Screen.width;
		float ypos = 8.0f/Screen.height;
		float newX = -(x - (aX*xpos));
		float newY = y - (aY*ypos);
		pos.x = newX;
		pos.y = newY;
		
		return pos;
	}
	bool _mShowPosAnnimation = false;
	int _mAnnimationTime = 0;
	/// <summary>
	/// Turns the first emitter off on the 11th call after _mShowPosAnnimation is set. It counts
	/// calls, not time.
	/// </summary>
	void stopParticalAnimation()
	{
		if (_mShowPosAnnimation) {
			_mAnnimationTime ++;
			if (_mAnnimationTime > 10) {
				_mAnnimationTime = 0;
				_mShowPosAnnimation = false;
				_Particle[0].emit = false;
			}
		}
	}
	#region Rects intersect
	/// <summary>
	/// Returns whether the rects overlap and, if they do, the overlap area. For example,
	/// (0,0,10,10) and (5,5,10,10) give (5,5,5,5). With no overlap, area stays an empty rect.
	/// </summary>
	public bool Intersects(Rect r1, Rect r2, out Rect area) {
		
      
        area = new Rect();

        // does the provided rect intersect with this rect
        if (r2.Overlaps(r1)) {

            // determine x,y,width and height of the intersect rectangle
            float leftX = Mathf.Min(r1.xMax, r2.xMax);
            float rightX = Mathf.Max(r1.xMin, r2.xMin);
            
            float topY = Mathf.Min(r1.yMax, r2.yMax);
            float bottomY = Mathf.Max(r1.yMin, r2.yMin);
            
            area.x = Mathf.Min(leftX, rightX);
            area.y = Mathf.Min(topY, bottomY);

            area.width = Mathf.Max(0, leftX - rightX);
            area.height = Mathf.Max(0, topY - bottomY);

            return true;
        }
        return false;
    }
	#endregion
	/// <summary>
	/// Scales a length from the 480-wide design to the screen: x + x*(W-480)/480 = x*W/480, so 100
	/// becomes 200 on a 960-wide screen.
	/// </summary>
	private float ScaleX(float x) {
		float fActual = (Screen.width - 480f) / 480 * 100;
		float extra = x * fActual / 100;
		
		return x + extra;
	}
	
	/// <summary>
	/// Does the same for height against an 800-pixel base, so 100 becomes 150 at 1200 pixels high.
	/// </summary>
	private float ScaleY(float y) {
		float fActual = (Screen.height - 800f) / 800 * 100;
		float extra = y * fActual / 100;
		return y + extra;
	}
		
	/// <summary>
	/// Returns the angle in degrees of the vector from the destination to the source, in the range
	/// -180 to 180.
	/// </summary>
	double getAngle(float aSourceX,float aSourceY,float aDestiX,float aDestiY)
	{
		return Mathf.Atan2(aSourceY-aDestiY,aSourceX-aDestiX) * Rad2Deg;
	}
	
	/// <summary>
	/// Formats seconds as hh:mm:ss with two-digit parts, so 75 gives 00:01:15. sec/3600 is an
	/// integer division done before the Floor.
	/// </summary>
	private string Convert_Time(int sec)
    {
        double hh = Mathf.Floor(sec / 3600);
        double sech = sec % 3600;
        double mm = Mathf.Floor((float)(sech/ 60));
        double ss = Mathf.Ceil((float)(sech% 60));
		return ((hh < 10) ? "0"+hh.ToString() : hh.ToString()) + ":" + ((mm < 10) ? "0"+mm.ToString() : mm.ToString()) + ":" + ((ss < 10) ? "0"+ss.ToString() : ss.ToString());
    }
	
	/// <summary>
	/// Pads with leading zeros to five characters, so 42 gives 00042. Numbers with five or more
	/// digits are returned unchanged.
	/// </summary>
	private string GetTextFromInt(int score)
	{
		string tempString = "" + score;
		if(tempString.Length == 1)
		{
			tempString = "0000"+ tempString;
		}else if(tempString.Length == 2)
		{
			tempString = "000"+ tempString;
		}else if(tempString.Length == 3)
		{
			tempString = "00"+ tempString;
		}else if(tempString.Length == 4)
		{
			tempString = "0"+ tempString;
		}
		return tempString;
	}
	
	/// <summary>
	/// Pads the absolute value to eight digits, so -37 gives 00000037; callers add the minus sign
	/// themselves.
	/// </summary>
	private string GetTextFromInt2(int score)
	{
		score = Mathf.Abs(score);
		string tempString = "" + score;
		if(tempString.Length == 1)
		{
			tempString = "0000000"+ tempString;
		}else if(tempString.Length == 2)
		{
			tempString = "000000"+ tempString;
		}else if(tempString.Length == 3)
		{
			tempString = "00000"+ tempString;
		}else if(tempString.Length == 4)
		{
			tempString = "0000"+ tempString;
		}else if(tempString.Length == 5)
		{
			tempString = "000"+ tempString;
		}else if(tempString.Length == 6)
		{
			tempString = "00"+ tempString;
		}else if(tempString.Length == 7)
		{
			tempString = "0"+ tempString;
		}
		return tempString;
	}
}
