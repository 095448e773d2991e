using UnityEngine;

public class RotateRound : MonoBehaviour {
	public Transform other;
	public int rspeed;
	public int rspeed2;
	// Update is called once per frame
	void Update () {
		transform.RotateAround(other.position, Vector3.up, rspeed * Time.deltaTime);
		// Not scaled by deltaTime, so this spin depends on frame rate.
		transform.Rotate(Vector3.up * rspeed2);

	}
}
