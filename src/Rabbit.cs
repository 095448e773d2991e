/*
 * Plays the opening as one timed coroutine. It shows the title with music, then the rabbit house,
 * a door buzzer, the gray renderers in turn, a ringing phone that is swapped for grayPhone, and
 * finally a fade of the phone and house audio. At the end it starts ComeBack on the game's Action
 * and destroys every object tagged Alien. Update keeps the cursor locked and lets F5 swap between
 * fullscreen and window sizes.
 */
using UnityEngine;
using System.Collections;

public class Rabbit : MonoBehaviour {
	private int scrResH;
	private int scrResW;
	public int winResH;
	public int winResW;
	public GameObject phone;
	public GameObject eyelidsClose;
	public GameObject eyelidsOpen;
	public GameObject eyelidsOpenClose;
	public int theCount;
	public GameObject grayPhone;
	public GameObject grayIron;
	public int endCount;
	public GameObject gameTitle;
	public GameObject rabbitHouse;
	public GameObject door;
	public GameObject entranceGray;
	public GameObject sitGray;
	public GameObject sitGray2;
	public GameObject hoverGray;
	public AudioClip[] clips;
	public GameObject flame;
	public GameObject arealight;


	// Use this for initialization
	IEnumerator Start () {
		// The desktop resolution is read before anything changes it, so F5 can return to full
		// size.
		scrResH = Screen.currentResolution.height;
		scrResW = Screen.currentResolution.width;
		Instantiate(eyelidsOpen);
		gameTitle.SetActiveRecursively(true);
		rabbitHouse.SetActiveRecursively(false);
		audio.PlayOneShot(clips[2]);//gtitlemusic
		yield return new WaitForSeconds(8);
		Instantiate(eyelidsOpenClose);
		yield return new WaitForSeconds(1.6f);
		gameTitle.SetActiveRecursively(false);
		rabbitHouse.SetActiveRecursively(true);
		yield return new WaitForSeconds(15);
		door.animation.Play();
		audio.PlayOneShot(clips[1]);//buzzer
		yield return new WaitForSeconds(3);
		Instantiate(eyelidsOpenClose);
		yield return new WaitForSeconds(2.8f);
		entranceGray.renderer.enabled = true;
		yield return new WaitForSeconds(1);
		audio.PlayOneShot(clips[0]);//walking
		yield return new WaitForSeconds(21);
		Instantiate(eyelidsOpenClose);
		yield return new WaitForSeconds(2.8f);
		entranceGray.renderer.enabled = false;
		door.transform.rotation = Quaternion.identity;
		sitGray.renderer.enabled = true;
		yield return new WaitForSeconds(5);
		// The phone rings every 5 s. With theCount starting at zero and endCount 3, rings happen
		// at counts 1 to 4, the strict check breaks at 4, and one more ring follows after the
		// loop.
		while(true){
			phone.audio.Play();
			theCount++;
			yield return new WaitForSeconds(5);
			if(theCount > endCount)
				break;
		}
		
		phone.audio.Play();
		Instantiate(eyelidsOpenClose);
		yield return new WaitForSeconds(2.8f);
		phone.active = false;
		grayPhone.SetActiveRecursively(true);
		grayIron.SetActiveRecursively(false);
		sitGray.renderer.enabled = false;
		sitGray2.renderer.enabled = true;
		yield return new WaitForSeconds(0.5f);
		grayPhone.audio.Play();
		yield return new WaitForSeconds(7f);
		GameObject temp = (GameObject)Instantiate(eyelidsClose);
		temp.GetComponent<EyeClose>().stop = false;
		yield return new WaitForSeconds(2);
		// Each fade lowers volume by 0.05 every 0.1 s, so a fade from 1 takes 20 steps, about 2 s.
		// The house audio fades only after the phone is silent.
		while(true){
			grayPhone.audio.volume -= 0.05f;
			yield return new WaitForSeconds(0.1f);
			if(grayPhone.audio.volume <= 0)
				break;
		}
		while(true){
			rabbitHouse.audio.volume -= 0.05f;
			yield return new WaitForSeconds(0.1f);
			if(rabbitHouse.audio.volume <= 0)
				break;
		}
		yield return new WaitForSeconds(2.5f);
		
		GameObject theGame = GameObject.Find("_Game");
		theGame.GetComponent<Action>().StartCoroutine("ComeBack");
		
		GameObject[] aliens = GameObject.FindGameObjectsWithTag("Alien");
		foreach(GameObject alien in aliens){
			Destroy(alien);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.F5)){
			if(!Screen.fullScreen)
				Screen.SetResolution(scrResW,scrResH,true);
			if(Screen.fullScreen)
				Screen.SetResolution(winResW, winResH, false);
		}

		Screen.lockCursor = true;
		
	}
}
