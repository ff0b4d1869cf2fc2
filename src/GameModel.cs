/*
 * Holds game-wide state in static fields so any script can read or change it without a reference
 * to an instance. The fields cover score, sound flags, speed, unlocked level, coins, mode, pattern
 * and color ids, color tables, and the current GameState and GameScene. Start and Update have
 * empty bodies, so the component does no work of its own; the class is used through its statics.
 */
using UnityEngine;

public class GameModel : MonoBehaviour {

    public static int _mScore = 0;
    public static int mScore;

    public static bool _isSoundEnabled = false;

    public static bool _IsBackgroundSoundPlaying = false;

    public static float _GameSpeed=0;

    public static bool _ConsumeSpeedSlower = false;

    public static int mUnLockedLevel = 1;
    public static int mTotalCoins;
    public static int mCoinCounter;
    public static int mScoreInf;
    public static int mWireTypeMode = 1;
    public static bool mIsTimeAttack = false;
	public static menuSound _menuSound;
    public static int mGameModeId = 1;
    public static int mPatternId=1;

    public static int mUnlockId=0;
    public static int mUnlockCounter=0;
    public static bool mIsUnlockedMode=false;

    public static int mSingle = 1;
    public static int mSingleColorId=1;

    /// <summary>
    /// Each row holds three strings: a zero-based position, a number and a color name. mColor
    /// starts with the same contents as mColorData1 but is a separate array.
    /// </summary>
    public static string [][] mColor = new string[][]{new string[]{"0","1","Red"},new string[]{"1","2","Green"},new string[]{"2","3","Yellow"}};
    public static string [][] mColorData1 = new string[][]{new string[]{"0","1","Red"},new string[]{"1","2","Green"},new string[]{"2","3","Yellow"}};
    public static string [][] mColorData2 = new string[][]{new string[]{"0","4","Sky Blue"},new string[]{"1","5","Pink"},new string[]{"2","6","Purple"}};

    public static bool mIsChageColorType = false;

    public static bool mSaveScore = false;
    public static bool mIsNotifiedRecord = false;
    public enum GameState
    {
        GameStateStanding,
        GameStatePlaying,
        GameStatePaused,
        GameStateCompleted,
        GameStateGameOver,
        GameStateLevelFailed

    }


    /// <summary>
    /// Values are set explicitly and start at 1, so a value cast from an int must lie between 1 and
    /// 5 to name a scene.
    /// </summary>
    public enum GameScene
    {
        SoundPopup=1,
        Menu =2,
        Score = 3,
        Scene = 4,
        ExitScene=5

    }

    /// <summary>
    /// State before any scene logic runs: the standing state and the SoundPopup scene.
    /// </summary>
    public static GameState _GameState = GameState.GameStateStanding;
    public static GameScene _GameScene = GameScene.SoundPopup;

	// Use this for initialization
	void Start () {

            
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    /// <summary>
    /// Same 480x800 scaling as GuiButton: at 720 wide, ScaleX(100) returns 150.
    /// </summary>
    private float ScaleX(float x)
    {
        float scaleValue = (Screen.width - 480) / 480f * 100;
        float value = x * scaleValue / 100;
        return x + value;
    }
    private float ScaleY(float y)
    {
        float scaleValue = (Screen.height - 800) / 800f * 100;
        float value = y * scaleValue / 100;
        return y + value;
    }
}
