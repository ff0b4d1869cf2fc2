/*
 * Shows a password prompt overlay while the static isElnonorAuthentication flag is true. When the
 * typed text matches a password fetched from a server, it stores 20000 under the "Coin"
 * PlayerPrefs key. Start sizes the popup, alert and buttons from a 480x800 layout and starts
 * readTextFromServer. Update routes touches to the edit and submit buttons, or to the alert's OK
 * button, depending on _isAlerShowing, and OnGUI draws the matching view. Edit opens the on-screen
 * keyboard, submit compares the text and switches to the alert, and OK closes the whole overlay.
 */
using UnityEngine;
using System.Collections;

public class Elnonor_Authentication : MonoBehaviour {

    public static bool isElnonorAuthentication = false;

    private bool _isAlerShowing;

    private Texture2D mTexturePop, mTextureAlert, blackTexture;

    private Rect mRectPop, mRectAlert;

    private GuiButton mEditButton, mOkButton, mSubmitButton, mAlertOkButton;

    private string mServerPassword = string.Empty;
    private string mEnterPassword = string.Empty;
    private string mCheck = string.Empty;

    private GUISkin _GuiSkin;
    private GUIStyle FontScore;

    private TouchScreenKeyboard keyboardName;
    // Use this for initialization
	void Start () 
    {
        FontScore = new GUIStyle();

        // Font size scales with width from 25 at 480 pixels; at 1080 wide, integer math gives
        // 25*1080/480 = 56.
        FontScore.fontSize = 25 * Screen.width / 480;

        // A 1x1 black texture that OnGUI stretches over the whole screen at 0.8 alpha to dim the
        // scene behind the popup.
        blackTexture = new Texture2D(1, 1);
        blackTexture.SetPixel(0, 0, Color.black);
        blackTexture.Apply();

        mTexturePop = Resources.Load("Authentication/popup") as Texture2D;

        // Centers the scaled popup; mRectAlert below is centered the same way.
        mRectPop = new Rect((Screen.width - ScaleX(mTexturePop.width)) / 2, (Screen.height - ScaleY(mTexturePop.height)) / 2, ScaleX(mTexturePop.width), ScaleY(mTexturePop.height));

        mTextureAlert = Resources.Load("Authentication/Alert") as Texture2D;

        mRectAlert = new Rect((Screen.width - ScaleX(mTextureAlert.width)) / 2, (Screen.height - ScaleY(mTextureAlert.height)) / 2, ScaleX(mTextureAlert.width), ScaleY(mTextureAlert.height));

        // Edit uses id 1 and submit uses id 2; both go to Edit_Button_Event, which switches on the
        // id.
        mEditButton = new GuiButton("Authentication/edit", 0, 0, 1);
        mEditButton.X = mRectPop.x + ScaleX(5);
        mEditButton.Y = mRectPop.y + ScaleY(83);
        mEditButton.Width = mRectPop.width;
        mEditButton.ButtonPressedEvent += Edit_Button_Event;

        mSubmitButton = new GuiButton("Authentication/submit", 0, 0, 2);
        mSubmitButton.X = (Screen.width - mSubmitButton.Width) / 2;
        mSubmitButton.Y = mRectPop.y + ScaleY(180);
        mSubmitButton.ButtonPressedEvent += Edit_Button_Event;



        // mOkButton and mAlertOkButton refer to the same object; its id 1 is handled by
        // Alert_Button_Event.
        mAlertOkButton = mOkButton = new GuiButton("Authentication/ok", 0, 0, 1);
        mAlertOkButton.X = (Screen.width - mAlertOkButton.Width) / 2;
        mAlertOkButton.Y = mRectAlert.y + ScaleY(245);
        mAlertOkButton.ButtonPressedEvent += Alert_Button_Event;

        // Until the response arrives, mServerPassword has no characters, and
        // PasswordAuthentication requires a non-empty server value, so a submit made earlier never
        // matches.
        StartCoroutine(readTextFromServer());
    }

