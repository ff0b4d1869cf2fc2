/*
 * Draws a full-screen rate-us popup with a blinking star and two buttons: one opens the store
 * rating page, the other opens an email draft. It is a plain class, so its owner must call
 * HandleInput each frame and OnGui from OnGUI, and must set IsRateUsShow before either does
 * anything.
 */
using UnityEngine;

public class RateusPopup
{
	private Texture2D[] _TextureStar = new Texture2D[2];
	private Texture2D   _TexturePopup;
	private Texture2D	_BlackBg;
	private GuiButton   _ButtonLike;
	private GuiButton   _ButtonSuggestion;
	private Rect 		_RectPopup;
	private Rect		_RectStar;
	private int			_StarIndex;
	private int 		_ScreenWidth;
	private int         _ScreenHeight;
	private bool		_isRateUsPopupShow;
	private int         updatecount;

	public RateusPopup()
	{
		_ScreenWidth    = Screen.width;
		_ScreenHeight   = Screen.height;
		_TexturePopup   = Resources.Load ("rateus/bg", typeof(Texture2D)) as Texture2D;
		
		for(int i = 0; i < 2 ; i++)
		{
			_TextureStar[i] = Resources.Load ("rateus/star" +(i+1), typeof(Texture2D)) as Texture2D;
		}
		
		_BlackBg = new Texture2D(1, 1);
		_BlackBg.SetPixel(1, 1, Color.black);
		_BlackBg.Apply();
		
		float width 	= _ScreenWidth;
		float height	= _ScreenHeight;
		// Width and height equal the screen size, so both offsets are 0 and the popup covers the
		// whole screen.
		float x			= (_ScreenWidth - width) / 2;
		float y			= (_ScreenHeight- height) / 2;
		
		_RectPopup		= new Rect( x, y, width, height);
		
		width   = ScaleX(_TextureStar[0].width);
		height  = ScaleY(_TextureStar[0].height);
		x       = ScaleX(90);
		y       = ScaleY(260);
		
		// The star is centred horizontally at a scaled height of 260.
		_RectStar = new Rect((Screen.width - width) / 2, y, width, height);
		
		_ButtonLike = new GuiButton("rateus/1", 0, 530, 1);
		_ButtonSuggestion = new GuiButton("rateus/2",  0, 610, 2);
        
        // Each button is centred after creation, using its own width.
        _ButtonLike.X       = (Screen.width - _ButtonLike.Width) / 2;
        _ButtonSuggestion.X = (Screen.width - _ButtonSuggestion.Width) / 2;
		
		_ButtonLike.ButtonPressedEvent       += ButtonLikeCliked;
		_ButtonSuggestion.ButtonPressedEvent += ButtonSuggestionClick;		
	}
	
	public bool IsRateUsShow
	{
		get { return _isRateUsPopupShow; } set { _isRateUsPopupShow = value; }
	}
	
	
	private void ButtonLikeCliked(int id)
	{
		Application.OpenURL("market://details?id=com.example.pickapencil");
	}

	private void ButtonSuggestionClick(int id)
	{
		// Stores 1000 under 'rate' before opening the mail draft.
		PlayerPrefs.SetInt("rate",1000);
		SendEmail();
	}
	
	private void SendEmail()
	{
		var email      = "support@studio.example";
		var subject    = "";
		
        subject    = MyEscapeURL("Feedback for Pick A Pencil(A)");
        var body   = MyEscapeURL("");
        Application.OpenURL("mailto:"+email+"?subject="+subject+"&body="+body);
	}
	
	private string MyEscapeURL (string url)
    {
        // EscapeURL writes spaces as '+', and these are replaced with %20 so mail clients show
        // real spaces, e.g. 'Feedback for' becomes 'Feedback%20for'.
        return WWW.EscapeURL(url).Replace("+","%20");
    }
	
	public void HandleInput()
	{
		if( _isRateUsPopupShow )
		{
			updatecount++;
					 
			// The star switches between its two textures every 15 calls, so at 60 frames per
			// second it changes four times a second.
			if(updatecount >= 15)
			{
			    updatecount = 0;
				if(_StarIndex == 0)
				{
					_StarIndex = 1;
				}
				else
				{
					_StarIndex = 0;
				}
			}	
			
			_ButtonLike.HandleInput();
			_ButtonSuggestion.HandleInput();		
		}
	}
	
	public void OnGui()
	{
		if(_isRateUsPopupShow)
		{
			GUI.DrawTexture(new Rect(0, 0, _ScreenWidth, _ScreenHeight), _BlackBg);
			GUI.DrawTexture(_RectPopup, _TexturePopup);
			GUI.DrawTexture (_RectStar, _TextureStar[_StarIndex]);
			_ButtonLike.OnGui();
			_ButtonSuggestion.OnGui();
		}
	}
	
	/// <summary>
	/// Uses the same scaling as the promotion screen: x * Screen.width / 480 here, and y *
	/// Screen.height / 800 below.
	/// </summary>
	private float ScaleX(float x)
	{
		float ScreenWidth   = Screen.width  - 480 ;
		float Percentage    = ((ScreenWidth/480)*100 );
		float ActualWidth   = (x*Percentage/100);
		return x + ActualWidth;
	}
	
	private float ScaleY(float y)
	{
		float ScreenHeight  = Screen.height - 800;
		float Percentage    = ((ScreenHeight/800)*100);
		float ActualHeight  = (y*Percentage/100);
		return y + ActualHeight;
	}
}
