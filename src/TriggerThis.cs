/*
 * Handles triggers in two roles chosen by isBolt. When not a bolt, entering ReturnPlayer or Centre
 * starts the method of that name by string, and entering Up starts GoUp on the game's Action. A
 * bolt drops its rigidbody and collider after 2 s, plays a random clip on collision, and briefly
 * shows the meshes under a ReturnPlayer zone's parent.
 */
using UnityEngine;
using System.Collections;

public class TriggerThis : MonoBehaviour {
	private GameObject gam;
	public bool isBolt;
	private Transform temp;
	public AudioClip[] randAudio;	
	public GameObject[] ghosts;
	private GameObject tempGO;
	private int theCount;
	// Use this for initialization
	IEnumerator Start () {
		if(isBolt == false)
			gam = GameObject.Find("_Game");
		yield return new WaitForSeconds(2);
		if(isBolt){
			Destroy(rigidbody);
			Destroy(collider);
		}

	}
	void OnTriggerEnter(Collider other) {
		if(isBolt == false){
			if(other.transform.name == "ReturnPlayer" || other.transform.name == "Centre"){
				tempGO = other.gameObject;
				StartCoroutine(other.transform.name);
			}
			if(other.transform.name == "Up"){
				gam.GetComponent<Action>().StartCoroutine("GoUp");
			}
		}
		else{
			temp = other.transform;
			StartCoroutine("HitBody");
		}
	}
	void ReturnPlayer(){
		gam.GetComponent<Action>().StartCoroutine("SecretPanel2");
	}
	IEnumerator HitBody(){
		if(temp.name == "ReturnPlayer" && theCount == 0){
			MeshRenderer[] randomOff = temp.parent.transform.GetComponentsInChildren<MeshRenderer>();
			foreach(MeshRenderer rOff in randomOff){
				rOff.enabled = true;
			}
			yield return new WaitForSeconds(0.25f);
			foreach(MeshRenderer rOff in randomOff){
				rOff.enabled = false;
			}

		}
	}
	void OnCollisionEnter(){
		if(isBolt){
			// Integer Random.Range excludes 4, so only the first four clips are picked.
			audio.clip = randAudio[Random.Range(0,4)];
			audio.Play();
		}
	}
	void Centre(){
		gam.GetComponent<Action>().StartCoroutine("DisableControl");
		Destroy(tempGO);
	}
}
