// Stand-in for the engine maker's stock script ImageEffectBase: holds the effect's material; drawing is the renderer stand-in's.
using UnityEngine;

public class ImageEffectBase : MonoBehaviour {
	public Material material;
}
