/*
 * Schedules arrow attacks for a run. GameStart starts the Create coroutine and GameOver stops it.
 * Create loops forever: it picks a scripted burst pattern from gametime, spawns arrows (each with
 * a sound) and a few props, then adds a fixed bonus to gametime. Update also adds real time to
 * gametime, but only while ManCtrl.manRunable is set, so running time plus the bonuses decide when
 * the next, denser pattern begins.
 */
using UnityEngine;
using System.Collections;

public class ArrowManager : MonoBehaviour {

	/// <summary>
	/// Sprites cloned through Spawn; arrow is the hazard, and prop is spawned a few times per
	/// pattern, always without a sound.
	/// </summary>
	public tk2dSprite   arrow;
	public tk2dSprite   prop;
	/// <summary>
	/// Seconds of progress that select the pattern. It is reset to zero only in OnEnable, so a
	/// later GameStart on the same enabled object continues from the old value.
	/// </summary>
	private float gametime;
	private int arrowNum;
	public AudioClip ArrowCilp;

	void OnEnable(){
		gametime=0;
		GameEventCtrl.GameStart+=GameStart;
		GameEventCtrl.GameOver+=GameOver;
	}
	
	void OnDisable(){
		GameEventCtrl.GameStart-=GameStart;
		GameEventCtrl.GameOver-=GameOver;
	}
	void Awake(){ 	
	}


	void Update () {
		// Stopped runs do not advance the patterns.
		if (ManCtrl.manRunable) {
						gametime += Time.deltaTime;
				}
	}

	/// <summary>
	/// Spawns num arrows in the same frame, with no delay and no sound; a num of zero or less
	/// spawns nothing.
	/// </summary>
	void CreateArrow(int num){
		for (int i = 0; i < num;i++ ) {
			arrow.Spawn ();
		}
	}

	void GameStart(){
		// Started by name because StopCoroutine with a string only stops coroutines started with
		// that same string.
		StartCoroutine ("Create");
		}

	void GameOver(){
		StopCoroutine ("Create");
	}
	
