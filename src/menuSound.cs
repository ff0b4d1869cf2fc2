/*
 * Plays its assigned clip through the object's AudioSource only when the game's sound setting is
 * on; stopping works regardless of that setting.
 */
using UnityEngine;

public class menuSound : MonoBehaviour
{

	[SerializeField]
	private AudioClip _Sound;

	void Start(){
		if(GameModel._isSoundEnabled)
			GetComponent<AudioSource>().clip = 	_Sound;
	}
	public void PlaySound()
	{
		if(GameModel._isSoundEnabled)
			GetComponent<AudioSource> ().Play ();
	}

	public void StopSound()
	{
		GetComponent<AudioSource> ().Stop ();
	}

	void Update ()
	{
	}
}
