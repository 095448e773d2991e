/*
 * Jitters the noise material's texture offset each frame. With isComm set, the audio stops while
 * the material is black and plays while it is gray.
 */
using UnityEngine;

public class RandomOffset : MonoBehaviour {
	public Material noiseMat;
	public bool isComm;
	public bool turnBlack;
	// Use this for initialization
	void Start () {
		if(isComm){
			noiseMat.color = Color.black;
		}
		if(turnBlack){
			noiseMat.color = Color.black;
		}
	}
	
	// Update is called once per frame
	void Update () {
		noiseMat.mainTextureOffset = new Vector2(Random.value,Random.value);
		if(isComm){
			if(noiseMat.color == Color.black && audio.isPlaying == true){
				audio.Stop();
			}
			else if(noiseMat.color == Color.gray && audio.isPlaying == false){
				audio.Play();
			}
		}
	}
}
