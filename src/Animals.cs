/*
 * Animates a sprite through immediate-mode GUI, loading frames from Resources path
 * game/<ANIMALPATH_ID>/<frame> and sizing its rect from a 480x800 reference. handleAnimal raises
 * mAnimalEvent with mAnimIndex when a point hits the rect. handleAnimal and draw must run during
 * OnGUI.
 */
using UnityEngine;

public class Animals : MonoBehaviour {

	public delegate void CheckAnimalDelegate(int aIndex);
	public event CheckAnimalDelegate mAnimalEvent;
	
	private Texture2D mTextureAnimal;
	public Rect mRectAnimal;
	public int ANIMALPATH_ID;
	public int mAnimIndex;
	public bool mIsAnimBlast;
	public DIRECTION mDirection = DIRECTION.NONE;
	public int mX;
	public int mY;
	
	private int id = 0;
	private int counter = 0;

	public Animals(int x, int y,int aId,int aIndex)
	{
		ANIMALPATH_ID = aId;
		mAnimIndex = aIndex;
		mX = x;
		mY = y;
		mTextureAnimal = Resources.Load<Texture2D>("game/"+ANIMALPATH_ID+"/"+1);
		mRectAnimal = new Rect(ScaleX(x),ScaleY(y),ScaleX(mTextureAnimal.width),ScaleY(mTextureAnimal.height));
	}
	
	public void update()
	{
		if(mIsAnimBlast)
		{
			// A blast rebuilds the rect with the texture 10 pixels smaller each way, then clears
			// the flag so it happens once per set.
			mRectAnimal = new Rect(ScaleX(mX),ScaleY(mY),ScaleX(mTextureAnimal.width-10),ScaleY(mTextureAnimal.height-10));
			mIsAnimBlast = false;
		}
		counter++;
		// Advances on every 11th call; id runs 1 to 5, then wraps back to 1.
		if(counter>10)
		{
			if(id<5)
			{
				id++;
			}else
			{
				id = 1;
			}
			mTextureAnimal = Resources.Load<Texture2D>("game/"+ANIMALPATH_ID+"/"+id);
			counter = 0;
		}
	}
	
	public void handleAnimal(int aX, int aY)
	{
		GUI.Label(mRectAnimal,"Called...",GUIStyle.none);
		if(mRectAnimal.Contains(new Vector2(aX,aY)))
		{
			GUI.Label(new Rect(300,500,200,200),"Intersected...Id"+mAnimIndex,GUIStyle.none);
			mAnimalEvent(mAnimIndex);
		}
	}
	
	public void draw()
	{
		GUI.DrawTexture(mRectAnimal,mTextureAnimal);
	}

	private float ScaleX(float x){
		// With Screen.width 960, percent is 100, so 100 maps to 200. In effect the result is x *
		// Screen.width / 480.
		float percent = (Screen.width - 480f) / 480f * 100f;
		float newPercentX = (x * percent) / 100;
		return x + newPercentX;
	}
	
	private float ScaleY(float y){
		float percent = (Screen.height - 800f) / 800 * 100;
		float newPercentY = (y * percent) / 100;
		return y + newPercentY;
	}

	public enum DIRECTION
	{
		LEFT = 0,
		RIGHT = 1,
		UP = 2,
		DOWN = 3,
		NONE = 4
	}
}
