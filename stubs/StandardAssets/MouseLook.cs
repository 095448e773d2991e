// Stand-in for the engine maker's stock script MouseLook: Mouse X turns its object, or Mouse Y tilts it if it has a Camera; one axis unit a degree.
using UnityEngine;

public class MouseLook : MonoBehaviour {
	public float rotationY;

	void Update () {
		if (GetComponent<Camera>() != null) {
			rotationY = Mathf.Clamp(rotationY + Input.GetAxis("Mouse Y"), -90, 90);
			transform.localEulerAngles = new Vector3(-rotationY, 0, 0);
		} else
			transform.Rotate(0, Input.GetAxis("Mouse X"), 0);
	}
}
