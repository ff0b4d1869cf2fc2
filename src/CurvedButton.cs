/*
 * Component holding a button and a sprite field; its Start is empty, so it does nothing at run
 * time.
 */
using UnityEngine;
using UnityEngine.UI;

public class CurvedButton: MonoBehaviour
{
	Button button;
	Sprite _Sprite;

	void Start () 
	{
		
	}
}
