/*
 * An immediate-mode GUI button that draws a normal or pressed texture in a rect and raises
 * ButtonPressedEvent with its id when a touch begins and ends inside that rect. Owners call
 * HandleInput from Update and OnGui from OnGUI each frame; the _isPressed flag set in HandleInput
 * chooses the texture OnGui draws. Constructors that take positions or sizes scale them from a
 * 480x800 layout, while those that take a Rect use it unscaled. The string-based constructors load
 * textures from Resources and look up a LayerSound component by tag.
 */
using UnityEngine;
using System;

public class GuiButton {

    private Texture2D _ButtonNormal;
    private Texture2D _ButtonPressed;
    private LayerSound _LayerSound;
    private int _ButtonState;
    private Rect _RectButton;

    private bool _isPressed;

    private Vector2 position = new Vector2();

    public delegate void ButtonPressed(int id); 

    public event ButtonPressed ButtonPressedEvent;

    public GuiButton() { 
    
    }
    /**
     * normal, Pressed assets
     * 
     * **/
    public GuiButton(Texture2D normal, Texture2D Pressed,int buttonId) {
        this._ButtonNormal = normal;
        this._ButtonPressed = Pressed;
        ButtonId = buttonId;

        // The rect starts at the origin with scaled texture size; callers place it afterwards
        // through X and Y.
        _RectButton = new Rect(0, 0, ScaleX(_ButtonNormal.width), ScaleY(_ButtonNormal.height));

 }
    /**
     * normal, Pressed assets
     * FOR EXAMPLE :- left = 10 (x) and top = 380 (y)
     * **/
    public GuiButton(Texture2D normal, Texture2D pressed, float x, float y, int buttonId) {
        this._ButtonNormal = normal;
        this._ButtonPressed = pressed;
        ButtonId = buttonId;

        // Square textures use ScaleX for both sides so they stay square. On 720x1280, a 100x100
        // texture becomes 150x150 rather than 150x160.
        if (_ButtonNormal.width == _ButtonNormal.height)
        {
            _RectButton = new Rect(ScaleX(x), ScaleY(y), ScaleX(_ButtonNormal.width), ScaleX(_ButtonNormal.width));
        }
        else
        {
            _RectButton = new Rect(ScaleX(x), ScaleY(y), ScaleX(_ButtonNormal.width), ScaleY(_ButtonNormal.height));
        }
    }
    /**
   * normal, Pressed assets
   * FOR EXAMPLE :- left = 10 (x) and top = 380 (y)
   * use it if need to load resource at run time
   * **/
    public GuiButton(String normal, String pressed, float x, float y, int buttonId)
    {
        this._ButtonNormal = Resources.Load(normal, typeof(Texture2D)) as Texture2D;
        this._ButtonPressed = Resources.Load(pressed, typeof(Texture2D)) as Texture2D;
        ButtonId = buttonId;

        if (_ButtonNormal.width == _ButtonNormal.height)
        {
            _RectButton = new Rect(ScaleX(x), ScaleY(y), ScaleX(_ButtonNormal.width), ScaleX(_ButtonNormal.width));
        }
        else
        {
            _RectButton = new Rect(ScaleX(x), ScaleY(y), ScaleX(_ButtonNormal.width), ScaleY(_ButtonNormal.height));
        }

        try
        {
            GameObject soundObj = GameObject.FindGameObjectWithTag("LayerSound");
            _LayerSound = soundObj.GetComponent<LayerSound>();
        }
        catch (Exception e) { }
    }

    public GuiButton(Texture2D normal, Texture2D pressed, Rect rect, int buttonId) { 
        this._ButtonNormal = normal;
        this._ButtonPressed = pressed;
        ButtonId = buttonId;
        _RectButton = rect;
    }

    public GuiButton(Texture2D normal, Texture2D pressed, float x, float y, float width, float height, int buttonId) { 
        this._ButtonNormal = normal;
        this._ButtonPressed = pressed;
        ButtonId = buttonId;
        _RectButton = new Rect(ScaleX(x), ScaleY(y), ScaleX(width), ScaleY(height));
    }

    /// <summary>
    /// The rect has zero size until X, Y, Width, Height or RectButton set it, and a zero-size rect
    /// contains no point, so the button cannot be pressed before then.
    /// </summary>
    public GuiButton(Texture2D normal, int buttonId) {
        this._ButtonNormal = normal;
        ButtonId = buttonId;
        _RectButton = new Rect();
    }
    /**
     * normal, Pressed assets
     * FOR EXAMPLE :- left = 10 (x) and top = 380 (y)
     * use it if need to load resource at run time
     * **/
    public GuiButton(String normal, float x, float y, int buttonId)
    {
        this._ButtonNormal = Resources.Load(normal, typeof(Texture2D)) as Texture2D;
        // With no pressed texture, OnGui draws the normal texture at half alpha while the button
        // is pressed.
        this._ButtonPressed = null;
        ButtonId = buttonId;

        if (_ButtonNormal.width == _ButtonNormal.height)
        {
            _RectButton = new Rect(ScaleX(x), ScaleY(y), ScaleX(_ButtonNormal.width), ScaleX(_ButtonNormal.width));
        }
        else
        {
            _RectButton = new Rect(ScaleX(x), ScaleY(y), ScaleX(_ButtonNormal.width), ScaleY(_ButtonNormal.height));
        }

        try
        {
            GameObject soundObj = GameObject.FindGameObjectWithTag("LayerSound");
            _LayerSound = soundObj.GetComponent<LayerSound>();
        }
        catch (Exception e) { }
    }
    public GuiButton(Texture2D normal, float x, float y, int buttonId) {
        this._ButtonNormal = normal;
        ButtonId = buttonId;
        _RectButton = new Rect(ScaleX(x), ScaleY(y), ScaleX(_ButtonNormal.width), ScaleY(_ButtonNormal.height));
    }
    /**
     * 
     * normal, Pressed assets x,y 
     * it will be width height sepertaly
     * **/
    public GuiButton(Texture2D normal, Rect rect, int buttonId) {
        this._ButtonNormal = normal;
        ButtonId = buttonId;
        _RectButton = rect;
    }
    public GuiButton(Texture2D normal, float x, float y, float width, float height, int buttonId) {
        this._ButtonNormal = normal;
        ButtonId = buttonId;
        _RectButton = new Rect(ScaleX(x), ScaleY(y), ScaleX(width), ScaleY(height));
    }
    public int ButtonId { get; private set; }

