/*
 * At start, gives the first SpriteRenderer in this object or its children a wire sprite picked
 * from GameModel state.
 */
using UnityEngine;

public class ChangeBg1 : MonoBehaviour 
{
	static bool mIsResized = false;
	SpriteRenderer[] myRenderer;
	SpriteRenderer[] myRenderer1;
	Sprite _Sprite;
	Sprite _Sprite1;

	void Start () 
	{
		myRenderer = GetComponentsInChildren<SpriteRenderer> ();
		myRenderer1 = GetComponentsInChildren<SpriteRenderer> ();
		int lcolorId = Random.Range (1, 8);
		// Mode 4 splits the colors: ids 1 to 3 when mIsChageColorType is false and 4 to 6 when it
		// is true; otherwise ids run from 1 to 7.
		if (GameModel.mGameModeId == 4) {
			if (GameModel.mIsChageColorType == false) {
				lcolorId = Random.Range (1, 4);
			} else {
				lcolorId = Random.Range (4, 7);
			}
		}
		// Type 13 uses the color chosen in OnClickedMad or OnClickedExpert, from folder 1 when
		// mSingle is 1 and from folder 3 otherwise.
		if (GameModel.mWireTypeMode ==13) {
			if (GameModel.mSingle == 1) {
				_Sprite = Resources.Load ("game/wire/1/" + GameModel.mSingleColorId, typeof(Sprite)) as Sprite;
			} else {
				_Sprite = Resources.Load ("game/wire/3/" + GameModel.mSingleColorId, typeof(Sprite)) as Sprite;
			}
		} else {
			_Sprite = Resources.Load ("game/wire/" + GameModel.mWireTypeMode + "/" + lcolorId, typeof(Sprite)) as Sprite;
		}
		myRenderer [0].sprite = _Sprite;
	}
}
