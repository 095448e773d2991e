// Stand-in for the engine maker's stock script ScreenOverlay: an on/off switch only; drawing is the renderer stand-in's.
using UnityEngine;

public class ScreenOverlay : MonoBehaviour {
}
