using UnityEngine;

/// <summary>
/// Spins about Y at rspeed degrees per second.
/// </summary>
public class SphereRotate : MonoBehaviour {
	public float rspeed = 20;
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		transform.Rotate(Vector3.up * rspeed * Time.deltaTime);
	}
}
