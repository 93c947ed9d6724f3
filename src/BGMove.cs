/*
 * Scrolls a background left while the runner moves, and shifts it right by 2586.2 (twice 1293.1)
 * to wrap.
 */
using UnityEngine;

public class BGMove : MonoBehaviour {

	public   float speed;

	void Start () {
	
	}

	void Update () {
		if (ManCtrl.manRunable) {	
			transform.Translate(-Vector2.right *speed*Time.deltaTime);
			
		}
		if(transform.position.x <= -1293.1f){

			transform.position+=new Vector3(2586.2f,0,0);

		}

	}
}
