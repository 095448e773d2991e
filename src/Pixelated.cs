/*
 * Runs each camera frame through the base class material and passes pixWidth and pixHeight to
 * shaders as global values.
 */
using UnityEngine;

[AddComponentMenu("Image Effects/Pixelated")]
[ExecuteInEditMode]
public class Pixelated : ImageEffectBase
{
	
	public float pixWidth = 15;
	public float pixHeight = 15;
	
	void Awake(){
		// These are set only on Awake, so later field edits don't reach the shader.
		Shader.SetGlobalFloat("pixWidth", pixWidth);
		Shader.SetGlobalFloat("pixHeight", pixHeight);
	}
	
	void OnRenderImage (RenderTexture source, RenderTexture destination) {
		Graphics.Blit(source, destination, material);
	}
}
