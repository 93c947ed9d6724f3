/*
 * Keeps one looping background-music AudioSource alive across scene loads. Instance finds an
 * existing controller or creates one on a new GameObject. Awake keeps the first controller and
 * destroys any later duplicate, and Setup adds the source once. Play swaps the clip and restarts
 * it, and volume follows the saved music setting only when CheckBGMusicState runs.
 */
using UnityEngine;

public class BackgroundMusicController : MonoBehaviour
{
	//Singleton	
	private static BackgroundMusicController instance;
	public  static BackgroundMusicController Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType (typeof(BackgroundMusicController)) as BackgroundMusicController;
				if (instance == null) {
					GameObject container = new GameObject ("BackgroundMusicController");
					instance = container.AddComponent<BackgroundMusicController> ();
				}
			}
			return instance;
		}
	}
	private AudioSource audioSrc;
	
	void Awake ()
	{
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad (this.gameObject);
		} else {
			// A duplicate destroys its whole GameObject and returns before Setup, so only the
			// surviving controller owns an AudioSource.
			if (instance != this) {
				Destroy (this.gameObject);
				return;
			}
		}
		Setup ();
	}
	
	private void Setup ()
	{
		// The null check keeps a repeated Setup call from adding a second AudioSource.
		if (audioSrc == null) {
			audioSrc = gameObject.AddComponent<AudioSource> ();
			audioSrc.playOnAwake = false;
			audioSrc.loop = true;
			CheckBGMusicState();
		}
	}
	
	//换背景音乐
	public void Play (AudioClip clip)
	{
		audioSrc.Stop ();
		audioSrc.clip = clip;
		audioSrc.Play ();
	}

	public void CheckBGMusicState(){
		// Turning music off sets volume to 0 rather than stopping, so the clip keeps playing
		// silently.
		if (PlayerPrefsController.Instance.bgMusicState == AudioState.turnOn) {
			audioSrc.volume=0.5f;
		} else {
			audioSrc.volume=0f;
		}
	}
}