    IEnumerator readTextFromServer()
    {
        WWW www = new WWW("http://auth.example/other/psw.php");
        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log(www.error);
        }
        else
        {
            Debug.Log("Password received");
            string _serverpsw = www.text;
            mServerPassword = _serverpsw;
        }


    }





    /// <summary>
    /// Clears both flags, so the overlay closes and, when it is next opened, shows the prompt
    /// instead of the alert.
    /// </summary>
    void Alert_Button_Event(int aId) {
        switch (aId)
        {
            case 1:
                _isAlerShowing = false;
                isElnonorAuthentication = false;
                break;
        
        
        }
    }

    void Edit_Button_Event(int aId) {
        switch (aId)
        {
            case 1:
                mEnterPassword = string.Empty;

                // The keyboard opens with the cleared text; OnGUI copies its text back into
                // mEnterPassword every call.
                keyboardName = TouchScreenKeyboard.Open(mEnterPassword);

                break;
            case 2:
                 // The result message is built before the alert is shown, so the alert always
                 // displays the latest comparison.
                 PasswordAuthentication();

                _isAlerShowing = true;
                break;


            
        }
    }

    private void PasswordAuthentication()
    {

        // Case and surrounding spaces are ignored: "Abc " matches "abc".
        string keyboardPSW = mEnterPassword.ToLower().Trim();
        string serverPSW = mServerPassword.ToLower().Trim();

        if (serverPSW.Length > 0 && keyboardPSW.Equals(serverPSW))
        {
            Debug.Log("Matched");
             
          PlayerPrefs.SetInt("Coin", 20000);

            mCheck = " Set 20000 in \n\n File is Sucessful ";

        }
        else {

            Debug.Log("Not Matched");
            mCheck = "Sorry  Password \n\n is not Match   ";
            
        }


    }


	// Update is called once per frame
	void Update () 
    {
        if (isElnonorAuthentication)
        {
            // Escape closes the overlay from either view. In the alert view, the same key press
            // also reaches the check below in that frame and loads "Menu".
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                isElnonorAuthentication = false;
            }

            if (!_isAlerShowing)
            {
                mEditButton.HandleInput();
                mSubmitButton.HandleInput();
            }
            else
            {
                mAlertOkButton.HandleInput();

                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    Application.LoadLevel("Menu");
                }
            }
        }
	}

    void OnGUI()
    {
        if (isElnonorAuthentication)
        {
            // The keyboard text is polled on every OnGUI call, so the label shows typing as it
            // happens.
            if (keyboardName != null)
            {
                mEnterPassword = keyboardName.text;
            }
            Color temp = GUI.color;
            //black texture alpha
            GUI.color = new Color(temp.r, temp.g, temp.b, 0.8f);

            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), blackTexture);
            GUI.color = temp;
            if (!_isAlerShowing)
            {
                
                GUI.DrawTexture(mRectPop, mTexturePop);
                mEditButton.OnGui();
                mSubmitButton.OnGui();
                
                GUI.Label(new Rect(mEditButton.X + ScaleX(30), mEditButton.Y + ScaleY(10), ScaleX(200), ScaleY(200)), "<color=white>" + mEnterPassword + "</color>", FontScore);
                
       
            }
            else
            {
                GUI.DrawTexture(mRectAlert, mTextureAlert);
                mAlertOkButton.OnGui();
                GUI.Label(new Rect(mRectAlert.x + ScaleX(10), mRectAlert.y + ScaleY(60), ScaleX(200), ScaleY(200)), "<color=white>" + mCheck + "</color>", FontScore);
            }
        }
    }


    /// <summary>
    /// Scales a size from a 480-wide layout: at 720 wide, scaleValue is 50 and x = 100 becomes 150,
    /// which is x*Screen.width/480; ScaleY does the same with 800 and the height.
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
