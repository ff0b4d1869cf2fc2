/*
 * Plays clips from the serialized _Sound array through this object's AudioSource, and the object
 * survives scene loads. Playback requests are ignored while GameModel._isSoundEnabled is false.
 * StopSound and IsAudioPlaying do not check that flag.
 */
using UnityEngine;

public class AudioPlayer : MonoBehaviour {

    [SerializeField] AudioClip[] _Sound;
    
	// Use this for initialization
	void Start () {
        // Keeps this player and its AudioSource alive across scene changes.
        DontDestroyOnLoad(this.gameObject);
	}
    public void PlaySound(int ai)
    {
        if (GameModel._isSoundEnabled)
        {
            Debug.Log("play sound in menu");
            // ai indexes _Sound directly, so it must be within the array's bounds.
            GetComponent<AudioSource>().clip = _Sound[ai];
            GetComponent<AudioSource>().volume = 1f;
            GetComponent<AudioSource>().Play();
        }
    }
    public void PlaySound(int ai, float aVolume)
    {
        if (GameModel._isSoundEnabled)
        {
            Debug.Log("play sound in menu");
            GetComponent<AudioSource>().clip = _Sound[ai];
            // Only this overload forces looping off; the other keeps the AudioSource's loop
            // setting.
            GetComponent<AudioSource>().loop = false;
            GetComponent<AudioSource>().volume = aVolume;
            GetComponent<AudioSource>().Play();
        }
    }
    public bool IsAudioPlaying { 
        get{
            return GetComponent<AudioSource>().isPlaying;
        }
    }

    public void StopSound()
    {
        GetComponent<AudioSource>().Stop();
    }
	
	// Update is called once per frame
	void Update () {

    }
}
