/*
 * Shows a bonus image, centred horizontally at 45% of screen height. Each update raises it by 1%
 * of screen height until its top is above -ScaleY(200). Sizes use the 480x800 reference scaling.
 */
using UnityEngine;

public class Bonus {
	private Texture2D mTexture;
	
	public Rect mRect;

	public Bonus(int aId)
	{
		mTexture = Resources.Load<Texture2D>("game/bonus/"+aId);
		mRect = new Rect((Screen.width - ScaleX(mTexture.width))/2,Screen.height*45/100,ScaleX(mTexture.width),ScaleY(mTexture.height));
	}
	
	public void update()
	{
		if(mRect.y > -ScaleY(200))
		{
			// GUI y grows downward, so subtracting moves the image up.
			mRect.y -= Screen.height*1/100;
		}
	}
	
	public void onGui()
	{
		GUI.DrawTexture(mRect,mTexture);
	}
	private float ScaleX(float x){
		float percent = (Screen.width - 480f) / 480f * 100f;
		float newPercentX = (x * percent) / 100;
		return x + newPercentX;
	}
	
	private float ScaleY(float y){
		float percent = (Screen.height - 800f) / 800 * 100;
		float newPercentY = (y * percent) / 100;
		return y + newPercentY;
	}
}
