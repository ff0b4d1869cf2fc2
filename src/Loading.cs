/*
 * Draws a looping 12-frame progress spinner centered on the screen while the static
 * _isProgressRuning flag is true. Start forces portrait orientation and loads frames
 * "Loading/Progress/1" to "12" from Resources. FixedUpdate advances the frame index every fourth
 * step, whether the flag is set or not, so the animation keeps cycling in the background.
 */
using UnityEngine;

public class Loading : MonoBehaviour {

    public static bool _isProgressRuning = false;

    private Texture2D[] mProgressTexture = new Texture2D[12];
    private Rect _mProgressRect;

    private int _ScreenWidth, _ScreenHeight;

    private int _Width, _Height;

    // Use this for initialization
    void Start () 
    {
       

       Screen.orientation = ScreenOrientation.Portrait;
       
        // Blocks the main thread for 250 ms before the frames are loaded.
        System.Threading.Thread.Sleep(250);

        for (int i = 0; i < mProgressTexture.Length; i++)
        {
            mProgressTexture[i] = Resources.Load("Loading/Progress/" + (i + 1), typeof(Texture2D)) as Texture2D;
        }
	
	}
    private int mCounter = 0;
    private int _Index=0;
    private int _IndexProcessing = 0;
	
    void OnGUI()
    {
        if (_isProgressRuning)
        {
            // The size is frame 0's size plus 40, then scaled. At 480x800, a 100x100 frame is
            // drawn 140x140 at (170, 330).
            GUI.DrawTexture(new Rect((Screen.width - ScaleX(mProgressTexture[0].width + 40)) / 2, (Screen.height - ScaleY(mProgressTexture[0].height + 40)) / 2, ScaleX(mProgressTexture[0].width + 40), ScaleY(mProgressTexture[0].height + 40)), mProgressTexture[_Index]);
        }
    }

    void FixedUpdate()
    {
        mCounter++;
        // The counter must exceed 3, so the index moves on every fourth FixedUpdate call and wraps
        // from 11 back to 0.
        if (mCounter > 3)
        {
            _Index++;
            if (_Index > 11)
            {
                _Index = 0;
            }

            

            mCounter = 0;

            _IndexProcessing++;
            if (_IndexProcessing > 2)
            {
                _IndexProcessing = 0;
            }
        }
    }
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
