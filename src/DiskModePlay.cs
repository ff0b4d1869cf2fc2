/*
 * Runs one play session of a layered disk-tapping game as a Unity MonoBehaviour. Disks for four
 * stacked layers are added to one list, one per frame, from fixed coordinate tables, and the
 * player must tap only disks of the topmost layer still present. Each frame in playing state,
 * Update loads disks, tracks the current layer and its coin rewards, handles touches, slides the
 * help panel, runs the mode-2 countdown and the burn flash, and plays the game-over slide; OnGUI
 * draws the scene and HUD from the same fields. Score and coins live in the static GameModel and
 * are saved to PlayerPrefs under keys prefixed by the mode id. In paused state both loops switch
 * to the pause menu, and a new round with the other coordinate set loads once the list is empty.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


/**
 * Class name: DiskModePlay
 * This class displays the disks layer by layer over the background image.
 * The user needs to select the disks of the current layer; selecting a disk
 * of a wrong layer burns it and costs one life.
 */
public class DiskModePlay : MonoBehaviour {
    /// <summary>
    /// Ids passed to ButtonClicked by the pause-menu buttons and the sound toggle, which picks its
    /// action by switching on them.
    /// </summary>
    private const int RESUME_ID = 1;
    private const int NEWGAME_ID = 2;
    private const int RATEUS_ID = 3;
    private const int BUTTON_ID_SOUND = 4;
    private Texture2D mTexture;
    private Texture2D mTexturePaused;
    private Texture2D mTextureStorry;
    private Texture2D mTextureOver;
    private Texture2D mTextureTimeOver;
    private Texture2D mTextureBlack;
    private Texture2D mTextureRed;
    private Texture2D mTextureBar;
    private Texture2D mTextureBase;
    private Texture2D mTextureTarget;
    private Texture2D mTextureInfinityBar;
    private Texture2D mTextureUnlock;
    private Rect mRectUnlock;
    private Rect mRectTarget;
    private Rect mRectOver;
    private Rect mRect;
    private Rect mRectBar;
    private Rect mRectBase;
    private Rect mRectStorry;
    private GuiButton mButtonNew;
    private GuiButton mButtonResume;
    private GuiButton mButtonRateUs;
    private GuiButton mButtonSound;
    private bool isLayerOneEnabled;
    private bool isLayerTwoEnabled;
    private bool isLayerThreeEnabled;
    private bool isLayerFourEnabled;
    /// <summary>
    /// Point at whichever layer table loadDisks is reading from, chosen from mLayerCounter and
    /// mIsFirst.
    /// </summary>
    private float[] mTempX;
    private float[] mTempY;
    /// <summary>
    /// Index of the next disk to add within the current layer's table; it returns to 0 when that
    /// layer is exhausted.
    /// </summary>
    private int mListCounter;
    /// <summary>
    /// False while disks are still being added (or a new round is due); true once all 54 disks are
    /// in the list, which enables taps and layer tracking.
    /// </summary>
    private bool mIsLoaded = false;
    /// <summary>
    /// Seconds elapsed in mode 2 after the help panel is dismissed, compared against mTargetTime.
    /// </summary>
    private float mTimer;
    /// <summary>
    /// Incremented by a wrong tap and then once per frame while the burn flash shows; above 20 the
    /// flash ends, so a burn lasts about twenty frames.
    /// </summary>
    private int mBurnedCounter;
    private int mRound = 1;
    private GUIStyle FontScore;
    private int mTargetTime = 60;
    /// <summary>
    /// Lives; a wrong tap takes one, and a new round resets them to 3. In mode 3 reaching zero does
    /// not end the game.
    /// </summary>
    public int mLifeCounter = 3;
    [SerializeField]
    private AudioClip[] mClip;

    private RateusPopup _RateUsPopup;
    private AudioPlayer _AudioPlayer;
    private LayerSound _LayerSound;
    /// <summary>
    /// Static so it keeps its value when the scene is reloaded; once true, the help panel is
    /// skipped and taps go to the disks.
    /// </summary>
    public static bool mIsNotified = false;
    private bool mIsGameOver;
    /// <summary>
    /// Static and flipped at each new round, so rounds alternate between the mL* and mLL*
    /// coordinate tables, even across scene reloads.
    /// </summary>
    public static bool mIsFirst = false;

