/*
 * Drives the difficulty and mode selection screen: Start reads the saved coin total, hides level
 * locks whose coin threshold is met, builds four immediate-mode mode buttons and restores the
 * saved mode. Update slides two notification textures in and out, passes input to the mode buttons
 * and reapplies the lock state every frame, while OnGUI draws the buttons, overlays and popup
 * text. The public OnClicked handlers gate each level on GameModel.mTotalCoins, write the chosen
 * wire type and lives into GameModel and GamePlay, and load the GamePlay scene. Most of this is
 * skipped while SubmitScore.isSubmitScorePopupIsOpen is true.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonClicked : MonoBehaviour
{
	/// <summary>
	/// Lock overlays per level; index i loses its lock once coins reach 300 * (i + 1), for i from 0
	/// to 6.
	/// </summary>
	public Button[] mImageLock;
	/// <summary>
	/// Level number images indexed in step with mImageLock, so it needs an entry for every index
	/// the loop in Start reaches.
	/// </summary>
	public Image[] mImageNumber;
	/// <summary>
	/// Promotion lock over the first level, shown only while coins are under 300, unlock visibility
	/// is on and the level1 pref is not 1.
	/// </summary>
	public Button mPromotionLock;
	/// <summary>
	/// Promotion lock over the fifth level, shown only while coins are from 1200 to 1499, unlock
	/// visibility is on and the level2 pref is not 1.
	/// </summary>
	public Button mPromotionLock1;
	/// <summary>
	/// One-pixel black texture built in Start and stretched over the screen behind the Loading
	/// label.
	/// </summary>
	Texture2D mTextureBlack;
	/// <summary>
	/// Slides in when Medium or a higher level is picked while mode 4 is selected.
	/// </summary>
	Texture2D mTextureTarget;
	/// <summary>
	/// Slides in when a level is picked without enough coins; mInfo is drawn on top of it.
	/// </summary>
	Texture2D mTextureTextPopup;
	Texture2D mBlack;

	/// <summary>
	/// Rects start parked off-screen to the right, which keeps them hidden although OnGUI draws
	/// them every frame.
	/// </summary>
	Rect mRectTarget;
	Rect mRectPopup;
	Rect mRect;
	/// <summary>
	/// Set just before a scene load so OnGUI covers the screen with the Loading label.
	/// </summary>
	public bool mIsPressed = false;
	GUIStyle FontScore;
	BannerAddImp _BannerAddImp;
	/// <summary>
	/// mIsNotified starts the target slide-in; mConfirmNotification, set by a touch, slides it out
	/// and then both are cleared. The Text pair does the same for the popup.
	/// </summary>
	bool mIsNotified = false;
	bool mConfirmNotification = false;
	bool mIsNotifiedText = false;
	bool mConfirmNotificationText = false;
	LayerSound _LayerSound;
	GUIStyle FontLevel;
	static string mInfo;
	int mCoinCount;
	/// <summary>
	/// Four mode toggle buttons with ids 1 to 4, laid out as a two by two grid.
	/// </summary>
	GuiButton[] mButton = new GuiButton[4];

	void Start()
	{
		FontLevel = new GUIStyle ();
		// Integer math scales from a 480 px wide reference and truncates: at width 720, 25 * 720 /
		// 480 = 37.
		FontLevel.fontSize = 25 * Screen.width/480;
		GameModel.mTotalCoins = PlayerPrefs.GetInt ("Coin", 0);
		GameModel.mScoreInf = 0;
		GameModel.mIsNotifiedRecord = false;
		// Built once here, so the popup text shows the coin count read at start.
		mInfo = "You have earned " + GameModel.mTotalCoins + " coins \n till now Game will open locked \n levels itself as soon as you \n will earn sufficient coins.\n So keep on playing :)";
		FontScore = new GUIStyle ();
		FontScore.fontSize = 50 * Screen.width/480;
		// Grid origin: first row at 52% of the height, 2% of the width from the left.
		int lYPos 				= Screen.height 	* 	52/(100);
		int lXpos 				= Screen.width 		* 	 2/(100);
		mTextureBlack			= new Texture2D(1, 1); 
		mTextureTarget			= Resources.Load<Texture2D>("game/worn");
		// Starts 100 scaled pixels past the right edge, centered vertically; Update slides it in.
		mRectTarget 			= new Rect(Screen.width + ScaleX(100f), (Screen.height - ScaleY(mTextureTarget.height))/2, ScaleX(mTextureTarget.width), ScaleY(mTextureTarget.height));
		mTextureTextPopup		= Resources.Load<Texture2D>("mode/textpopup");
		mRectPopup 				= new Rect(Screen.width + ScaleX(100f), (Screen.height - ScaleY(mTextureTextPopup.height))/2, ScaleX(mTextureTextPopup.width), ScaleY(mTextureTextPopup.height));
		mBlack				 	= Resources.Load<Texture2D>("mainMenu/blackbg");     
		// SetPixel takes effect on the texture only after Apply.
		mTextureBlack.SetPixel (0, 0, Color.black);
		mTextureBlack.Apply ();
		mRect = new Rect (0, 0, Screen.width, Screen.height);  
		// Level i unlocks at 300 * (i + 1) coins: with 950 coins, indexes 0, 1 and 2 lose their
		// lock and number images, and index 3 keeps them.
		for (int i = 0; i < mImageLock.Length; i++) {
			if (i == 0 && GameModel.mTotalCoins >= 300) {
				mImageLock [i].image.enabled = false;
				mImageNumber [i].enabled = false;
				mPromotionLock.image.enabled = false;
			} else if (i == 1 && GameModel.mTotalCoins >= 600) {
				mImageLock [i].image.enabled = false;
				mImageNumber [i].enabled = false;
			} else if (i == 2 && GameModel.mTotalCoins >= 900) {
				mImageLock [i].image.enabled = false;
				mImageNumber [i].enabled = false;
			} else if (i == 3 && GameModel.mTotalCoins >= 1200) {
				mImageLock [i].image.enabled = false;
				mImageNumber [i].enabled = false;
			} else if (i == 4 && GameModel.mTotalCoins >= 1500) {
				mImageLock [i].image.enabled = false;
				mImageNumber [i].enabled = false;
				mPromotionLock1.image.enabled = false;
			} else if (i == 5 && GameModel.mTotalCoins >= 1800) {
				mImageLock [i].image.enabled = false;
				mImageNumber [i].enabled = false;
			} else if (i == 6 && GameModel.mTotalCoins >= 2100) {
				mImageLock [i].image.enabled = false;
				mImageNumber [i].enabled = false;
			}
		}
		GameModel.mSaveScore = false;
		// Buttons 0 and 1 fill the upper row, then x resets and buttons 2 and 3 go at 75% of the
		// height; at width 480 the columns sit at x = 9 and x = 244.
		for (int i = 0; i < mButton.Length; i++) {
			// Each button gets the images mode/N and mode/Np and hands its id N to
			// ModeButtonClicked when pressed.
			mButton [i] = new GuiButton ("mode/" + (i + 1), "mode/" + (i + 1) + "p", 0, 0, i + 1);
			mButton [i].ButtonPressedEvent += new GuiButton.ButtonPressed (ModeButtonClicked);
			mButton [i].X = lXpos;
			mButton [i].Y = lYPos;
			lXpos += Screen.width * 49 / 100;
			if (i == 1) {
				lYPos = Screen.height * 75 / 100;
				lXpos = Screen.width * 2 / 100;
			}
		}
		// An unset pref reads as 0, which falls back to mode 1.
		GameModel.mGameModeId = PlayerPrefs.GetInt ("ToggaleSelection", 0);
		if (GameModel.mGameModeId == 0) {
			GameModel.mGameModeId = 1;
		}
		checkRadioButton ();
		// Any exception from the banner setup is swallowed; _BannerAddImp is taken first, as OnGUI
		// uses it.
		try {

			_BannerAddImp = GetComponent<BannerAddImp>();
			InitializeAddHandler._GoogleBannerTopAd.ShowGoogleBannerAdd ();
		} catch {

		}
		// Runs after the loop so the promotion locks also follow the stored prefs, not only the
		// coin thresholds.
		DisableLockButton ();
		ELNONOR_PromotionHandler.CheckUnlockStatus ();
	}

	/// <summary>
	/// Recomputes lock visibility. CheckUnLockActivation may rewrite the stored coin total, so the
	/// total is read again after it. Each promotion lock shows only when its conditions hold, and
	/// the 300 and 1500 coin thresholds then hide locks 0 and 4 whatever the promotion state.
	/// </summary>
	void DisableLockButton()
	{
		CheckUnLockActivation ();
		GameModel.mTotalCoins = PlayerPrefs.GetInt ("Coin", 0);
		if (CheckUnlockVisibility.isUnlockVisible && PlayerPrefs.GetInt ("level1") != 1 && GameModel.mTotalCoins < 300) {
			mPromotionLock.image.enabled = true;
		} else {
			mPromotionLock.image.enabled = false;
		}
		if (CheckUnlockVisibility.isUnlockVisible && PlayerPrefs.GetInt ("level2") != 1 &&
			GameModel.mTotalCoins >= 1200 && GameModel.mTotalCoins < 1500) {
			mPromotionLock1.image.enabled = true;
		} else {
			mPromotionLock1.image.enabled = false;
		}
		if (GameModel.mTotalCoins >= 300) {
			mImageLock [0].image.enabled = false;
			mImageNumber [0].enabled = false;
			mPromotionLock.image.enabled = false;
		}
		if (GameModel.mTotalCoins >= 1500) {
			mImageLock [4].image.enabled = false;
			mImageNumber [4].enabled = false;
			mPromotionLock1.image.enabled = false;
		}
	}

	/// <summary>
	/// Grants coins once per promotion level. When level1 is 1, Coin is set to exactly 300,
	/// replacing the stored total, and the Test flag stops this from running again; level2 sets
	/// 1500 through Test1. Example: with 40 coins and level1 = 1, Coin becomes 300, which unlocks
	/// index 0 on the next check.
	/// </summary>
	void CheckUnLockActivation()
	{
		if (PlayerPrefs.GetInt ("level1") == 1 && PlayerPrefs.GetInt ("Test") != 1) {
			PlayerPrefs.SetInt("Coin",300);
			PlayerPrefs.SetInt ("Test",1);
		}
		if (PlayerPrefs.GetInt ("level2") == 1 && PlayerPrefs.GetInt ("Test1") != 1) {
			PlayerPrefs.SetInt("Coin",1500);
			PlayerPrefs.SetInt ("Test1",1);
		}
	}

	/// <summary>
	/// Each frame, unless the submit-score popup is open: Escape returns to Menu, the mode buttons
	/// read input and the two notifications animate.
	/// </summary>
	void Update()
	{
		if (!SubmitScore.isSubmitScorePopupIsOpen) {
			if (Input.GetKeyDown (KeyCode.Escape) && !SubmitScore.isSubmitScorePopupIsOpen) {
				Application.LoadLevel ("Menu");
			}
			for (int i = 0; i < mButton.Length; i++) {
				mButton [i].HandleInput ();
			}  
			DisableLockButton ();
			if (mIsNotified == true) {
				// Slides left by 2% of the screen width per frame until centered, then snaps to
				// center; at width 480 that is 9 px per frame.
				if (mRectTarget.x > (Screen.width - mRectTarget.width) / 2) {
					mRectTarget.x -= Screen.width * 2 / 100;
				} else if (mConfirmNotification == false) {
					mRectTarget.x = (Screen.width - mRectTarget.width) / 2;
				}
				// After a touch it keeps sliding left until x reaches ScaleX(-500), then the rect
				// is parked off-screen right again and both flags are cleared so it can be shown
				// again.
				if (mConfirmNotification == true) {
					if (mRectTarget.x > ScaleX (-500)) {
						mRectTarget.x -= Screen.width * 2 / 100;
					} else {
						mRectTarget = new Rect (Screen.width + ScaleX (100f), (Screen.height - ScaleY (mTextureTarget.height)) / 2, ScaleX (mTextureTarget.width), ScaleY (mTextureTarget.height));
						mIsNotified = false;
						mConfirmNotification = false;
					}
				}
			}
			if (mIsNotifiedText == true) {
				if (mRectPopup.x > (Screen.width - mRectPopup.width) / 2) {
					mRectPopup.x -= Screen.width * 2 / 100;
				} else if (mConfirmNotificationText == false) {
					mRectPopup.x = (Screen.width - mRectPopup.width) / 2;
				}
				if (mConfirmNotificationText == true) {
					if (mRectPopup.x > ScaleX (-500)) {
						mRectPopup.x -= Screen.width * 2 / 100;
					} else {
						mRectPopup = new Rect (Screen.width + ScaleX (100f), (Screen.height - ScaleY (mTextureTextPopup.height)) / 2, ScaleX (mTextureTextPopup.width), ScaleY (mTextureTextPopup.height));
						mIsNotifiedText = false;
						mConfirmNotificationText = false;
					}
				}
			}
			// A touch that begins while a notification is showing confirms it, with the target
			// notification checked first. The return skips the trailing DisableLockButton for that
			// frame.
			if (Input.touchCount > 0) {
				if (Input.GetTouch (0).phase == TouchPhase.Began) {
					if (mIsNotified == true) {
						mConfirmNotification = true;
						return;
					}
					if (mIsNotifiedText == true) {
						mConfirmNotificationText = true;
						return;
					}
				}
			}
		}
		// Also runs while the submit-score popup is open, so the locks still follow the stored
		// coins.
		DisableLockButton ();
	}

	/// <summary>
	/// Draw order sets the layering: mode buttons, Loading overlay, dimming background, then both
	/// notification textures on top.
	/// </summary>
	void OnGUI() 
	{
		if (!SubmitScore.isSubmitScorePopupIsOpen) {
			for (int i = 0; i < mButton.Length; i++) {
				mButton [i].OnGui ();
			}  
			if (mIsPressed == true) {
				GUI.DrawTexture (mRect, mTextureBlack);
				GUI.Label (new Rect (ScaleX (150f), ScaleY (400f), ScaleX (200f), ScaleY (60f)), "<color=White>Loading...</color>", FontScore);
			}
			_BannerAddImp.SetXAndY (true, Screen.width, 80, true);
			if (mIsNotified == true || mIsNotifiedText == true) {
				GUI.DrawTexture (mRect, mBlack);
			}
			GUI.DrawTexture (mRectTarget, mTextureTarget);
			GUI.DrawTexture (mRectPopup, mTextureTextPopup);
			// Centers the info text across the popup by measuring it with FontLevel, and places it
			// 5% of the screen height below the popup's top.
			Vector2 lTextSize = FontLevel.CalcSize (new GUIContent (mInfo));
			GUI.Label (new Rect (mRectPopup.x + (mRectPopup.width - lTextSize.x) / 2, mRectPopup.y + Screen.height * 5 / 100, ScaleX (200), ScaleY (100)), "<color=White>" + mInfo + "</color>", FontLevel);
		}
	}

	/// <summary>
	/// Always open; sets wire type 1 and three lives before loading GamePlay.
	/// </summary>
	public void OnClickedBaby()
	{
		if (SubmitScore.isSubmitScorePopupIsOpen) {
			return;
		}
		GameModel.mWireTypeMode = 1;
		GamePlay.mLifeCounter = 3;
		mIsPressed = true;
		Application.LoadLevel ("GamePlay");
		// Code after LoadLevel still runs in this call, so the banner is hidden as the scene
		// changes.
		InitializeAddHandler._GoogleBannerTopAd.HideGoogleBanner ();
	}

	public void OnClickedEasy()
	{
		if (SubmitScore.isSubmitScorePopupIsOpen) {
			return;
		}
		// Below 300 coins the info popup slides in instead of a scene load.
		if (GameModel.mTotalCoins >= 300) {
			mIsPressed = true;
			GameModel.mWireTypeMode = 2;
			GamePlay.mLifeCounter = 3;
			Application.LoadLevel ("GamePlay");
			InitializeAddHandler._GoogleBannerTopAd.HideGoogleBanner ();
		} else {
			mIsNotifiedText = true;
		}	
	}

	public void OnClickedNormal()
	{
		if (SubmitScore.isSubmitScorePopupIsOpen) {
			return;
		}
		if (GameModel.mTotalCoins >= 600) {
			mIsPressed = true;
			GameModel.mWireTypeMode = 3;
			GamePlay.mLifeCounter = 3;
			Application.LoadLevel ("GamePlay");
			InitializeAddHandler._GoogleBannerTopAd.HideGoogleBanner ();
		} else {
			mIsNotifiedText = true;
		}
	}

	public void OnClickedMedium()
	{
		if (SubmitScore.isSubmitScorePopupIsOpen) {
			return;
		}
		if (GameModel.mTotalCoins >= 900) {
			// From Medium up, a level is refused in mode 4 and the target notification shows
			// instead.
			if (GameModel.mGameModeId == 4) {
				mIsNotified = true;
			} else {
				mIsPressed = true;
				GameModel.mWireTypeMode = 4;
				GamePlay.mLifeCounter = 3;
				Application.LoadLevel ("GamePlay");
				InitializeAddHandler._GoogleBannerTopAd.HideGoogleBanner ();
			}
		} else {
			mIsNotifiedText = true;
		}
	}

	public void OnClickedHard()
	{
		if (SubmitScore.isSubmitScorePopupIsOpen) {
			return;
		}
		if (GameModel.mTotalCoins >= 1200) {
			if (GameModel.mGameModeId == 4) {
				mIsNotified = true;
			} else {
				mIsPressed = true;
				GameModel.mWireTypeMode = 5;
				GamePlay.mLifeCounter = 3;
				Application.LoadLevel ("GamePlay");
				InitializeAddHandler._GoogleBannerTopAd.HideGoogleBanner ();
			}
		} else {
			mIsNotifiedText = true;
		}
	}

	public void OnClickedCrazy()
	{
		if (SubmitScore.isSubmitScorePopupIsOpen) {
			return;
		}
		if (GameModel.mTotalCoins >= 1500) {
			if (GameModel.mGameModeId == 4) {
				mIsNotified = true;
			} else {
				mIsPressed = true;
				GameModel.mWireTypeMode = 6;
				GamePlay.mLifeCounter = 3;
				Application.LoadLevel ("GamePlay");
				InitializeAddHandler._GoogleBannerTopAd.HideGoogleBanner ();
			}
		} else {
			mIsNotifiedText = true;
		}
	}

	public void OnClickedMad()
	{
		if (SubmitScore.isSubmitScorePopupIsOpen) {
			return;
		}
		if (GameModel.mTotalCoins >= 1800) {
			if (GameModel.mGameModeId == 4) {
				mIsNotified = true;
			} else {
				// Mad and Expert share wire type 13; mSingle 1 or 2 picks the sprite folder in
				// ChangeBg1, and Random.Range with int bounds gives a color id from 1 to 7.
				GameModel.mSingleColorId = Random.Range (1, 8);
				mIsPressed = true;
				GameModel.mSingle = 1;
				GameModel.mWireTypeMode = 13;
				GamePlay.mLifeCounter = 3;
				Application.LoadLevel ("GamePlay");
				InitializeAddHandler._GoogleBannerTopAd.HideGoogleBanner ();
			}
		} else {
			mIsNotifiedText = true;
		}
	}

	public void OnClickedExpert()
	{
		if (SubmitScore.isSubmitScorePopupIsOpen) {
			return;
		}
		if (GameModel.mTotalCoins >= 2100) {
			if (GameModel.mGameModeId == 4) {
				mIsNotified = true;
			} else {
				GameModel.mSingleColorId = Random.Range (1, 8);
				mIsPressed = true;
				GameModel.mSingle = 2;
				GameModel.mWireTypeMode = 13;
				GamePlay.mLifeCounter = 3;
				Application.LoadLevel ("GamePlay");
				InitializeAddHandler._GoogleBannerTopAd.HideGoogleBanner ();
			}
		} else {
			mIsNotifiedText = true;
		}
	}

	public void OnClickedTimeAttack()
	{

	}

	public void OnClickedFreeStyle()
	{

	}

	/// <summary>
	/// When unlock visibility is on, hides the banner, marks loading as running and opens the
	/// promotion scene for level1; CheckUnLockActivation later turns a level1 pref of 1 into 300
	/// coins.
	/// </summary>
	public void OnClickedUnlockNow()
	{

		if (CheckUnlockVisibility.isUnlockVisible) {
			InitializeAddHandler._GoogleBannerTopAd.HideGoogleBanner ();
			ELNONOR_PromotionHandler.CheckUnlockStatus ();
			Loading._isProgressRuning = true;
			ELNONOR_PromotionHandler.LoadPromoScene ("level1");
		}
	}

	/// <summary>
	/// Same as OnClickedUnlockNow, but for level2, which CheckUnLockActivation turns into 1500
	/// coins.
	/// </summary>
	public void OnClickedUnlockNow2()
	{

		if (CheckUnlockVisibility.isUnlockVisible) {
			InitializeAddHandler._GoogleBannerTopAd.HideGoogleBanner ();
			ELNONOR_PromotionHandler.CheckUnlockStatus ();
			Loading._isProgressRuning = true;
			ELNONOR_PromotionHandler.LoadPromoScene ("level2");
		}
	}

	/// <summary>
	/// Shows the selected mode's button with image mode/N and the other three with mode/Np. Nothing
	/// changes while a notification is showing, and a mode id outside 1 to 4 leaves the images as
	/// they are.
	/// </summary>
	public void checkRadioButton()
	{
		if (mIsNotifiedText == true || mIsNotified == true) {
			return;
		}
		if (GameModel.mGameModeId == 1) {
			mButton [1].ChangeButtonImage ("mode/" + 2 + "p");
			mButton [2].ChangeButtonImage ("mode/" + 3 + "p");
			mButton [3].ChangeButtonImage ("mode/" + 4 + "p");
			mButton [0].ChangeButtonImage ("mode/" + 1);
		} else if (GameModel.mGameModeId == 2) {
			mButton [0].ChangeButtonImage ("mode/" + 1 + "p");
			mButton [2].ChangeButtonImage ("mode/" + 3 + "p");
			mButton [3].ChangeButtonImage ("mode/" + 4 + "p");
			mButton [1].ChangeButtonImage ("mode/" + 2);
		} else if (GameModel.mGameModeId == 3) {
			mButton [0].ChangeButtonImage ("mode/" + 1 + "p");
			mButton [1].ChangeButtonImage ("mode/" + 2 + "p");
			mButton [3].ChangeButtonImage ("mode/" + 4 + "p");
			mButton [2].ChangeButtonImage ("mode/" + 3);
		} else if (GameModel.mGameModeId == 4) {
			mButton [0].ChangeButtonImage ("mode/" + 1 + "p");
			mButton [1].ChangeButtonImage ("mode/" + 2 + "p");
			mButton [2].ChangeButtonImage ("mode/" + 3 + "p");
			mButton [3].ChangeButtonImage ("mode/" + 4);
		}
	}

	/// <summary>
	/// Handles a mode button press by id. It stores the mode in GameModel, saves it under
	/// ToggaleSelection so Start restores it, and refreshes the images. Presses are ignored while
	/// the target notification is up, and other ids do nothing.
	/// </summary>
	void ModeButtonClicked(int aId)
	{
		if (mIsNotified == true) {
			return;
		}
		switch (aId) {
		case 1: 
			GameModel.mGameModeId = 1;
			PlayerPrefs.SetInt ("ToggaleSelection", GameModel.mGameModeId);
			checkRadioButton ();
			break;

		case 2: 
			GameModel.mGameModeId = 2;
			PlayerPrefs.SetInt ("ToggaleSelection", GameModel.mGameModeId);
			checkRadioButton ();
			break;

		case 3: 
			GameModel.mGameModeId = 3;
			PlayerPrefs.SetInt ("ToggaleSelection", GameModel.mGameModeId);
			checkRadioButton ();
			break;

		case 4: 
			GameModel.mGameModeId = 4;
			PlayerPrefs.SetInt ("ToggaleSelection", GameModel.mGameModeId);
			checkRadioButton ();
			break;
		}
	}

	/// <summary>
	/// Scales a value laid out for a 480 px width to the current width; the result equals x *
	/// Screen.width / 480. At width 960, scalex = 100 and scale_x = 100 for x = 100, so ScaleX(100)
	/// returns 200.
	/// </summary>
	float ScaleX(float x)
	{
		float scalex = (Screen.width - 480) / 480f * 100f;
		float scale_x = x * scalex / 100;
		return x + scale_x;
	}

	/// <summary>
	/// Same as ScaleX, but against an 800 px reference height; at height 1200, ScaleY(100) returns
	/// 150.
	/// </summary>
	float ScaleY(float y)
	{
		float scaley = (Screen.height - 800) / 800f * 100f;
		float scale_y = y * scaley / 100;
		return y + scale_y;
	}
}
