using UnityEngine;

/// <summary>
/// The text a computer holds, shown on its display at start.
/// </summary>
public class ComputerText : MonoBehaviour {
	public string containerText;
	public TextMesh displayText;

	void Start () {
		displayText.text = containerText;
	}
}