    private int mLayerCounter = 0;
    /// <summary>
    /// Index in mDiskList of the last disk hit; OnGUI redraws it on top, and the burn timer clears
    /// its wrong-pressed flag.
    /// </summary>
    private int mPressedIndex;
    private bool isOk = false;
    /// <summary>
    /// While true, further taps are ignored; Update clears it as soon as any disk is removed off
    /// the bottom of the screen.
    /// </summary>
    private bool isPresssedStick;
    private bool isExplossin = false;
    private bool isHelpScreenDisplayed = false;
    private List<Disk> mDiskList = new List<Disk>();
    /// <summary>
    /// Counts correct taps in a row; a wrong tap resets it to 0.
    /// </summary>
    private int mStickCounter = 0;
    private float _TouchX;
    private float _TouchY;
    /// <summary>
    /// Disks left in the current layer: set to the layer's length when the layer becomes current,
    /// and decremented on each correct tap.
    /// </summary>
    private int mDiskCounter;
    private bool mIsCompleted = false;
    private bool mConfirmNotification = false;
    public List<Bonus> mBonusList = new List<Bonus>();
    private bool mIsPlayedNotifySound;
    private static string test = null;

//1
    private float[] mL1X = {-14,176,360,-22,167,355,-38, 143, 337, -46,156, 342, 26};
    private float[] mL1Y = {-24, 4, -15, 161, 193, 170, 345, 389, 357, 531, 569, 543, 700};

//2
    private float[] mL2X = {-11,174,352,1,182,356,-11,174,365,-43,139,309,-31,182};
    private float[] mL2Y = {-39,-44,26,143,150,214,324,341,401,500,523,573,680,680};

//3
    private float[] mL3X = {-107,64,268,115,386,-55,266,90,280,-42,128,310};
    private float[] mL3Y = {62,8,32,202,176,373,308,494,502,616,674,680};

//4
    private float[] mL4X = {-70,111,280,-89,80,230,394,68,350,2,182,360,75,250,-67};
    private float[] mL4Y = {-62, -80,-47,128,68,157,92,243,285,411,429,464,583,610,690};

    /// <summary>
    /// Layer tables for rounds where mIsFirst is false. Each has the same length as its mL
    /// counterpart, so the shared index ranges still hold.
    /// </summary>
    private float[] mLL1X = {208,-48,168,390,-132,75,272,-77,167,376,-16,158,344 };
    private float[] mLL1Y = {-112, 123 , 87 ,35 ,339, 267, 243, 516, 453, 473, 686, 642, 670};

    private float[] mLL2X = {69,344,4,190,375,-72,148,361,-104, 130, 314, -30,	188	,444 };
    private float[] mLL2Y = {-84,-84, 79, 104,118,239,312,312,421,488,485,633,670,604 };

    private float[] mLL3X = {320,-22,166,90,290,-63,228,405,52,335,-107,113 };
    private float[] mLL3Y = {-52,56,38,206,160,315,366,332,480,529,618,671 };

    private float[] mLL4X = {240,427,111,326,-16,202,370,-109,68,230,396,-93,80,250,418 };
    private float[] mLL4Y = {-77,-64,68,92,185,225,299,334,341,427,482,508,514,601,663 };

    private float[] mX = { 365, 413,440,395,461,363,414,444,322 };
    private float[] mY = { 280,214,291,351,426,434,527,597,357 };

    /// <summary>
    /// Layer number shown in the HUD as "L: 0n"; it starts at 4 because the top layer is loaded
    /// last.
    /// </summary>
    private int mDiskLayerCounter = 4;
    private bool mIsReadyToOver;
    /// <summary>
    /// Frames counted after the game-over image has settled; past 50 the GameOver scene loads.
    /// </summary>
    private int mOverCounter;
    private bool mIsTimeOver;


