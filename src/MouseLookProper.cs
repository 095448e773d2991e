using UnityEngine;

/// <summary>
/// Seated look inside the pod: Mouse X turns and Mouse Y tilts the view, one unit a degree.
/// </summary>
public class MouseLookProper : MonoBehaviour {
	private float yaw, pitch;

	void Update () {
		yaw += Input.GetAxis("Mouse X");
		pitch = Mathf.Clamp(pitch + Input.GetAxis("Mouse Y"), -90, 90);
		transform.localEulerAngles = new Vector3(-pitch, yaw, 0);
	}
}
