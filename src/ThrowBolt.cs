/*
 * While the left mouse button is held and the blur is off, fires a bolt prefab along the camera's
 * forward at most once every fireRate seconds. Each bolt is parented under tempThing and destroyed
 * after 35.5 s.
 */
using UnityEngine;

public class ThrowBolt : MonoBehaviour {
	public GameObject prefabBolt;
	public float shootForce = 1000.0f;
	public float fireRate = 0.5f;
	private float nextFire;
	public Transform shoot;
	public GameObject tempThing;
	public BlurEffect theblur;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

		if (Input.GetMouseButton (0) && Time.time > nextFire && theblur.enabled == false) {
			nextFire = Time.time + fireRate;
			var clone = (GameObject)Instantiate (prefabBolt, shoot.position, Random.rotation);
			clone.transform.parent = tempThing.transform;
			clone.rigidbody.AddForce(Camera.main.transform.forward * shootForce);
			Destroy(clone.gameObject,35.5f);
		} 

	}
}