    /// <summary>
    /// A nonzero state reverses the texture choice in OnGui: the pressed look is shown at rest and
    /// the normal look while pressed.
    /// </summary>
    public int ButtonState { 
        get { return _ButtonState; } 
        set { _ButtonState=value; } 
    }

    //! X position, also used as left
    public float Left
    {
        get { return _RectButton.x; }        
    }

    //! Right bound
    public float Right
    {
        get { return _RectButton.x + _RectButton.width; }        
    }

    //! Top position, also used as top 
    public float Top
    {
        get { return _RectButton.y; }        
    }

    //! Bottom bound (y + height)
    public float Bottom
    {
        get { return _RectButton.y + _RectButton.height; }        
    }

    //! X position, also used as left 
    public float X
    {
        get { return _RectButton.x; }
        set { _RectButton.x = value; }
    }

    //! Y position, also used as top 
    public float Y
    {
        get { return _RectButton.y; }
        set { _RectButton.y = value; }
    }

    //! Width 
    public float Width
    {
        get { return _RectButton.width; }
        set { _RectButton.width = value; }
    }

    //! Height
    public float Height
    {
        get { return _RectButton.height; }
        set { _RectButton.height = value; }
    }

    //! Center
    public Vector2 Center
    {
        get { return _RectButton.center; }        
    }
    public Rect RectButton
    {
        get { return _RectButton; }
        set { _RectButton = value; }
    }

    public void OnGui()
    {

        if (_ButtonState == 0)
        {
            if (!_isPressed)
            {
                GUI.DrawTexture(_RectButton, _ButtonNormal);
            }
            else if (_ButtonPressed != null)
            {
                GUI.DrawTexture(_RectButton, _ButtonPressed);
            }
            else
            {
                // GUI.color is saved and restored so the half alpha affects only this draw.
                Color c = GUI.color;
                GUI.color = new Color(c.r, c.g, c.b, 0.5f);
                GUI.DrawTexture(_RectButton, _ButtonNormal);
                GUI.color = c;
            }
        }
        else
        {
            if(_isPressed)
            {
                GUI.DrawTexture(_RectButton, _ButtonNormal);
            }
            else if (_ButtonPressed != null)
            {
                GUI.DrawTexture(_RectButton, _ButtonPressed);
            }
            else
            {
                Color c = GUI.color;
                GUI.color = new Color(c.r, c.g, c.b, 0.5f);
                GUI.DrawTexture(_RectButton, _ButtonNormal);
                GUI.color = c;
            }
        }
       
    }
    public void HandleInput()
    {
		

        if (Input.touchCount > 0)
        {
            // Only the first touch is read. Its y is flipped because touch coordinates start at
            // the bottom and GUI rects at the top: on an 800-pixel screen, touch y 700 becomes
            // 100.
            Touch touch=	Input.GetTouch(0);
            position = new Vector2(touch.position.x, Screen.height - touch.position.y);

            switch (touch.phase)
            {

                // Leaving the rect while touching does not clear _isPressed; Ended checks the
                // final position again, so lifting the finger outside the rect cancels the press.
                case TouchPhase.Began:
                    if (_RectButton.Contains(position)) {
                        _isPressed = true;
                    }
                break;

            
                case TouchPhase.Ended:                  
                        if (_isPressed) {
                            if (_RectButton.Contains(position)) {                               
                                if (ButtonPressedEvent != null)
                                    ButtonPressedEvent(ButtonId);
                            }
                            _isPressed = false;
                        }                    
                break;                
            }
        }
        else 
        {
            // When no touches remain but a press is still pending, the last stored position
            // decides whether the event fires; either way, the press is then cleared.
            if(_isPressed) {
                 if (_RectButton.Contains(position)) {
                     if (ButtonPressedEvent != null)
                         ButtonPressedEvent(ButtonId);
                 }
                 _isPressed = false;
             }
           
        }
    }

    /**
     * new/replace image of button 
     * for eg :- 
     * instead of home.png you wnt to change home2.png after first pressed 
     * in this case change image like this : Button.ChangeButtonImage("home2");
     * whereby home2.png must be in resource folder
     * **/
    public void ChangeButtonImage(string normal) {
        // Only the normal texture changes; the pressed texture and the rect size stay as they
        // were.
        this._ButtonNormal = Resources.Load(normal, typeof(Texture2D)) as Texture2D;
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
