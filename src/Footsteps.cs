using UnityEngine;

/// <summary>
/// Plays the player's step clip at vol about twice a second while the player walks.
/// </summary>
public class Footsteps : MonoBehaviour {
	public float vol = 0.03f;
	private Vector3 last;
	private float next;

	void Start () {
		last = transform.position;
	}

	void Update () {
		Vector3 p = transform.position;
		if ((p.x != last.x || p.z != last.z) && Time.time >= next) {
			audio.volume = vol;
			audio.Play();
			next = Time.time + 0.5f;
		}
		last = p;
	}
}