	/// <summary>
	/// The five ranges are below 5, 5 to 20, above 20 and below 40, 40 to 80, and above 80, so they
	/// cover every value. Every branch yields at least once, so the endless loop always returns
	/// control to Unity between frames.
	/// </summary>
	IEnumerator Create(){
		while (true) {
				// Opening pattern: six arrows over 2.6 s of waits. Starting from 0 with the runner
				// moving, gametime reaches about 2.6 plus the 2.51 bonus, or 5.11, so the next
				// pass takes the wave 1 branch.
				if (gametime < 5) {
			arrow.Spawn ();
			// Instance creates the audio controller on first use if the scene has none.
			EffectMusicController.Instance.Play(ArrowCilp);
			yield return new WaitForSeconds (1f);
			arrow.Spawn ();
			EffectMusicController.Instance.Play(ArrowCilp);
			yield return new WaitForSeconds (0.2f);
			EffectMusicController.Instance.Play(ArrowCilp);
			arrow.Spawn ();
			yield return new WaitForSeconds (0.2f);	
			EffectMusicController.Instance.Play(ArrowCilp);
			arrow.Spawn ();
			yield return new WaitForSeconds (1.1f);	
			arrow.Spawn ();
			EffectMusicController.Instance.Play(ArrowCilp);
			yield return new WaitForSeconds (0.1f);	
			EffectMusicController.Instance.Play(ArrowCilp);
			arrow.Spawn ();
			gametime+=2.51f;
				} else if (gametime >=5f && gametime <= 20 ) {
						//wave 1
						yield return new WaitForSeconds (1f);
			
						// Wave 1 spawns 22 arrows and 2 props over 8 s of waits. Entered at 5.11,
						// gametime ends near 5.11 + 8 + 7.5 = 20.61, just past 20, so the next
						// pass moves to wave 2.
						arrow.Spawn ();
			EffectMusicController.Instance.Play(ArrowCilp);
						yield return new WaitForSeconds (0.1f);
			EffectMusicController.Instance.Play(ArrowCilp);
						arrow.Spawn ();
						yield return new WaitForSeconds (0.1f);
			EffectMusicController.Instance.Play(ArrowCilp);
						arrow.Spawn ();
						yield return new WaitForSeconds (0.1f);
			EffectMusicController.Instance.Play(ArrowCilp);
						arrow.Spawn ();
						yield return new WaitForSeconds (0.1f);
			EffectMusicController.Instance.Play(ArrowCilp);
						arrow.Spawn ();
						yield return new WaitForSeconds (0.1f);
			EffectMusicController.Instance.Play(ArrowCilp);
						arrow.Spawn ();
						prop.Spawn ();
                        
						yield return new WaitForSeconds (2f);

						EffectMusicController.Instance.Play(ArrowCilp);
						arrow.Spawn ();
						yield return new WaitForSeconds (0.1f);
			EffectMusicController.Instance.Play(ArrowCilp);
						arrow.Spawn ();
						yield return new WaitForSeconds (0.1f);
			EffectMusicController.Instance.Play(ArrowCilp);
						arrow.Spawn ();
						yield return new WaitForSeconds (0.1f);
			EffectMusicController.Instance.Play(ArrowCilp);
						arrow.Spawn ();
						yield return new WaitForSeconds (0.1f);
			EffectMusicController.Instance.Play(ArrowCilp);
						arrow.Spawn ();
						yield return new WaitForSeconds (0.1f);
			EffectMusicController.Instance.Play(ArrowCilp);
						arrow.Spawn ();
						yield return new WaitForSeconds (2f);
			// Each of these loops spawns five arrows, each followed by 0.1 s, so one loop takes
			// 0.5 s.
			for (int i=1; i<=5; i++) {
			EffectMusicController.Instance.Play(ArrowCilp);
							arrow.Spawn ();
							yield return new WaitForSeconds (0.1f);
							}
						yield return new WaitForSeconds (1f);
			for (int i=1; i<=5; i++) {
			EffectMusicController.Instance.Play(ArrowCilp);
							arrow.Spawn ();
							yield return new WaitForSeconds (0.1f);
							}
						prop.Spawn ();
						gametime +=7.5f;
				} else if (gametime>20 && gametime <40) {
						//wave2
						yield return new WaitForSeconds (2.0f);
			// Wave 2 spawns 40 arrows, including a burst of 15, plus one prop, over 12.4 s of
			// waits. With the 10 bonus, 20.61 becomes about 43, which lands in wave 3.
			EffectMusicController.Instance.Play(ArrowCilp);
						arrow.Spawn ();
						yield return new WaitForSeconds (0.5f);
						for (int i=1; i<=15; i++) {
			EffectMusicController.Instance.Play(ArrowCilp);
							arrow.Spawn ();
							yield return new WaitForSeconds (0.1f);
					}
						yield return new WaitForSeconds (0.5f);
						prop.Spawn ();
						yield return new WaitForSeconds (2.0f);
						for (int i=1; i<=5; i++) {
			EffectMusicController.Instance.Play(ArrowCilp);
							arrow.Spawn ();
							yield return new WaitForSeconds (0.1f);
					}
						yield return new WaitForSeconds (0.5f);
						for (int i=1; i<=6; i++) {
			EffectMusicController.Instance.Play(ArrowCilp);
							arrow.Spawn ();
							yield return new WaitForSeconds (0.1f);
					}
						yield return new WaitForSeconds (1f);
						for (int i=1; i<=3; i++) {
			EffectMusicController.Instance.Play(ArrowCilp);
							arrow.Spawn ();
							yield return new WaitForSeconds (0.1f);
					}
						yield return new WaitForSeconds (1f);
						for (int i=1; i<=5; i++) {
			EffectMusicController.Instance.Play(ArrowCilp);
							arrow.Spawn ();
							yield return new WaitForSeconds (0.1f);
					}
						yield return new WaitForSeconds (1f);
						for (int i=1; i<=5; i++) {
			EffectMusicController.Instance.Play(ArrowCilp);
							arrow.Spawn ();
							yield return new WaitForSeconds (0.1f);
					}
						gametime+=10f;
				}else if (gametime>=40 && gametime <=80) {
						//wave3

						for (int j=0; j<2; j++) {
								// Each of the two passes spawns 54 arrows and one prop over 14.9 s
								// of waits, so wave 3 lasts about 29.8 s. 43 plus 29.8 plus the 10
								// bonus gives about 82.8, past 80.
								yield return new WaitForSeconds (0.5f);
								for (int i=1; i<=4; i++) {
			EffectMusicController.Instance.Play(ArrowCilp);
										arrow.Spawn ();
										yield return new WaitForSeconds (0.1f);
								}
								yield return new WaitForSeconds (1f);
								for (int i=1; i<=5; i++) {
			EffectMusicController.Instance.Play(ArrowCilp);
										arrow.Spawn ();
										yield return new WaitForSeconds (0.1f);
								}
								yield return new WaitForSeconds (1);
								EffectMusicController.Instance.Play(ArrowCilp);
								for (int i=1; i<=6; i++) {
			EffectMusicController.Instance.Play(ArrowCilp);
										arrow.Spawn ();
										yield return new WaitForSeconds (0.1f);
								}
								yield return new WaitForSeconds (1f);
								for (int i=1; i<=5; i++) {
			EffectMusicController.Instance.Play(ArrowCilp);
										arrow.Spawn ();
										yield return new WaitForSeconds (0.1f);
								}
								yield return new WaitForSeconds (1);
								for (int i=1; i<=6; i++) {
			EffectMusicController.Instance.Play(ArrowCilp);
										arrow.Spawn ();
										yield return new WaitForSeconds (0.1f);
								}
								yield return new WaitForSeconds (1f);	
								for (int i=1; i<=5; i++) {
			EffectMusicController.Instance.Play(ArrowCilp);
										arrow.Spawn ();
										yield return new WaitForSeconds (0.1f);
								}

								yield return new WaitForSeconds (1);
								for (int i=1; i<=5; i++) {
			EffectMusicController.Instance.Play(ArrowCilp);
										arrow.Spawn ();
										yield return new WaitForSeconds (0.1f);
								}

								yield return new WaitForSeconds (1);
								for (int i=1; i<=6; i++) {
			EffectMusicController.Instance.Play(ArrowCilp);
										arrow.Spawn ();
										yield return new WaitForSeconds (0.1f);
								}
								yield return new WaitForSeconds (1f);
								for (int i=1; i<=5; i++) {
			EffectMusicController.Instance.Play(ArrowCilp);
										arrow.Spawn ();
										yield return new WaitForSeconds (0.1f);
								}
								yield return new WaitForSeconds (1);
								for (int i=1; i<=7; i++) {
			EffectMusicController.Instance.Play(ArrowCilp);
										arrow.Spawn ();
										yield return new WaitForSeconds (0.1f);
								}
								prop.Spawn ();
						}
						gametime +=10f;
				}else if(gametime>80){
						// Final pattern: 81 arrows in fourteen bursts over 15.9 s of waits, then
						// one prop. gametime never decreases, so this branch repeats until
						// GameOver stops the coroutine.
						yield return new WaitForSeconds (0.8f);
						for (int i=1; i<=5; i++) {
			EffectMusicController.Instance.Play(ArrowCilp);
								arrow.Spawn ();
								yield return new WaitForSeconds (0.1f);
						}
						yield return new WaitForSeconds (0.6f);
						for (int i=1; i<=6; i++) {
			EffectMusicController.Instance.Play(ArrowCilp);
								arrow.Spawn ();
								yield return new WaitForSeconds (0.1f);
						}
						yield return new WaitForSeconds (0.5f);
						for (int i=1; i<=5; i++) {
			EffectMusicController.Instance.Play(ArrowCilp);
								arrow.Spawn ();
								yield return new WaitForSeconds (0.1f);
						}
						yield return new WaitForSeconds (0.7f);
						for (int i=1; i<=7; i++) {
			EffectMusicController.Instance.Play(ArrowCilp);
								arrow.Spawn ();
								yield return new WaitForSeconds (0.1f);
						}
						yield return new WaitForSeconds (0.6f);
						for (int i=1; i<=5; i++) {
			EffectMusicController.Instance.Play(ArrowCilp);
								arrow.Spawn ();
								yield return new WaitForSeconds (0.1f);
						}
						yield return new WaitForSeconds (0.7f);
						for (int i=1; i<=7; i++) {
			EffectMusicController.Instance.Play(ArrowCilp);
								arrow.Spawn ();
								yield return new WaitForSeconds (0.1f);
						}
						yield return new WaitForSeconds (0.6f);
						for (int i=1; i<=5; i++) {
			EffectMusicController.Instance.Play(ArrowCilp);
								arrow.Spawn ();
								yield return new WaitForSeconds (0.1f);
						}
						yield return new WaitForSeconds (0.5f);
						for (int i=1; i<=7; i++) {
			EffectMusicController.Instance.Play(ArrowCilp);
								arrow.Spawn ();
								yield return new WaitForSeconds (0.1f);
						}
						yield return new WaitForSeconds (0.5f);
						for (int i=1; i<=5; i++) {
			EffectMusicController.Instance.Play(ArrowCilp);
								arrow.Spawn ();
								yield return new WaitForSeconds (0.1f);
						}
						yield return new WaitForSeconds (0.5f);
						for (int i=1; i<=5; i++) {
			EffectMusicController.Instance.Play(ArrowCilp);
								arrow.Spawn ();
								yield return new WaitForSeconds (0.1f);
						}
						yield return new WaitForSeconds (0.3f);
						for (int i=1; i<=6; i++) {
			EffectMusicController.Instance.Play(ArrowCilp);
								arrow.Spawn ();
								yield return new WaitForSeconds (0.1f);
						}
						yield return new WaitForSeconds (0.5f);
						for (int i=1; i<=7; i++) {
			EffectMusicController.Instance.Play(ArrowCilp);
								arrow.Spawn ();
								yield return new WaitForSeconds (0.1f);
						}
						yield return new WaitForSeconds (0.5f);
						for (int i=1; i<=5; i++) {
			EffectMusicController.Instance.Play(ArrowCilp);
								arrow.Spawn ();
								yield return new WaitForSeconds (0.1f);
						}
						yield return new WaitForSeconds (0.5f);
						for (int i=1; i<=6; i++) {
			EffectMusicController.Instance.Play(ArrowCilp);
								arrow.Spawn ();
								yield return new WaitForSeconds (0.1f);
						}
						prop.Spawn ();	
						// The bonus keeps gametime rising on each pass, but above 80 it no longer
						// changes which branch runs.
						gametime+=11.2f;
				}
		}
	}
}
