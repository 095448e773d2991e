/*
 * Lights its own material when its rounded y rotation equals wantedRot, and a shared material when
 * both it and its partner match. The first time both match, doThing runs, and busy stops it from
 * running again.
 */
using UnityEngine;

public class Tater : MonoBehaviour {
	public float wantedRot;
	public float trueRot;
	public Material theMaterial;
	public Material dosMaterial;
	public Color[] colors;
	public Tater other;
	private bool busy;
	public GameObject emitters;
	public GameObject buttonMask;
	// Use this for initialization
	void Start () {
		theMaterial.color = colors[0];
		dosMaterial.color = colors[0];
	}
	
	// Update is called once per frame
	void Update () {
		// eulerAngles y falls in 0 to 360 and is rounded to whole degrees, so wantedRot must be a
		// whole number in that range.
		trueRot = Mathf.Round(transform.eulerAngles.y);
		if(trueRot == wantedRot)
			theMaterial.color = colors[1];
		else
			theMaterial.color = colors[0];
		if(other.trueRot == other.wantedRot && trueRot == wantedRot)
			dosMaterial.color = colors[1];
		else
			dosMaterial.color = colors[0];
		if(dosMaterial.color == colors[1] && !busy)
			doThing();
		if(Input.GetKeyDown(KeyCode.V) && Application.isEditor)//just hit v when you care about the reactor
			doThing();
	}
	/// <summary>
	/// Sets the emitters' grandparent rotating with its audio, shows the button mask's parent and
	/// tilts the mask.
	/// </summary>
	void doThing(){
		busy = true;
		if(emitters){
			emitters.transform.parent.transform.parent.GetComponent<RotateRound>().enabled = true;
			emitters.transform.parent.transform.parent.audio.Play();
			buttonMask.transform.parent.gameObject.active = true;
			buttonMask.transform.eulerAngles = new Vector3(-75,0,0);

		}
		transform.tag = "Untagged";
	}
}
