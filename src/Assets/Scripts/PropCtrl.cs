/*
 * Drives a pooled pickup. Each time it is enabled, it spawns at a random point on one of two edges
 * and moves linearly by (960,-800) at speed 300. It returns to the pool when it leaves the bounds
 * or when the recycle event fires.
 */
using UnityEngine;
using System.Collections;

public class PropCtrl : MonoBehaviour {

	void Awake() {
		iTween.Init(gameObject);
	}
	void OnEnable () {
		RandomPosition();
		PropAnimation();
		GetComponent<CircleCollider2D>().enabled=true;
		GameEventCtrl.GameRecycle+=GameRecycle;
	}
	void OnDisable () {
		GameEventCtrl.GameRecycle-=GameRecycle;
	}
	
	void Update () {
		if(transform.position.x>700||transform.position.y<-170f){
			this.Recycle();
		}
	}
	//两种出生地点
	void RandomPosition(){
		// The integer overload excludes the upper bound, so this yields 0 or 1. Spawns come either
		// from the left edge at a y of 0 to 319, or from the top at an x of -480 to -201.
		int RandomNumber=Random.Range(0,2);
		if(RandomNumber==0){
			int n=Random.Range(0,320);
			transform.position=new Vector3(-570,n,-4.5f);
		}else if (RandomNumber==1){
			int n=Random.Range(-480,-200);
			transform.position=new Vector3(n,410,-4.5f);
		}
	}
	//动画
	void PropAnimation(){
		GetComponent<tk2dSpriteAnimator>().Play();
		Hashtable hash=new Hashtable();
		hash.Add("speed",300f);
		hash.Add("amount",new Vector3(960, -800, 0));
		hash.Add("delay",0f);
		hash.Add("easetype","linear");
		iTween.MoveBy(gameObject,hash);
	}

	void OnTriggerEnter2D(Collider2D other) {
		if(other.tag=="Player"){
			// Turns the collider off after touching the player, so the same pickup cannot trigger
			// again before it is recycled.
			GetComponent<CircleCollider2D>().enabled=false;
		}	
	}

	void GameRecycle(){
		this.Recycle();
	}
}
