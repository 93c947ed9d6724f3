/*
 * Controls the player character across a run. OnEnable resets the shared static state and
 * subscribes to the GameStart and GameOver events. While manRunable is set, Update advances
 * distance once per frame, derives Score from it, and moves the character sideways with the mouse
 * drag. Trigger contacts with "Arrow" objects lower HP and contacts with "Prop" objects raise it.
 * When HP reaches zero, ManDie waits two seconds and fires game over, and the GameOver handler
 * merges Score into the stored top three.
 */
using UnityEngine;
using System.Collections;

public class ManCtrl : MonoBehaviour {
	//按钮s
	public tk2dTextMesh DistanceTextmesh;//游戏里面距离text
	public tk2dTextMesh DistanceTextmesh1;//结束界面距离text
	public tk2dTextMesh top1Textmesh;
	public tk2dTextMesh top2Textmesh;
	public tk2dTextMesh top3Textmesh;
	/// <summary>
	/// Counts frames while running, and is shown as distance/20, so 20 frames make 1 m. For
	/// example, 1200 frames show 60.
	/// </summary>
	public static int distance=0;
	public GameObject pauseButton;
	/// <summary>
	/// Stays between 0 and 4: props add only while HP&lt;=3, and each arrow takes one.
	/// </summary>
	public static int HP=1;
	public GameObject MiddleRightAnchor;
	//tk2d
	tk2dSpriteAnimator manAnimation;
	tk2dSprite man;
	public static int Score=0;
	public static int top1,top2,top3;

	//Audio
	public AudioClip PropUp;
	public AudioClip DieMusic;
	public AudioClip Guard;
	//新纪录标记
	public tk2dSprite newRecord;
	#region 变量
	private Vector3 CurrentMousePosition=new Vector3();
	private Vector3 firstClickPosition=new Vector3();//第一次点击屏幕的位置
	#endregion

	public static bool IsMouseDown=false;
	/// <summary>
	/// Gates scoring and dragging. StageChangeCtrl clears it on pause and sets it again on
	/// continue.
	/// </summary>
	public static bool manRunable;
	// Use this for initialization
	void Awake(){
		CYVETOPrefs.Init("YOUR_PREFS_KEY");
		manAnimation=GetComponent<tk2dSpriteAnimator>();
		man=GetComponent<tk2dSprite>();
	}
	void OnEnable(){
		manRunable=false;
		man.SetSprite("4-1");
		distance=0;
		HP=1;
		GetComponent<Rigidbody2D>().isKinematic=false;
		transform.position=new Vector3(0,-160f,-2f);
		GameEventCtrl.GameStart+=GameStart;
		GameEventCtrl.GameOver+=GameOver;
	}
	void OnDisable(){
		GameEventCtrl.GameStart-=GameStart;
		GameEventCtrl.GameOver-=GameOver;
		// Raises the recycle event so that PropCtrl instances still on screen return to the pool.
		GameEventCtrl.TriggerGameRecycle();
		DistanceTextmesh.text=0+string.Empty;
	}