    /// <summary>
    /// Loads textures, lays out rects in a 480x800 reference scaled to the screen, wires the
    /// buttons, and reads saved score and coins. It must run before Update or OnGUI use these
    /// fields.
    /// </summary>
    void Start() {

        FontScore = new GUIStyle();
        // Font size grows with screen width: 20 at width 480, 30 at width 720.
        FontScore.fontSize = 20 * Screen.width / 480;
        mTexture = Resources.Load<Texture2D>("game/bg");
        mTexturePaused = Resources.Load<Texture2D>("Paused/paused");
        mTextureBlack = Resources.Load<Texture2D>("mainMenu/blackbg");
        mTextureRed = Resources.Load<Texture2D>("game/red");
        mTextureOver = Resources.Load<Texture2D>("game/over");
        mTextureTimeOver = Resources.Load<Texture2D>("game/timeover");
        mTextureStorry = Resources.Load<Texture2D>("Paused/story");
        mTextureInfinityBar = Resources.Load<Texture2D>("game/infinityBar");
        mTextureBar = Resources.Load<Texture2D>("game/bar");
        mTextureBase = Resources.Load<Texture2D>("game/base");
        mTextureTarget = Resources.Load<Texture2D>("game/helpScreen");

        // The help panel starts beyond the right edge, so that Update can slide it in 10% of the
        // width per frame.
        mRectTarget = new Rect(Screen.width + ScaleX(100), (Screen.height) * 33 / 100, ScaleX(mTextureTarget.width), ScaleY(mTextureTarget.height));
        mRectBar = new Rect(0, 0, Screen.width, Screen.height * 6 / 100);
        float _w = ScaleX(mTextureOver.width);
        // The game-over image starts above the screen and Update moves it down until it is
        // vertically centered.
        mRectOver = new Rect((Screen.width - _w) / 2, ScaleY(-200), _w, ScaleY(mTextureOver.height));
        mRect = new Rect(0, 0, Screen.width, Screen.height);
        mRectStorry = new Rect((Screen.width-ScaleX( mTextureStorry.width))/2, Screen.height * 55 / 100, ScaleX(mTextureStorry.width), ScaleY(mTextureStorry.height));
        mRectBase = new Rect((Screen.width) * 80 / 100, (Screen.height) * 95 / 100, ScaleX(mTextureBase.width), ScaleY(mTextureBase.height));
        _RateUsPopup = new RateusPopup();
        mTextureUnlock = Resources.Load<Texture2D>("game/congratulation");

        mRectUnlock = new Rect((Screen.width - ScaleX(mTextureUnlock.width)) / 2, ScaleY(50), ScaleX(mTextureUnlock.width), ScaleY(mTextureUnlock.height));

        mButtonResume = new GuiButton("Paused/1", 0, 0, DiskModePlay.RESUME_ID);
        mButtonResume.ButtonPressedEvent += ButtonClicked;
        mButtonResume.X = (Screen.width - mButtonResume.Width) / 2;
        mButtonResume.Y = Screen.height * 27 / 100;

        mButtonNew = new GuiButton("Paused/2", 0, 0, DiskModePlay.NEWGAME_ID);
        mButtonNew.ButtonPressedEvent += ButtonClicked;
        mButtonNew.X = (Screen.width - mButtonNew.Width) / 2;
        mButtonNew.Y = Screen.height * 35 / 100;


        mButtonRateUs = new GuiButton("Paused/3", 0, 0, DiskModePlay.RATEUS_ID);
        mButtonRateUs.ButtonPressedEvent += ButtonClicked;
        mButtonRateUs.X = (Screen.width - mButtonNew.Width) / 2;
        mButtonRateUs.Y = Screen.height * 43 / 100;

        // Read here so the unlock check in GamePlay sees the saved unlock id.
        GameModel.mUnlockId = PlayerPrefs.GetInt("UnlockId", 0);
        if (GameModel._isSoundEnabled) {
            mButtonSound = new GuiButton("game/soundon", 0, 0, DiskModePlay.BUTTON_ID_SOUND);
        } else {
            mButtonSound = new GuiButton("game/soundoff", 0, 0, DiskModePlay.BUTTON_ID_SOUND);
        }
        mButtonSound.X = (Screen.width) * 80 / 100;
        mButtonSound.Y = Screen.height * 15 / 100;
        mButtonSound.ButtonPressedEvent += ButtonClicked;
        GameModel._GameState = GameModel.GameState.GameStatePlaying;
        // The scene must contain objects tagged AudioPlayer and LayerSound with those components;
        // FindGameObjectWithTag returns null otherwise, and the GetComponent calls that follow
        // would throw.
        GameObject _AudioPlayerObject = GameObject.FindGameObjectWithTag("AudioPlayer");
        // Keys are the mode id followed by a suffix, e.g. mode 2 reads "2Score" and "2Coin", so
        // each mode keeps its own totals.
        GameModel.mScore = PlayerPrefs.GetInt(GameModel.mGameModeId + "Score", 0);
        GameModel.mCoinCounter = PlayerPrefs.GetInt(GameModel.mGameModeId + "Coin", 0);
        _AudioPlayer = _AudioPlayerObject.GetComponent<AudioPlayer>();
        _AudioPlayer.StopSound();
        _AudioPlayer.PlaySound(1);
        GameObject _LayerSoundObject = GameObject.FindGameObjectWithTag("LayerSound");
        _LayerSound = _LayerSoundObject.GetComponent<LayerSound>();
    }

    /// <summary>
    /// Adds at most one disk per call and is called every frame while mIsLoaded is false, so a full
    /// stack of 54 disks builds over 54 frames, top layer last. Finishing a layer table moves
    /// mLayerCounter to the next layer. When the count passes 53, the round is marked loaded and
    /// lives, timer and counters are reset.
    /// </summary>
    public void loadDisks() {
        // Cleared on every call so that, after the next round loads, updateDiskLayerCounter treats
        // each layer as new again and repeats its sound and coin reward.
        isLayerOneEnabled = false;
        isLayerTwoEnabled = false;
        isLayerThreeEnabled = false;
        isLayerFourEnabled = false;

        if(mLayerCounter<4) {

            if (mLayerCounter == 0) {
                
                if (mIsFirst) {
                    mTempX = mL1X;
                    mTempY = mL1Y;
                }
                else {
                    mTempX = mLL1X;
                    mTempY = mLL1Y;
                }
            }else if(mLayerCounter ==1) {
                if (mIsFirst) {
                    mTempX = mL2X;
                    mTempY = mL2Y;
                }
                else {
                    mTempX = mLL2X;
                    mTempY = mLL2Y;
                }

            }else if(mLayerCounter==2) {
                if (mIsFirst) {
                    mTempX = mL3X;
                    mTempY = mL3Y;
                } else {
                    mTempX = mLL3X;
                    mTempY = mLL3Y;
                }

            }
            if(mLayerCounter==3) {
                if (mIsFirst) {
                    mTempX = mL4X;
                    mTempY = mL4Y;
                }
                else {
                    mTempX = mLL4X;
                    mTempY = mLL4Y;
                }
            }

            // Example: with 13 entries in layer 1, the call that adds index 12 sets mListCounter
            // to 13, which equals the length, so it wraps to 0 and layer 2 starts on the next
            // call.
            if (mListCounter < mTempX.Length) {
                mDiskList.Add(new Disk(mTempX[mListCounter], mTempY[mListCounter]));
                mListCounter++;
                mIsLoaded = false;
                if (mListCounter == mTempX.Length) {
                    mListCounter = 0;
                    mLayerCounter += 1;
                }
            }
        }
        
        // 54 disks means all four layers are in; from here on loadDisks is not called until the
        // list is empty again.
        if (mDiskList.Count > 53) {
            mIsLoaded = true;
            mListCounter = 0;
            mLayerCounter = 0;
            mBurnedCounter = 0;
            mLifeCounter = 3;
            mTimer = 0;
            // Flipping here makes the next round use the other coordinate set.
            mIsFirst =!mIsFirst;
            mRound++;
        }

    }

