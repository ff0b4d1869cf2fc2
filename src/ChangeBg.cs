/*
 * At start, sets the first SpriteRenderer in this object or its children to a random background
 * sprite, game/1/1 to game/1/7.
 */
using UnityEngine;

public class ChangeBg : MonoBehaviour 
{
	static bool mIsResized = false;
	SpriteRenderer[] myRenderer;
	Sprite _Sprite;

	void Start () 
	{
		myRenderer = GetComponentsInChildren<SpriteRenderer> ();
		int lcolorId = Random.Range (1, 8);
		_Sprite = Resources.Load ("game/1/" + lcolorId, typeof(Sprite)) as Sprite;
		myRenderer [0].sprite = _Sprite;
	}
}
