/*
 * Unparents the object in Awake unless isAlien, and again in Start for every object. isLast also
 * turns it to 90 degrees about y.
 */
using UnityEngine;

public class RemoveParent : MonoBehaviour {
	public bool isAlien;
	public bool isLast;
	// Use this for initialization
	void Start () {
		transform.parent = null;
		if(isLast)
			transform.rotation = Quaternion.Euler(0,90,0);
	}
	void Awake () {
		if(!isAlien)
			transform.parent = null;
	}
}
