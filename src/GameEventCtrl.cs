/*
 * Static game-wide events. Each Trigger method null-checks first because raising an event with no
 * subscribers would throw. Listeners must unsubscribe, since the static events keep them
 * referenced.
 */
using UnityEngine;

public class GameEventCtrl :MonoBehaviour{
	
	public delegate void GameEvent ();	
	public  static  event  GameEvent  GameStart;	
	public  static  event  GameEvent  GameOver;
	public  static  event  GameEvent  GamePause;
	public  static  event  GameEvent  GameRecycle;

	public static void TriggerGameStart(){
		if (GameStart != null) {
			GameStart();	
		}
	}

	public static void TriggerGameOver(){
		if (GameOver != null) {
			GameOver();	
		}
	}

	public static void TriggerGamePause(){
		if (GamePause != null) {
			GamePause();	
		}
	}
	
	public static void TriggerGameRecycle(){
		if (GameRecycle != null) {
			GameRecycle();	
		}
	}
}
