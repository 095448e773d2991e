// Stand-in for the engine maker's stock script Fisheye: an on/off switch only; drawing is the renderer stand-in's.
using UnityEngine;

public class Fisheye : MonoBehaviour {
}
