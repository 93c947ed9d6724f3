/*
 * Drives one pooled arrow. On enable it re-arms its collider, picks a random start on the left or
 * top edge, tilts downward and starts an iTween flight. It hands itself back through Recycle when
 * Update finds it past the bounds taken from the UpperRight object, or when GameRecycle fires.
 */
using UnityEngine;
using System.Collections;

public class ArrowCtrl : MonoBehaviour {

	//--Vector3
	private Vector3 maodian;

	private void Awake()
	{
		iTween.Init(gameObject);
	}

	private void OnEnable(){
		GetComponent<PolygonCollider2D> ().enabled = true;
		// Added here and removed in OnDisable, so a re-enabled pooled arrow never holds two
		// handlers.
		GameEventCtrl.GameRecycle += GameRecycle;
		iTween.Init(gameObject);
		RandomPosition ();
		int temp =Random.Range (30,50);
		gameObject.transform.rotation=Quaternion.Euler (0, 0, transform.rotation.z - temp);
		maodian = GameObject.Find ("UpperRight").transform.position;
		ArrowMoveAnimation ();
	}
	
	private void OnDisable(){
		GameEventCtrl.GameRecycle -= GameRecycle;
	}

	void Start () {
	}

	void Update () {
		if (transform.position.y <-maodian.y || transform.position.y > maodian.x) {
			this.Recycle<ArrowCtrl>();		
		}
	}

	void ArrowMoveAnimation(){
		Hashtable hashtable =new Hashtable();
		hashtable.Add("delay", 0F);
		hashtable.Add("speed", 400f);
		hashtable.Add("amount", new Vector3(1280, 0, 0));
		hashtable.Add("easetype", "linear");
		iTween.MoveBy(gameObject, hashtable);
		iTween.RotateAdd(gameObject, iTween.Hash("z",-15f , "time", 0.5f, "easetype", "linear","looptype", iTween.LoopType.none,"delay",1.5f));
	}
	
	void OnTriggerEnter2D(Collider2D other)
	{	
		if (other.tag == "Player") {
			GetComponent<PolygonCollider2D>().enabled=false;
		}
	}

	void RandomPosition(){
		// Range(0,3) yields 0, 1 or 2, so one arrow in three starts at x -700 with y 50 to 399,
		// and two in three start at y 410 with x -600 to -1.
		int num = Random.Range (0,3);
		if (num == 0) {
			int ranY =Random.Range (50,400);
			transform.position=new Vector3(-700,ranY,-0.9f);
		}else if(num == 1 || num ==2){
			int ranX =Random.Range (-600,0);
			transform.position=new Vector3(ranX,410,-0.9f);
		}
	}

	void GameRecycle()
	{
		this.Recycle ();
	}
}
