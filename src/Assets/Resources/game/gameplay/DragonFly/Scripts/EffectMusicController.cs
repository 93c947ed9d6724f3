/*
 * Keeps one persistent sound-effect player. Instance finds or creates it, and Awake keeps the
 * first copy across scene loads and destroys later ones. Play moves it to the main camera, then
 * plays a one-shot clip at the volume set from the saved sound-effect switch.
 */
using UnityEngine;

public class EffectMusicController : MonoBehaviour
{
	//Singleton	
	private static EffectMusicController instance;
	public  static EffectMusicController Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType (typeof(EffectMusicController)) as EffectMusicController;
				if (instance == null) {
					GameObject container = new GameObject ("AudioController");
					// AddComponent runs Awake at once, which sets instance, loads the button clip
					// and creates the AudioSource before this assignment.
					instance = container.AddComponent<EffectMusicController> ();
				}
			}
			return instance;
		}
	}
	private GameObject cameraTemp;
	private AudioSource audioSrc;

	private AudioClip buttonAudioClip;
	
	void Awake ()
	{
		cameraTemp = GameObject.FindGameObjectWithTag ("MainCamera");
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad (this.gameObject);

			buttonAudioClip=Resources.Load("button_click") as AudioClip;
		} else {
			if (instance != this) {
				Destroy (this.gameObject);
				return;
			}
		}
		Setup ();
	}
	
	
	private void Setup ()
	{
		if (audioSrc == null) {
			audioSrc = gameObject.GetComponent<AudioSource> ();		
		}
		if (audioSrc == null) {
			audioSrc = gameObject.AddComponent<AudioSource> ();
			audioSrc.playOnAwake = false;
			// Volume is applied only when the source is added here. A source already on the object
			// keeps its own volume until CheckSoundEffectState runs again.
			CheckSoundEffectState();
		}		
	}	
	
	public void  Play (AudioClip clip)
	{
		if (camera == null) {
			cameraTemp = GameObject.FindGameObjectWithTag ("MainCamera");
		}
		
		gameObject.transform.position = cameraTemp.transform.position;
		audioSrc.PlayOneShot (clip);
	}

	public void Stop(){
		audioSrc.Stop();
	}

	public void PlayButtonAudio(){
		if (camera == null) {
			cameraTemp = GameObject.FindGameObjectWithTag ("MainCamera");
		}
		gameObject.transform.position = cameraTemp.transform.position;
		audioSrc.PlayOneShot (buttonAudioClip);
	}

	public void CheckSoundEffectState(){
		if (PlayerPrefsController.Instance.soundEffectState == AudioState.turnOn) {
			audioSrc.volume=0.5f;
		} else {
			audioSrc.volume=0f;
		}
	}
}
