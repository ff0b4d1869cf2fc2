/*
 * Spinning disk drawn with the immediate-mode GUI, textured by a random color id 1 to 7 from the
 * current wire type folder, with image 8 drawn over it once wrongly pressed. update advances the
 * spin and, once the disk is pressed, drops it off the screen; onGUI draws it.
 */
using UnityEngine;

public class Disk
{
	public static bool mIsAnimated = true;
	Texture2D 	mTextueDisk;
	Texture2D 	mTextueDiskBurned;
	public Rect 	mRect;
	public int 	mDiskId;
	int 	mWidth;
	int mHeight;
	public bool 	mIsPressed = false;
	public bool 	mIsWrongPressed = false;
	int 	incr = 0;
	int 	mRotation = 0;
	private Vector2 PivotPoint = new Vector2();

	public Disk(float x, float y)
	{
		mDiskId = Random.Range (1, 8);
		mTextueDisk = Resources.Load<Texture2D> ("game/wire/" + GameModel.mWireTypeMode + "/" + mDiskId);
		mTextueDiskBurned =Resources.Load<Texture2D>( "game/wire/" + GameModel.mWireTypeMode + "/" + 8);
		// Width and height both use the texture width scaled by ScaleX, so the rect is square.
		mRect = new Rect (ScaleX(x),ScaleY(y), ScaleX(mTextueDisk.width), ScaleX(mTextueDisk.width));
		// Fall step per update call: 5% of the screen height, which is 40 px at height 800.
		incr = Screen.height * 5 / 100;
	}

	public void onGUI()
	{
		// Rotates around the center computed in update, then restores GUI.matrix so later GUI
		// draws are not rotated.
		if (mIsAnimated) {
			Matrix4x4 matrixBackup = GUI.matrix;	
			GUIUtility.RotateAroundPivot(mRotation , PivotPoint );
			GUI.DrawTexture( mRect,mTextueDisk);
			if (mIsWrongPressed == true) {
				GUI.DrawTexture (mRect, mTextueDiskBurned);
			}
			GUI.matrix = matrixBackup;
		} else {
			GUI.DrawTexture( mRect,mTextueDisk);
			if (mIsWrongPressed == true) {
				GUI.DrawTexture (mRect, mTextueDiskBurned);
			}
		}
	}

	public void update()
	{
		if (mIsPressed == true) {
			if (mRect.y < Screen.height + ScaleX(mTextueDisk.width)) {
				mRect.y += incr;
			}
		}
		PivotPoint.x = mRect.x + mRect.width /2;
		PivotPoint.y = mRect.y + mRect.height /2;
		// Turns one degree per update call.
		mRotation ++;
	}	

	float ScaleX(float x)
	{
		float scalex = (Screen.width - 480) / 480f * 100f;
		float scale_x = x * scalex / 100;
		return x + scale_x;
	}

	float ScaleY(float y)
	{
		float scaley = (Screen.height - 800) / 800f * 100f;
		float scale_y = y * scaley / 100;
		return y + scale_y;
	}
}
