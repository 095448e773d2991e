using UnityEngine;

/// <summary>
/// Eyelids opening: shut for derp seconds, then the alpha falls by colorDegen a frame until open and gone.
/// </summary>
public class EyeOpen : MonoBehaviour {
	public float colorDegen = 0.01f;
	public float derp = 0f;
	private float startTime;

	void Start () {
		startTime = Time.time;
		SetAlpha(1);
	}

	void Update () {
		if (Time.time - startTime < derp)
			return;
		float a = guiTexture.color.a - colorDegen;
		SetAlpha(a);
		if (a <= 0)
			Destroy(gameObject);
	}

	void SetAlpha (float a) {
		Color c = guiTexture.color;
		c.a = a;
		guiTexture.color = c;
	}
}
