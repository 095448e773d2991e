// Stand-in for the engine maker's stock script BlurEffect: a switch with its iteration count; drawing is the renderer stand-in's.
using UnityEngine;

public class BlurEffect : MonoBehaviour {
	public float iterations = 3;
}