    /// <summary>
    /// Handles the buttons shown in paused state; each GuiButton calls this with the id it was
    /// built with.
    /// </summary>
    private void ButtonClicked(int aId) {
        switch (aId) {
            case DiskModePlay.RESUME_ID:
                GameModel._GameState = GameModel.GameState.GameStatePlaying;
                if (!_AudioPlayer.IsAudioPlaying) {
                    _AudioPlayer.PlaySound(1);
                }
                break;
            case DiskModePlay.NEWGAME_ID:
                mTimer = 0;
                // The scene reload does not reset static fields, so mIsNotified and mIsFirst carry
                // over into the new game.
                Application.LoadLevel("DiskModePlay");
                _AudioPlayer.PlaySound(1);
                break;
            case DiskModePlay.RATEUS_ID:
                _RateUsPopup.IsRateUsShow = true;
                break;
            case DiskModePlay.BUTTON_ID_SOUND:
                // Toggles the shared sound flag and swaps the button image to match; turning sound
                // off also stops the background audio.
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
        }
    }

    /// <summary>
    /// Reads only the first touch, and only at its Began phase. The touch y is flipped because
    /// touch positions start at the bottom of the screen while GUI rects start at the top.
    /// </summary>
    public void HandleInput() {

        if (GameModel._GameState == GameModel.GameState.GameStatePlaying && Input.touchCount > 0) {
            Touch touch = Input.GetTouch(0);
            Vector2 touchPosition = touch.position;
            TouchPhase touchPhase = touch.phase;
            switch (touchPhase) {
                case TouchPhase.Began:
                    _TouchX = (int)touchPosition.x;
                    _TouchY = (int)(Screen.height - touchPosition.y);
                    // Until the help panel is dismissed, any tap on the screen starts its exit
                    // slide instead of testing disks.
                    if (!mIsNotified) {
                        if (mRect.Contains(new Vector2(_TouchX, _TouchY))) {
                            mConfirmNotification = true;
                        }
                    } else {
                        checkPressedDisk();
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Works out the current layer from how many disks remain, since correct taps remove disks from
    /// the top layer, which sits at the highest indexes. Example: 54 disks gives layer 4; after 15
    /// removals, 39 remain and layer 3 becomes current. On first entry to layers 3, 2 and 1 it
    /// plays that layer's sound and adds 5 saved coins; entering layer 1 also flags the round as
    /// complete. With an empty list no branch matches and the label keeps its last value.
    /// </summary>
    public void updateDiskLayerCounter() {
        if (mIsLoaded) {
            if (mDiskList.Count > 39) {
                if (!isLayerFourEnabled) {
                    mDiskCounter = mL4Y.Length;
                    isLayerFourEnabled = true;
                }
                mDiskLayerCounter = 4;

            } else if (mDiskList.Count > 27 && mDiskList.Count <= 39) {

                if (!isLayerThreeEnabled) {
                    if (GameModel._isSoundEnabled) {
                        _LayerSound.PlaySound(0);
                    }
                    mDiskCounter = mL3Y.Length;
                    isLayerThreeEnabled = true;
                    GameModel.mCoinCounter += 5;
                    PlayerPrefs.SetInt(GameModel.mGameModeId + "Coin", GameModel.mCoinCounter);
                }
                mDiskLayerCounter = 3;
            } else if (mDiskList.Count > 13 && mDiskList.Count <= 27) {

                if (!isLayerTwoEnabled) {
                    if (GameModel._isSoundEnabled) {
                        _LayerSound.PlaySound(1);
                    }
                    mDiskCounter = mL2Y.Length;
                    isLayerTwoEnabled = true;
                    GameModel.mCoinCounter += 5;
                    PlayerPrefs.SetInt(GameModel.mGameModeId + "Coin", GameModel.mCoinCounter);

                }
                mDiskLayerCounter = 2;
            } else if (mDiskList.Count > 0 && mDiskList.Count <= 13) {
                if (!isLayerOneEnabled) {
                    if (GameModel._isSoundEnabled) {
                        _LayerSound.PlaySound(2);
                    }
                    GameModel.mCoinCounter += 5;
                    PlayerPrefs.SetInt(GameModel.mGameModeId + "Coin", GameModel.mCoinCounter);
                    mDiskCounter = mL1Y.Length;
                    isLayerOneEnabled = true;
                    mIsCompleted = true;
                }
                mDiskLayerCounter = 1;
            }
        }

    }

    /// <summary>
    /// Tests the stored touch point against disks from the highest index down, so the disk drawn
    /// last, which is on top, is hit first. Only that first hit is judged: a disk within the
    /// current layer's index range is marked pressed and scores 5, while any other disk burns,
    /// costs a life and, in mode 3, 10 points. Returns false when taps are blocked by loading, a
    /// falling pressed disk or an active burn; otherwise it returns true even if nothing was hit.
    /// </summary>
    public bool checkPressedDisk() {
        if (!mIsLoaded || isPresssedStick || isExplossin) {
            return false;
        }
        isOk = false;
        for (int _counter = mDiskList.Count - 1; _counter >= 0; _counter--) {
            if (mDiskList[_counter].mRect.Contains(new Vector2(_TouchX, _TouchY))) {

                if (!isOk) {
                    mPressedIndex = _counter;
                    isOk = true;
                }
                // Top layer: indexes 39-53, valid only while more than 39 disks remain.
                if (mDiskList.Count > 39 && _counter > 38 && _counter <= 53) {
                    mDiskList[_counter].mIsPressed = true;
                    isPresssedStick = true;
                    isExplossin = false;
                    mStickCounter++;
                    mDiskCounter--;
                    GameModel.mScore += 5;
                    PlayerPrefs.SetInt(GameModel.mGameModeId + "Score", GameModel.mScore);
                    if (GameModel._isSoundEnabled) {
                        // The tap sound depends on the wire type mode: clip 9 or 10 for modes 9
                        // and 10, clip 5 otherwise. The same choice repeats in each layer branch
                        // below.
                        if (GameModel.mWireTypeMode == 9) {
                            this.GetComponent<AudioSource>().clip = mClip[9];
                        } else if (GameModel.mWireTypeMode == 10) {
                            this.GetComponent<AudioSource>().clip = mClip[10];
                        } else {
                            this.GetComponent<AudioSource>().clip = mClip[5];
                        }
                        this.GetComponent<AudioSource>().loop = false;
                        this.GetComponent<AudioSource>().Play();
                    }
                    test = "Pressed.........." + mDiskCounter;
                    break;
                } else if (mDiskList.Count > 27 && mDiskList.Count <= 39 && _counter > 26 && _counter <= 38) {
                    GameModel.mScore += 5;
                    PlayerPrefs.SetInt(GameModel.mGameModeId + "Score", GameModel.mScore);
                    mDiskList[_counter].mIsPressed = true;
                    isPresssedStick = true;
                    isExplossin = false;
                    mStickCounter++;
                    mDiskCounter--;
                    if (GameModel._isSoundEnabled) {
                        if (GameModel.mWireTypeMode == 9) {
                            this.GetComponent<AudioSource>().clip = mClip[9];
                        } else if (GameModel.mWireTypeMode == 10) {
                            this.GetComponent<AudioSource>().clip = mClip[10];
                        } else {
                            this.GetComponent<AudioSource>().clip = mClip[5];
                        }
                        this.GetComponent<AudioSource>().loop = false;
                        this.GetComponent<AudioSource>().Play();
                    }
                    test = "Pressed.........." + mDiskCounter;
                    break;
                } else if (mDiskList.Count > 13 && mDiskList.Count <= 27 && _counter > 12 && _counter <= 26) {
                    GameModel.mScore += 5;
                    PlayerPrefs.SetInt(GameModel.mGameModeId + "Score", GameModel.mScore);
                    mDiskList[_counter].mIsPressed = true;
                    isPresssedStick = true;
                    isExplossin = false;
                    mStickCounter++;
                    mDiskCounter--;
                    if (GameModel._isSoundEnabled) {
                        if (GameModel.mWireTypeMode == 9) {
                            this.GetComponent<AudioSource>().clip = mClip[9];
                        } else if (GameModel.mWireTypeMode == 10) {
                            this.GetComponent<AudioSource>().clip = mClip[10];
                        } else {
                            this.GetComponent<AudioSource>().clip = mClip[5];
                        }
                        this.GetComponent<AudioSource>().loop = false;
                        this.GetComponent<AudioSource>().Play();
                    }
                    test = "Pressed.........." + mDiskCounter;
                    break;
                } else if (mDiskList.Count > 0 && mDiskList.Count <= 13 && _counter >= 0 && _counter <= 12) {
                    GameModel.mScore += 5;
                    PlayerPrefs.SetInt(GameModel.mGameModeId + "Score", GameModel.mScore);
                    mDiskList[_counter].mIsPressed = true;
                    isPresssedStick = true;
                    isExplossin = false;
                    mStickCounter++;
                    mDiskCounter--;
                    if (GameModel._isSoundEnabled) {
                        if (GameModel.mWireTypeMode == 9) {
                            this.GetComponent<AudioSource>().clip = mClip[9];
                        } else if (GameModel.mWireTypeMode == 10) {
                            this.GetComponent<AudioSource>().clip = mClip[10];
                        } else {
                            this.GetComponent<AudioSource>().clip = mClip[5];
                        }
                        this.GetComponent<AudioSource>().loop = false;
                        this.GetComponent<AudioSource>().Play();
                    }
                    test = "Pressed.........." + mDiskCounter;
                    break;
                } else {
                    // Only mode 3 charges points for a wrong tap; there the score can go below
                    // zero, and a Bonus with argument 6 is added to the floating bonus list.
                    if (GameModel.mGameModeId == 3) {
                        GameModel.mScore -= 10;
                        mBonusList.Add(new Bonus(6));
                        PlayerPrefs.SetInt(GameModel.mGameModeId + "Score", GameModel.mScore);
                    }
                    test = "Pressed..................else";
                    // Starts the burn: a red overlay in OnGUI and a frame count in Update that
                    // later clears this flag and the disk's wrong-pressed mark.
                    isExplossin = true;
                    mDiskList[_counter].mIsWrongPressed = true;
                    mStickCounter = 0;
                    mBurnedCounter++;
                    mLifeCounter--;
                    if (GameModel._isSoundEnabled) {
                        this.GetComponent<AudioSource>().clip = mClip[6];
                        this.GetComponent<AudioSource>().loop = false;
                        this.GetComponent<AudioSource>().Play();
                    }
                    break;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Runs once per frame. Escape toggles pause, or leaves to the GameOption scene when already
    /// paused. The playing branch advances every running effect and the game logic in a fixed
    /// order: bonuses, disks, game over, help panel, timer, loss check, loading, layer tracking,
    /// input, burn. The paused branch feeds touches to the pause menu and the rate popup.
    /// </summary>
    void Update() {

        if (Input.GetKeyDown(KeyCode.Escape)) {

            if (GameModel._GameState == GameModel.GameState.GameStatePaused) {
                // While the rate popup is open, Escape closes only the popup instead of leaving
                // the scene.
                if (!_RateUsPopup.IsRateUsShow) {
                    mTimer = 0;
                    Application.LoadLevel("GameOption");
                    _AudioPlayer.PlaySound(0);
                } else {
                    _RateUsPopup.IsRateUsShow = false;
                }
            } else {
                if (GameModel._GameState == GameModel.GameState.GameStatePlaying) {
                    GameModel._GameState = GameModel.GameState.GameStatePaused;
                    if (_AudioPlayer.IsAudioPlaying) {
                        _AudioPlayer.StopSound();
                    }
                } else {
                    GameModel._GameState = GameModel.GameState.GameStatePlaying;
                }
            }
        }
        if (GameModel._GameState == GameModel.GameState.GameStatePlaying) {
            GamePlay.checkUnlockMode();
            if (GameModel.mIsUnlockedMode) {
                // The unlock banner stays up for 150 frames, then mIsUnlockedMode is cleared.
                GameModel.mUnlockCounter++;
                if (GameModel.mUnlockCounter > 150) {
                    GameModel.mUnlockCounter = 0;
                    GameModel.mIsUnlockedMode = false;
                }
            }

            for (int _counter = 0; _counter < mBonusList.Count; _counter++) {
                mBonusList[_counter].update();
                // Bonuses are dropped once they rise more than ScaleY(200) above the top edge; the
                // index is stepped back so that the element shifted into this slot is not skipped.
                if (mBonusList[_counter].mRect.y < -ScaleY(200)) {
                    mBonusList.RemoveAt(_counter);
                    _counter--;
                }
            }
            for (int _counter = 0; _counter < mDiskList.Count; _counter++) {
                mDiskList[_counter].update();
                // Removing a disk that has fallen below the screen is what unblocks the next tap
                // and lowers the count that decides the current layer.
                if (mDiskList[_counter].mRect.y > Screen.height + 100) {
                    mDiskList.RemoveAt(_counter);
                    isPresssedStick = false;
                }
            }
            if (mIsGameOver) {
                // Moves the game-over image down 0.8% of the screen height per frame until it
                // passes the vertical center, then starts the 50-frame wait before the GameOver
                // scene.
                if (mRectOver.y > (Screen.height - mRectOver.height) / 2) {
                    mIsReadyToOver = true;
                }
                else {
                    mRectOver.y += (Screen.height) * 0.8f / 100;
                }
            }
            if (mIsReadyToOver) {
                mOverCounter++;
                if (mOverCounter > 50) {
                    Application.LoadLevel("GameOver");
                }
            }
            if (!mIsNotified) {
                // The notification sound is tried each frame until the audio source is idle, then
                // played once.
                if (!mIsPlayedNotifySound) {
                    if (GameModel._isSoundEnabled) {
                        this.GetComponent<AudioSource>().clip = mClip[8];
                        this.GetComponent<AudioSource>().loop = false;
                        if (!this.GetComponent<AudioSource>().isPlaying) {
                            this.GetComponent<AudioSource>().Play();
                            mIsPlayedNotifySound = true;
                        }
                    }
                }
                // Slides the help panel left 10% of the width per frame and snaps it to center.
                // After a tap confirms, it keeps sliding left until it reaches ScaleX(-500), and
                // only then does play begin.
                if (mRectTarget.x > (Screen.width - mRectTarget.width) / 2) {
                    mRectTarget.x -= (Screen.width) * 10 / 100;
                } else {
                    if (!mConfirmNotification) {
                        mRectTarget.x = (Screen.width - mRectTarget.width) / 2;
                    }
                }
                if (mConfirmNotification) {
                    if (mRectTarget.x > ScaleX(-500)) {
                        mRectTarget.x -= (Screen.width) * 10 / 100;
                    } else {
                        mIsNotified = true;
                    }
                }
            }
            if (GameModel.mGameModeId == 2) {
                if (mIsNotified) {
                    // The countdown runs only in mode 2 and stops once it reaches mTargetTime,
                    // e.g. 60 seconds.
                    if (mTimer < mTargetTime) {
                        mTimer += Time.deltaTime;
                    }
                }
            }
            if (mLifeCounter <= 0 || (mTimer >= mTargetTime && GameModel.mGameModeId == 2)) {
                // Mode 3 has no end: losing all lives or time does not trigger game over there.
                if (GameModel.mGameModeId != 3) {
                    _AudioPlayer.StopSound();
                    if (mTimer >= mTargetTime && GameModel.mGameModeId == 2) {
                        mIsTimeOver = true;
                    }
                    mIsGameOver = true;
                }
            }
            if (!mIsLoaded) {
                // mIsCompleted was set when layer 1 became current. Paying here, before loading
                // restarts, grants the bonus once per cleared round.
                if (mIsCompleted) {
                    // The round-complete bonus of 5 coins; its sound plays only while sound is enabled.
                    GameModel.mCoinCounter += 5;
                    PlayerPrefs.SetInt(GameModel.mGameModeId + "Coin", GameModel.mCoinCounter);
                    if (GameModel._isSoundEnabled) {
                        this.GetComponent<AudioSource>().clip = mClip[3];
                        this.GetComponent<AudioSource>().loop = false;
                        this.GetComponent<AudioSource>().Play();
                    }
                    mIsCompleted = false;
                }
                loadDisks();
            }
            updateDiskLayerCounter();

            HandleInput();

            // A new round waits until the list is empty and the current sound has finished, then
            // loading resumes next frame.
            if (mDiskList.Count == 0 && !this.GetComponent<AudioSource>().isPlaying) {

                mIsLoaded = false;

            }

            if (isExplossin) {
                mBurnedCounter++;
            }
            // Ends the burn flash about twenty frames after the wrong tap and clears the mark on
            // the burned disk.
            if (mBurnedCounter > 20) {
                mBurnedCounter = 0;
                isExplossin = false;
                mDiskList[mPressedIndex].mIsWrongPressed = false;
            }

        } else {
            mButtonNew.HandleInput();
            mButtonResume.HandleInput();
            mButtonRateUs.HandleInput();
            mButtonSound.HandleInput();
            if (Input.touchCount > 0) {
                Touch touch = Input.GetTouch(0);
                Vector2 touchPosition = touch.position;
                TouchPhase touchPhase = touch.phase;

                switch (touchPhase) {
                    case TouchPhase.Began:
                        float touchX = touchPosition.x;
                        float touchY = Screen.height - touchPosition.y;
                        if (!_RateUsPopup.IsRateUsShow) {
                            // A tap on the story image opens a web page with Application.OpenURL,
                            // but only while the rate popup is closed.
                            if (mRectStorry.Contains(new Vector2(touchX, touchY))) {
                                Application.OpenURL("http://www.apps-portal.example/links/goto_story_app.aspx?platform=wp");
                            }

                        }

                        break;
                }
            }
            if (_RateUsPopup.IsRateUsShow) {
                _RateUsPopup.HandleInput();
            }
        }

    }

    /// <summary>
    /// Draws in layers from back to front: background, disks in list order (so higher indexes cover
    /// lower ones), HUD bar, layer label, the pressed disk again on top, burn overlay, help dimming
    /// and panel, game-over images, bonuses and unlock banner. In paused state it draws either the
    /// rate popup or the pause menu.
    /// </summary>
    void OnGUI() {

        if (GameModel._GameState == GameModel.GameState.GameStatePlaying) {
            GUI.DrawTexture(mRect, mTexture);
            for (int i = 0; i < mDiskList.Count; i++) {
                mDiskList[i].onGUI();
            }
            
            if (GameModel.mGameModeId != 3) {
                GUI.DrawTexture(mRectBar, mTextureBar);
                GUI.Label(new Rect(ScaleX(380), ScaleY(15), ScaleX(200), ScaleY(60)), "<color=White>" + GetTextFromInt2(GameModel.mScore) + "</color>", FontScore);
                GUI.Label(new Rect(ScaleX(120), ScaleY(15), ScaleX(200), ScaleY(100)), "<color=White>" + GetTextFromInt(GameModel.mCoinCounter) + "</color>", FontScore);
                // A leading "0" pads lives to two digits, e.g. 3 shows as "03".
                GUI.Label(new Rect(ScaleX(40), ScaleY(15), ScaleX(200), ScaleY(100)), "<color=White>0" + mLifeCounter + "</color>", FontScore);

                if (GameModel.mGameModeId == 2) {
                    // Shows the remaining whole seconds, e.g. mTimer 0.3 gives (int)59.7 = 59,
                    // shown as "00:00:59".
                    GUI.Label(new Rect(ScaleX(250), ScaleY(15), ScaleX(200), ScaleY(100)), "<color=White>" + Convert_Time((int)(mTargetTime - (mTimer))) + "</color>", FontScore);
                } else {
                    GUI.Label(new Rect(ScaleX(250), ScaleY(15), ScaleX(200), ScaleY(100)), "<color=White>--:--</color>", FontScore);

                }
            } else {
                GUI.DrawTexture(mRectBar, mTextureInfinityBar);
                // In mode 3 a negative score is shown with a leading minus sign, because the
                // padded text is always built from the absolute value.
                if (GameModel.mScore >= 0) {
                    GUI.Label(new Rect(ScaleX(290), ScaleY(15), ScaleX(200), ScaleY(60)), "<color=White>" + GetTextFromInt2(GameModel.mScore) + "</color>", FontScore);
                } else {
                    GUI.Label(new Rect(ScaleX(290), ScaleY(15), ScaleX(200), ScaleY(60)), "<color=White>-" + GetTextFromInt2(GameModel.mScore) + "</color>", FontScore);
                }
                GUI.Label(new Rect(ScaleX(50), ScaleY(15), ScaleX(200), ScaleY(100)), "<color=White>" + GetTextFromInt(GameModel.mCoinCounter) + "</color>", FontScore);
            }
            GUI.DrawTexture(mRectBase, mTextureBase);
            GUI.Label(new Rect(ScaleX(410), ScaleY(772), ScaleX(200), ScaleY(100)), "<color=White>L: 0" + mDiskLayerCounter + "</color>", FontScore);
            if (isPresssedStick) {
                // Drawn a second time so that the pressed disk appears above every other disk.
                mDiskList[mPressedIndex].onGUI();
            }
            if (isExplossin) {
                GUI.DrawTexture(mRect, mTextureRed);
            }
            if (!mIsNotified) {
                GUI.DrawTexture(mRect, mTextureBlack);
            }
            // Drawn every frame; once dismissed it rests off-screen to the left, so it is no
            // longer visible.
            GUI.DrawTexture(mRectTarget, mTextureTarget);
            if (mIsGameOver) {
                GUI.DrawTexture(mRect, mTextureBlack);
                if (mIsTimeOver) {
                    GUI.DrawTexture(mRectOver, mTextureTimeOver);
                } else {
                    GUI.DrawTexture(mRectOver, mTextureOver);
                }
            }

            for (int i = 0; i < mBonusList.Count; i++) {
                mBonusList[i].onGui();
            }
            if (GameModel.mIsUnlockedMode) {
                GUI.DrawTexture(mRectUnlock, mTextureUnlock);
            }
        } else {
            if (_RateUsPopup.IsRateUsShow) {
                _RateUsPopup.OnGui();
            } else {
                GUI.DrawTexture(mRect, mTexturePaused);
                mButtonResume.OnGui();
                mButtonNew.OnGui();
                mButtonRateUs.OnGui();
                GUI.DrawTexture(mRectStorry, mTextureStorry);
                mButtonSound.OnGui();
            }
        }

    }
    /// <summary>
    /// Scales a coordinate from the 480-wide reference layout to the screen; the formula reduces to
    /// x * width / 480, e.g. 100 becomes 150 on a 720-wide screen.
    /// </summary>
    float ScaleX(float x) {
        float multiplier = ((Screen.width - 480f) / 480f) * 100f;
        float increment = x * multiplier / 100;
        return x + increment;
    }
    /// <summary>
    /// Same as ScaleX for heights, against an 800-tall reference: y * height / 800, e.g. 15 becomes
    /// 24 on a 1280-tall screen.
    /// </summary>
    float ScaleY(float y) {
        float multiplier = ((Screen.height - 800f) / 800f) * 100f;
        float increment = y * multiplier / 100;
        return y + increment;
    }
    /// <summary>
    /// Formats whole seconds as HH:MM:SS with two digits per part, e.g. 60 gives "00:01:00" and 45
    /// gives "00:00:45".
    /// </summary>
    private string Convert_Time(int sec) {
        double newHours = Mathf.Floor((sec / 3600));
        double remainingSeconds = sec % 3600;
        double newMinutes = Mathf.Floor((float)(remainingSeconds / 60));
        double newSeconds = Mathf.Ceil((float)(remainingSeconds % 60));
        return ((newHours < 10 ? "0" + newHours.ToString() : newHours.ToString()) + ":" + (newMinutes < 10 ? "0" + newMinutes.ToString() : newMinutes.ToString()) + ":" + (newSeconds < 10 ? "0" + newSeconds.ToString() : newSeconds.ToString()));
    }
    /// <summary>
    /// Left-pads with zeros to five characters, e.g. 42 becomes "00042"; text of five or more
    /// characters is returned unchanged.
    /// </summary>
    private string GetTextFromInt(int score) {
        string points = string.Empty + score;
        if (points.Length == 1) {
            points = "0000" + points;
        } else if (points.Length == 2) {
            points = "000" + points;
        } else if (points.Length == 3) {
            points = "00" + points;
        } else if (points.Length == 4) {
            points = "0" + points;
        }
        return points;
    }
    /// <summary>
    /// Pads the absolute value to eight digits, e.g. 1234 becomes "00001234" and -30 becomes
    /// "00000030"; callers add any minus sign themselves.
    /// </summary>
    private string GetTextFromInt2(int score) {
        score = Mathf.Abs(score);
        string points = string.Empty + score;
        if (points.Length == 1) {
            points = "0000000" + points;
        } else if (points.Length == 2) {
            points = "000000" + points;
        } else if (points.Length == 3) {
            points = "00000" + points;
        } else if (points.Length == 4) {
            points = "0000" + points;
        } else if (points.Length == 5) {
            points = "000" + points;
        } else if (points.Length == 6) {
            points = "00" + points;
        } else if (points.Length == 7) {
            points = "0" + points;
        }
        return points;
    }
}
