using UnityEngine;

/// <summary>
/// Plays the player's step clip at vol about twice a second while the player walks.
/// </summary>
public class Footsteps : MonoBehaviour {
	public float vol = 0.03f;
	private float next;

	void Update () {
		bool walking = GetComponent<CharacterMotor>().enabled && (Input.GetAxis("Horizontal") != 0 || Input.GetAxis("Vertical") != 0);
		if (walking && Time.time >= next) {
			audio.volume = vol;
			audio.Play();
			next = Time.time + 0.5f;
		}
	}
}
