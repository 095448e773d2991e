using UnityEngine;

/// <summary>
/// Muffles sound through a low-pass filter while the hazmat suit is worn.
/// </summary>
[RequireComponent (typeof(AudioLowPassFilter))]
[RequireComponent (typeof(AudioSource))]
public class SuitAudio : MonoBehaviour {
	
	private GameObject game;
	private AudioLowPassFilter audioLow;
	private Action gameAction;

	void Awake () {
		game = GameObject.Find("_Game");
		gameAction = game.GetComponent<Action>();
		audioLow = GetComponent<AudioLowPassFilter>();
		// Frequencies above 3500 Hz are cut when enabled.
		audioLow.cutoffFrequency = 3500;//set the cutoff frequency
		CheckSuit();//preload
	}
	void Start () {
		CheckSuit();//preload
	}
	
	// Update is called once per frame
	void Update () {
		CheckSuit();//update
	}
	//checks if is wearing hazmat
	void CheckSuit(){
		if(gameAction.isWearingSuit){//if is wearing hazmat
			audioLow.enabled = true;//turn on filter
		}
		else{
			audioLow.enabled = false;///else turn off
		}
	}
}
