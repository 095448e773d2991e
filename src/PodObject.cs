/*
 * Flashes a display object on and off, with its sound, while this object is within maxDist of
 * either of the two broadcasters it finds by name at start.
 */
using UnityEngine;
using System.Collections;

public class PodObject : MonoBehaviour {
	public Transform[] other;
	public float[] dist;
	public float maxDist = 350;
	public bool isNear;		
	public GameObject displayer;
	private bool busy;

	void Start () {
		displayer.active = false;
		other[0] = GameObject.Find("Broadcaster0").transform;
		other[1] = GameObject.Find("Broadcaster1").transform;
	}
	
	// Update is called once per frame
	void Update () {
		dist[0] = Vector3.Distance(other[0].position,transform.position);
		dist[1] = Vector3.Distance(other[1].position,transform.position);
		
		if(dist[0] < maxDist | dist[1] < maxDist)
			isNear = true;//theres a broadcaster near us, we img isnear
		else
			isNear = false;
			
		if(isNear && !busy)
			StartCoroutine("flashDisplay");
	}
	/// <summary>
	/// The busy flag stops Update from starting a second loop. isNear is checked only after each
	/// full two-second on/off cycle, so leaving range ends the flashing at the next check.
	/// </summary>
	IEnumerator flashDisplay(){
		busy = true;
		
		while(true){
				displayer.active = true;
				displayer.audio.Play();
			
				yield return new WaitForSeconds(1.0f);
				displayer.active = false;
				yield return new WaitForSeconds(1.0f);
				if(isNear == false)//stop when not near
					break;
		}

		busy = false;
	}
}
