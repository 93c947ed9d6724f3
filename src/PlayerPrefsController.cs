/*
 * Holds the saved background music, sound effect and review switches. Instance builds one object
 * on first use and loads each value from PlayerPrefs, writing a default when a key is absent. The
 * Change methods update a field and save it; the audio ones then tell the matching controller to
 * apply it.
 */
using UnityEngine;

public class PlayerPrefsController
{
	public AudioState bgMusicState;
	public AudioState soundEffectState;
	public ReviewState reviewState;
	
	private static PlayerPrefsController instance;
	public static PlayerPrefsController Instance {
		get {
			if (instance == null) {
				instance = new PlayerPrefsController ();
				// The key field initializers run inside new, so CYVETOPrefs.Init must come before
				// the first Instance access, or the keys are built from whatever cyvetoAppid holds
				// at that moment.
				instance.GetAllPrefs();
			}
			return instance;
		}
	}

	private void GetAllPrefs(){
        if (PlayerPrefs.HasKey(Game_BGMusicState))
        {
            bgMusicState = (AudioState)PlayerPrefs.GetInt(Game_BGMusicState);
        }
        else
        {
            // On first launch both audio switches default to on and review to off, and they are
            // saved so later runs read the same values.
            bgMusicState = AudioState.turnOn;
            PlayerPrefs.SetInt(Game_BGMusicState, ((int)bgMusicState));
        }
        if (PlayerPrefs.HasKey(Game_SoundEffectState))
        {
            soundEffectState = (AudioState)PlayerPrefs.GetInt(Game_SoundEffectState);
		}else{
			soundEffectState=AudioState.turnOn;
            PlayerPrefs.SetInt(Game_SoundEffectState, ((int)soundEffectState));
		}
        if (PlayerPrefs.HasKey(Game_ReviewState))
        {
            reviewState = (ReviewState)PlayerPrefs.GetInt(Game_ReviewState);
		}else{
			reviewState=ReviewState.Off;
            PlayerPrefs.SetInt(Game_ReviewState, ((int)reviewState));
		}
	}
	//保存、读取配置信息
    string Game_BGMusicState = CYVETOPrefs.cyvetoAppid + "_Game_BGMusicState";
    string Game_SoundEffectState = CYVETOPrefs.cyvetoAppid + "_Game_SoundEffectState";
    string Game_ReviewState = CYVETOPrefs.cyvetoAppid + "_Game_ReviewState"; 
	 
	public void ChangeBgMusicState(){

        if (bgMusicState == AudioState.turnOn){
 			bgMusicState=AudioState.turnOff;
		}else{
			bgMusicState=AudioState.turnOn;
		}
        PlayerPrefs.SetInt(Game_BGMusicState, ((int)bgMusicState));
        BackgroundMusicController.Instance.CheckBGMusicState();
    }

	public void ChangeSoundEffectState(){

        if (soundEffectState == AudioState.turnOn){
			soundEffectState=AudioState.turnOff;
		}else{
			soundEffectState=AudioState.turnOn;
		}
		Debug.Log (soundEffectState);
        PlayerPrefs.SetInt(Game_SoundEffectState, ((int)soundEffectState));
        EffectMusicController.Instance.CheckSoundEffectState();
    }

	public void ChangeReviewState(){
		// One-way: Off becomes On and is saved; calling it again while On changes nothing.
		if(reviewState==ReviewState.Off){
			reviewState=ReviewState.On;
            PlayerPrefs.SetInt(Game_ReviewState, ((int)reviewState));
		}
	}
}
