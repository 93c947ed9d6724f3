/*
 * Switches the game's screens in response to button calls and to the GameOver event. Each switch
 * goes through ChangeStageTo, which stores the target and runs ScreenWallTween. That coroutine
 * fades a cover sprite in, swaps the active screen behind it, and fades it out again. Pausing
 * stops time and the character's run, and resuming restores both.
 */
using UnityEngine;
using System.Collections;
using Umeng;
public class StageChangeCtrl : MonoBehaviour {
	//页面
	public tk2dSprite ScreenWall;
	public tk2dSlicedSprite icon;
	public GameObject PauseButton;
	
	public GameObject TitleBG;//标题界面
	public GameObject StartBG;//进入游戏界面
	public GameObject HelpBG;//游戏里显示
	public GameObject GameOverBG;//游戏结束界面
	public GameObject PauseBG;//暂停界面
	public GameObject TargetBG;

	//BGM
	public AudioClip TitleAudio;
	public AudioClip InGameAudio;
	public AudioClip ResultAudio;
	public AudioClip EnterAudio;
	void OnEnable () {
		BackgroundMusicController.Instance.Play(TitleAudio);
		GameEventCtrl.GameOver+=GameOver;
		ShowBGMusicButton();
	}
	//标题界面按钮响应
	public void TitleToStart(){
		EffectMusicController.Instance.Play(EnterAudio);
		BackgroundMusicController.Instance.Play(InGameAudio);
		HelpBG.SetActive(true);
		ChangeStageTo(StartBG);
	}
	//进入游戏界面按钮响应
	public void StartToPlaying(){
		// Starts the run. ManCtrl reacts by playing the run animation, setting manRunable and
		// enabling the pause button.
		GameEventCtrl.TriggerGameStart();
		HelpBG.SetActive(false);
	}
	//暂停
	public void GamePause(){
		EffectMusicController.Instance.Play(EnterAudio);
		// Time.timeScale at 0 stops scaled time, so coroutines waiting on WaitForSeconds stall
		// until the game resumes.
		Time.timeScale=0;
		// The pause button is disabled while paused, so it cannot be pressed twice.
		PauseButton.GetComponent<BoxCollider>().enabled=false;
		ManCtrl.manRunable=false;
		PauseBG.SetActive(true);
	}
	//继续
	public void Continue(){
		EffectMusicController.Instance.Play(EnterAudio);
		Time.timeScale=1;
		PauseButton.GetComponent<BoxCollider>().enabled=true;
		PauseBG.SetActive(false);
		ManCtrl.manRunable=true;
	}
	//回到标题界面
	public void ReturnTitle(){
		EffectMusicController.Instance.Play(EnterAudio);
		BackgroundMusicController.Instance.Play(TitleAudio);
		// Time must be restored before the screen tween starts, because its WaitForSeconds steps
		// use scaled time and would not advance while paused.
		Time.timeScale=1;
		ChangeStageTo(TitleBG);
	}
	//重新开始
	public void Restart(){
		EffectMusicController.Instance.Play(EnterAudio);
		BackgroundMusicController.Instance.Play(InGameAudio);
		HelpBG.SetActive(true);
		ChangeStageTo(StartBG);
	}
	//游戏结束界面
	void GameOver(){
		
		BackgroundMusicController.Instance.Play(ResultAudio);
		ChangeStageTo(GameOverBG);
	}
	//场景切换动画
	IEnumerator ScreenWallTween () {
		// Fades the cover in over 0.5 s. While the cover is fully opaque, it hides all four
		// screens, including the pause screen, and then shows TargetBG. It then fades the cover
		// out over another 0.5 s.
		ScreenWall.gameObject.SetActive(true);
		ScreenWall.color=new Color(1f,1f,1f,0.2f);
		yield return new WaitForSeconds(0.1f);
		ScreenWall.color=new Color(1f,1f,1f,0.4f);
		yield return new WaitForSeconds(0.1f);
		ScreenWall.color=new Color(1f,1f,1f,0.6f);
		yield return new WaitForSeconds(0.1f);
		ScreenWall.color=new Color(1f,1f,1f,0.8f);
		yield return new WaitForSeconds(0.1f);
		ScreenWall.color=new Color(1f,1f,1f,1f);
		yield return new WaitForSeconds(0.1f);
		TitleBG.SetActive(false);
		StartBG.SetActive(false);
		GameOverBG.SetActive(false);
		PauseBG.SetActive(false);
        TargetBG.SetActive(true);
        
		yield return new WaitForSeconds(0.1f);
		ScreenWall.color=new Color(1f,1f,1f,0.8f);
		yield return new WaitForSeconds(0.1f);
		ScreenWall.color=new Color(1f,1f,1f,0.6f);
		yield return new WaitForSeconds(0.1f);
		ScreenWall.color=new Color(1f,1f,1f,0.4f);
		yield return new WaitForSeconds(0.1f);
		ScreenWall.color=new Color(1f,1f,1f,0.2f);
		yield return new WaitForSeconds(0.1f);
		ScreenWall.color=new Color(1f,1f,1f,0f);
		ScreenWall.gameObject.SetActive(false);
	}
	//开启渐变
	void ChangeStageTo (GameObject Target) {
		TargetBG=Target;
		StartCoroutine("ScreenWallTween");
	}
	//开关BGM
	public void PlayTitleMusic () {
		EffectMusicController.Instance.Play(EnterAudio);
		// Both audio states are toggled together. The icon is updated twice, so the sprite left
		// showing matches soundEffectState, the state checked last.
		PlayerPrefsController.Instance.ChangeSoundEffectState();
		PlayerPrefsController.Instance.ChangeBgMusicState();
		ShowBGMusicButton();
		
		ShowSoundEffectButton();
	}
	void ShowBGMusicButton () {
		if(PlayerPrefsController.Instance.bgMusicState==AudioState.turnOn){
			icon.SetSprite("音乐");
		}else{
			icon.SetSprite("音乐关");
		}
	}
	//开关SoundEffect
	void ShowSoundEffectButton () {
		if(PlayerPrefsController.Instance.soundEffectState==AudioState.turnOn){
			icon.SetSprite("音乐");
		}else{
			icon.SetSprite("音乐关");
		}
	}
	void Update () {
		// Only on Android does the Escape key release call the SDK's exit routine.
		if (Application.platform == RuntimePlatform.Android) {//只在安卓平安响应
			if (Input.GetKeyUp(KeyCode.Escape)) {
				EasySDK.CallExit();
			}
		}
	}
	public void ShareButtonClick(){
		EffectMusicController.Instance.Play(EnterAudio);
		Debug.Log("share.........");
		// The share text includes the stored best distance in meters.
		EasySDK.CallShare("我在骑士大暴走中跑出了"+CYVETOPrefs.GetInt("top1")+"m的成绩,你敢来和我比一比吗？");
	}
}
