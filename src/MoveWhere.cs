/*
 * Flies one plane along negative z from a random x, using the shared hasPlane flag on the _Game
 * object's Action component to keep only one such plane alive.
 */
using UnityEngine;

public class MoveWhere : MonoBehaviour {
	public float speed;
	private GameObject thegame;
	private Action theAction;
	// Use this for initialization
	void Start () {
		var xPos = Random.Range(-3000,6000);
		transform.position = new Vector3(xPos,4000,11111);
		thegame = GameObject.Find("_Game");
		theAction = thegame.GetComponent<Action>();

		// A second plane finds the flag already set and destroys itself. Destroy is deferred, so
		// the line after still runs and leaves the flag true.
		if(theAction.hasPlane == true){
			Destroy(this.gameObject);
		}
		theAction.hasPlane = true;
	}
	
	// Update is called once per frame
	void Update () {
		var currentZ = transform.position.z - speed * Time.deltaTime;
		transform.position = new Vector3(transform.position.x,transform.position.y,currentZ);

		if(transform.position.z < -30000){
			Destroy(this.gameObject);
			theAction.hasPlane = false;
		}
	}
}