	void GameStart () {
		manAnimation.Play("Man");
		manRunable=true;
		pauseButton.GetComponent<BoxCollider>().enabled=true;
	}
	void GameOver(){
		// Reads the stored top1 before ShowTopScore overwrites it, so the badge reflects the
		// record from before this run.
		if(Score>CYVETOPrefs.GetInt("top1")){
			newRecord.gameObject.SetActive(true);
		}else if(Score<=CYVETOPrefs.GetInt("top1")){
			newRecord.gameObject.SetActive(false);
		}

		ShowTopScore();
	}
	//检查边界
	void Check(){
		float dx;
		dx=transform.position.x;
		// Keeps x within 20 units inside the anchor on each side. With the anchor at x 320, x is
		// limited to the range -300 to 300.
		if(transform.position.x>MiddleRightAnchor.transform.position.x-20f){
			dx=MiddleRightAnchor.transform.position.x-20f;

		}
		if(transform.position.x<-(MiddleRightAnchor.transform.position.x-20f)){
			dx=-(MiddleRightAnchor.transform.position.x-20f);

		}

		// Also forces y to -157 and z to 0, which overrides the -160 and -6 set by the drag in
		// Update.
		transform.position=new Vector3(dx,-157f,0);
	}
	//动画变换
	void PlayManAnimation(){
		// At HP 0 no branch matches, so the dying character gets no new clip.
		if(HP==1){
			manAnimation.Play("Man");
		}else if(HP==2){
			manAnimation.Play("Man1");
		}else if(HP==3){
			manAnimation.Play("Man2");
		}else if(HP>=4){
			manAnimation.Play("Man3");
		}
	}
	//碰撞
	void OnTriggerEnter2D(Collider2D other) {
		if(other.tag=="Arrow"){
			HP--;
			if(HP>0){
				EffectMusicController.Instance.Play(Guard);
				StartCoroutine("BlinkAnimation");
			}
			if(HP<=0){
				GetComponent<Rigidbody2D>().isKinematic=true;
				EffectMusicController.Instance.Play(DieMusic);
				StartCoroutine("ManDie");
			}
		}else if(other.tag=="Prop"){
			if(HP<=3){
				HP++;
				EffectMusicController.Instance.Play(PropUp);
			}
			// The prop is recycled even when HP is already 4 and gives no bonus.
			other.Recycle();
		}
		PlayManAnimation();
	}
	//activeFalse
	IEnumerator ManDie(){
		pauseButton.GetComponent<BoxCollider>().enabled=false;
		manRunable=false;
		man.SetSprite("4-9");
		man.transform.position=new Vector3(man.transform.position.x,-170f,man.transform.position.z);
		manAnimation.Stop();

		// Game over fires only after this delay, and the distance labels are written after the
		// handlers have run.
		yield return new WaitForSeconds(2f);
		GameEventCtrl.TriggerGameOver();
		DistanceTextmesh.text=distance/20+"m";
		DistanceTextmesh1.text=Score+"m";
	}
	//排行榜
	void ShowTopScore(){
		top1=CYVETOPrefs.GetInt("top1");
		top2=CYVETOPrefs.GetInt("top2");
		top3=CYVETOPrefs.GetInt("top3");

		int Max,mid,min,big;
		// Treats the two stored pairs as sorted pairs and merges them to keep the three largest
		// values. With stored 50, 30, 10 and Score 40: big is 50, min is 30, mid is 10 and Max is
		// 40, so top1 becomes 50, top2 becomes 40 and top3 becomes max(30, 10), which is 30.
		big=Mathf.Max(top1,top2);
		min=Mathf.Min(top1,top2);
		mid=Mathf.Min(top3,Score);
		
		Max=Mathf.Max(top3,Score);

		top1=Mathf.Max(big,Max);
		if(big>=Max){
			if(min>=Max){
				top2=min;
				top3=Max;
			}else if(min<Max){
				top2=Max;
				top3=Mathf.Max(min,mid);
			}
		}else if(big<Max){
			if(mid>=big){
				top2=mid;
				top3=big;
			}else if(mid<big){
				top2=big;
				top3=Mathf.Max(min,mid);
			}
		}

		CYVETOPrefs.SetInt("top1",top1);
		CYVETOPrefs.SetInt("top2",top2);
		CYVETOPrefs.SetInt("top3",top3);

		top1Textmesh.text=top1+string.Empty;
		top2Textmesh.text=top2+string.Empty;
		top3Textmesh.text=top3+string.Empty;
	}
	//跑走动画
	IEnumerator BlinkAnimation(){
		// Makes the body kinematic during four alpha blinks of 0.1 s each, about 0.7 s in total,
		// and then restores physics.
		GetComponent<Rigidbody2D>().isKinematic=true;
		man.color=new Color(1f,1f,1f,0f);
		yield return new WaitForSeconds(0.1f);
		man.color=new Color(1f,1f,1f,1f);
		yield return new WaitForSeconds(0.1f);
		man.color=new Color(1f,1f,1f,0f);
		yield return new WaitForSeconds(0.1f);
		man.color=new Color(1f,1f,1f,1f);
		yield return new WaitForSeconds(0.1f);
		man.color=new Color(1f,1f,1f,0f);
		yield return new WaitForSeconds(0.1f);
		man.color=new Color(1f,1f,1f,1f);
		yield return new WaitForSeconds(0.1f);
		man.color=new Color(1f,1f,1f,0f);
		yield return new WaitForSeconds(0.1f);
		man.color=new Color(1f,1f,1f,1f);
		GetComponent<Rigidbody2D>().isKinematic=false;
	}
	void Update () {
		if(manRunable==true){
			Score=distance/20;
			DistanceTextmesh.text=(distance/20)+string.Empty;
			DistanceTextmesh1.text=(distance/20)+string.Empty;
			distance++;
		}
		if(Input.GetMouseButtonDown(0)){
			IsMouseDown=true;
			firstClickPosition=Camera.main.ScreenToWorldPoint(Input.mousePosition);
		}
		if(IsMouseDown==true&&manRunable==true){
			CurrentMousePosition=Camera.main.ScreenToWorldPoint(Input.mousePosition);
			// firstClickPosition is reset every frame, so the character moves by the per-frame
			// cursor delta. A cursor move from x 100 to x 130 gives mouseMove.x of -30, which
			// moves the character by +30.
			Vector3 mouseMove=firstClickPosition-CurrentMousePosition;
			transform.position=new Vector3(transform.position.x - mouseMove.x,-160f,-6f);
			Check();
			firstClickPosition=CurrentMousePosition;
		}
		if(Input.GetMouseButtonUp(0)){
			IsMouseDown=false;
		}
	}
}
