using UnityEngine;
using System.Collections;

/// <summary>
/// Plays a random drone clip every 15 seconds.
/// </summary>
public class PlayDrone : MonoBehaviour {
	public AudioClip[] sounds;
	public int songNum;

	// Use this for initialization
	IEnumerator Start () {
		while(true){
			audio.clip = sounds[songNum];
			audio.Play();
			yield return new WaitForSeconds(15.0f);
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Picks 0 to 8 each frame, so sounds needs at least nine clips.
		songNum = Random.Range(0,9);
	}
}
