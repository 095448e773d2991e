// Stand-in for the engine maker's stock script CharacterMotor: walks its CharacterController by Horizontal / Vertical at the max speeds.
using UnityEngine;

public class CharacterMotorMovement {
	public float maxForwardSpeed = 3, maxSidewaysSpeed = 3, maxBackwardsSpeed = 3;
}

public class CharacterMotor : MonoBehaviour {
	public CharacterMotorMovement movement = new CharacterMotorMovement();

	void Update () {
		float h = Input.GetAxis("Horizontal"), v = Input.GetAxis("Vertical");
		Vector3 move = new Vector3(h * movement.maxSidewaysSpeed, 0, v * (v > 0 ? movement.maxForwardSpeed : movement.maxBackwardsSpeed));
		GetComponent<CharacterController>().Move(transform.TransformDirection(move) * Time.deltaTime);
	}
}
