using UnityEngine;

/// <summary>
/// Survives scene loads and plays clips from _Sound by index when sound is enabled; needs an
/// AudioSource on the same object and a valid index.
/// </summary>
public class LayerSound : MonoBehaviour {
	
	[SerializeField]
	AudioClip[] _Sound;

	// Use this for initialization
	void Start () {
DontDestroyOnLoad(gameObject);
	}
	
	public void PlaySound(int ai)
	{
		if(GameModel._isSoundEnabled)
		{
			
			Debug.Log("play sound in menu");
			AudioSource audi = GetComponent<AudioSource>();
			audi.clip = _Sound[ai];
			GetComponent<AudioSource>().Play();
		}
	}
	
	//This method is used to play audio with volume
	
	public void PlaySound(int ai, float aVolume)
	{
		if(GameModel._isSoundEnabled)
		{
			
			Debug.Log("play sound in menu");
			AudioSource audi = GetComponent<AudioSource>();
			// The volume stays set for later PlaySound(int) calls, which do not reset it.
			audi.volume = aVolume;
			audi.clip = _Sound[ai];
			GetComponent<AudioSource>().Play();
		}
	}
	
	public bool IsAudioPlaying
	{
		get{return GetComponent<AudioSource>().isPlaying;}
	}

	public void StopSound()
	{
		GetComponent<AudioSource>().Stop();
	}
	
	// Update is called once per frame
	void Update () {
	}
}
