/*
 * Spins a gauge needle while its parent is active. As the needle's local y angle climbs past 270
 * it shows a warning text, and past 355 it calls Kill on the game's Action and stops.
 */
using UnityEngine;

public class NeedleRotate : MonoBehaviour {
	public float rspeed;
	private bool isBusy;
	public MeshRenderer needle;
	public GameObject theGame;
	public GameObject textFlicker;
	private GameObject tempText;

	// Update is called once per frame
	void Update () {
		if(this.transform.parent.gameObject.active == true){
			needle.enabled = true;
			transform.Rotate(Vector3.forward * rspeed * Time.deltaTime);
		}
		else{
			transform.localEulerAngles = new Vector3(270,0,0);
			needle.enabled = false;
		}

		if(transform.localEulerAngles.y > 355){
			theGame.GetComponent<Action>().Kill();
			Destroy(tempText);
			enabled = false;
		}

		if(transform.localEulerAngles.y > 270 && !isBusy)
			Annoy();
		
		// The warning clears only below 268, so the two-degree gap keeps it from flickering at the
		// 270 edge.
		if(transform.localEulerAngles.y < 268 && tempText){
			isBusy = false;
			Destroy(tempText);
		}

		
	}

	void Annoy(){
		isBusy = true;
		tempText = (GameObject)Instantiate(textFlicker);
	}
}
