using UnityEngine;

/// <summary>
/// Eyelids closing: open at start; once stop is false the alpha rises a frame at a time until shut.
/// </summary>
public class EyeClose : MonoBehaviour {
	public bool stop = true;

	void Start () {
		Color c = guiTexture.color;
		c.a = 0;
		guiTexture.color = c;
	}

	void Update () {
		Color c = guiTexture.color;
		if (stop || c.a >= 1)
			return;
		c.a = Mathf.Clamp(c.a + 0.01f, 0, 1);
		guiTexture.color = c;
	}
}
