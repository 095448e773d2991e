using UnityEngine;

/// <summary>
/// Links a button to the door it works; hasSuit tells whether the suit rack still holds the suit.
/// </summary>
public class ButtonDoor : MonoBehaviour {
	public GameObject door;
	public bool hasSuit;
}
