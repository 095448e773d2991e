/*
 * Drives the player's hovering pod. On creation it hides the parked pod prop, parents the player
 * under this object and swaps their walking controls for cockpit look. Each frame it raycasts down
 * for landable ground, turns throttle, strafe, fly and turn input into a CharacterController move,
 * and handles zoom and the cabin light. Pressing E over landable ground runs ExitVehicle, which
 * ends in EnableControl destroying this pod; pressing E elsewhere flashes an error. The busy flag
 * keeps the landing indicator from being overwritten while those short coroutines run.
 */
using UnityEngine;
using System.Collections;

public class Pod : MonoBehaviour {
	public float speed;
	private Vector3 moveDirection = new Vector3(0,0,0);
	public CharacterController controller;
	public float jumpSpeed;
	private float realJumpSpeed;
	private GameObject player;
	private GameObject podProp;
	private GameObject game;
	private RaycastHit hit;
	public float rayDistance = 3.0f;
	public bool isHit;
	private GameObject exit;
	private GameObject propMesh;
	private bool busy;
	public float turnSpeed = 1.0f;
	private GameObject cockpit;	
	private GameObject crosshair;
	public Material canLand;
	public Color[] landColors;
	public AudioClip errorSound;
	public GameObject eyelids;
	private GameObject pitLight;
	private GameObject propPitLight;
	public Material cabinLight;
	public AudioClip click;
	public float forwardSpeed;
	public TextMesh speedmeter;
	private bool buttonBusy;
	public GameObject podText;
	private TextMesh thepodtext;

	// Use this for initialization
	void Start () {
		player = GameObject.Find("Player");
		podProp = GameObject.Find("PodProp");
		game = GameObject.Find("_Game");
		exit = GameObject.Find("Exit");
		propMesh = GameObject.Find("PodMesh");
		cockpit = GameObject.Find("PodCockpit");
		crosshair = GameObject.Find("crosshair");	
		pitLight = GameObject.Find("THESpotlight");
		propPitLight = GameObject.Find("Spotlight2");
		podText = GameObject.Find("LandText");
		thepodtext = podText.GetComponent<TextMesh>();



		podProp.active = false;
		propMesh.active = false;
		crosshair.active = false;
		cockpit.GetComponent<MeshRenderer>().enabled = true;
		// The cockpit light starts in the state ExitVehicle last saved into the prop's light, and
		// then the prop's own light is turned off.
		pitLight.light.enabled = propPitLight.light.enabled;
		propPitLight.light.enabled = false;
		cabinLight.color = Color.gray;
		// Taking the prop's rotation lets the pod start facing the way it was parked.
		transform.rotation = podProp.transform.rotation;
		player.transform.parent = transform;
		player.transform.localPosition = Vector3.zero;
		player.transform.localRotation = Quaternion.identity;
		Camera.main.fov = 70;
		DisableControl();
		canLand.color = Color.white;
		Camera.main.transform.localRotation = Quaternion.identity;		
		if(Input.GetKey(KeyCode.W))
			buttonBusy = true;//when you enter the vehicle, dont immediately accelerate
	}
	
	// Update is called once per frame
	void Update () {
		Ray r = new Ray(transform.position,Vector3.down);

		// Only a surface tagged Map within rayDistance straight below counts as landable, and it
		// chooses landColors[1] with the E prompt or landColors[0] with no prompt. While busy,
		// neither branch runs, so the coroutine's flash color stays.
		if(Physics.Raycast(r,out hit,rayDistance) && hit.transform.tag == "Map" && !busy){
			isHit = true;
			canLand.color = landColors[1];
			thepodtext.text = "E";
		}
		else if(!busy){
			isHit = false;
			canLand.color = landColors[0];
			thepodtext.text = "";
		}
		if(Input.GetKeyUp(KeyCode.W))
			buttonBusy = false;
		// This runs every frame the key is held, but each coroutine sets buttonBusy at once. Speed
		// therefore changes by 0.1 at most once per 0.1 s when accelerating and once per 0.04 s
		// when braking; for example, holding W for one second adds about 1.0.
		if(Input.GetKey(KeyCode.W) && buttonBusy == false)
			StartCoroutine("IncreaseSpeed");
		if(Input.GetKey(KeyCode.S) && buttonBusy == false)
			StartCoroutine("DecreaseSpeed");

		// The throttle is clamped to 0 to 8 in the editor and 0 to 2 in a build. The meter shows
		// ten times the throttle, so a build tops out at 20.
		if(Application.isEditor)
			forwardSpeed = Mathf.Clamp(forwardSpeed, 0, 8);
		else
			forwardSpeed = Mathf.Clamp(forwardSpeed, 0, 2);
		realJumpSpeed = Input.GetAxis("Fly");
		
		// Vertical input of magnitude 0.25 or more drops forward throttle for that frame, so
		// climbing or descending happens without moving ahead.
		if(Mathf.Abs(Input.GetAxis("Fly")) < 0.25f)
			moveDirection = new Vector3(Input.GetAxis("Horizontal2"), realJumpSpeed, forwardSpeed);
		else
			moveDirection = new Vector3(Input.GetAxis("Horizontal2"), realJumpSpeed, 0);
		

		// The input is local to the pod, so it is turned into world space before being scaled by
		// speed and frame time.
		moveDirection = transform.TransformDirection(moveDirection);

		moveDirection *= speed;
		speedmeter.text = "" + Mathf.Round(forwardSpeed * 10);

		// Height is held under 2000 by snapping the transform back before the move.
		if(transform.position.y >= 2000)
			transform.position = new Vector3(transform.position.x, 1999, transform.position.z);

		controller.Move(moveDirection * Time.deltaTime );
		
		transform.Rotate(0, Input.GetAxis("Turn") * turnSpeed, 0);


		if(Input.GetKeyDown(KeyCode.E) && isHit)
			StartCoroutine("ExitVehicle");


		if(Input.GetKeyDown(KeyCode.E) && !isHit && !busy)
			StartCoroutine("DoError");
		// The else-if makes one right click switch the field of view once between 70 and 45. Two
		// separate ifs would set 45 and then return it to 70.
		if(Input.GetMouseButtonDown(1) && Camera.main.fieldOfView == 70)
			Camera.main.fov = 45;
		else if(Input.GetMouseButtonDown(1) && Camera.main.fieldOfView == 45)
			Camera.main.fov = 70;
		if(Input.GetMouseButtonDown(0)){
			pitLight.light.enabled = !pitLight.light.enabled;//swap
			audio.PlayOneShot(click);//click
		}
		if(pitLight.light.enabled)
			cabinLight.color = Color.white;
		else
			cabinLight.color = Color.gray;

		
	}
	/// <summary>
	/// Flashes the indicator white for 0.2 s with the error sound, and busy holds off the raycast
	/// colors during the flash.
	/// </summary>
	IEnumerator DoError(){
		busy = true;
		audio.PlayOneShot(errorSound);

		canLand.color = Color.white;
		yield return new WaitForSeconds(0.2f);
		canLand.color = landColors[0];
		busy = false;

	}
	/// <summary>
	/// After 0.2 s it saves the cockpit light into the prop light for the next Start, spawns exit
	/// eyelids, unparents the player and calls EnableControl. Destroy is deferred, so the two lines
	/// after that call still run.
	/// </summary>
	IEnumerator ExitVehicle(){
		busy = true;
		thepodtext.text = "";//dont show text
		canLand.color = Color.white;
		yield return new WaitForSeconds(0.2f);
		propPitLight.light.enabled = pitLight.light.enabled;//save light state
		GameObject shit = (GameObject)Instantiate(eyelids);
		shit.GetComponent<EyeOpen>().derp = 0.65f;//exit eyelids
		canLand.color = landColors[1];
		player.transform.parent = null;

		
		EnableControl();


		
		podProp.GetComponentInChildren<MeshRenderer>().enabled = true;
		busy = false;

	}
	/// <summary>
	/// Turns off the walking motor, the controller and both MouseLook scripts, leaving
	/// MouseLookProper as the only look control.
	/// </summary>
	void DisableControl(){
		player.transform.GetComponent<CharacterMotor>().enabled = false;
		player.transform.GetComponent<MouseLook>().enabled = false;
		player.transform.GetComponent<MouseLookProper>().enabled = true;
		player.transform.GetComponent<CharacterController>().enabled = false;
		Camera.main.GetComponent<MouseLook>().enabled = false;

	}
	/// <summary>
	/// Reverses DisableControl, resets camera pitch, puts the prop at this pod's pose and the
	/// player at the Exit marker, and clears Action.busy before destroying this pod.
	/// </summary>
	void EnableControl(){
		Camera.main.fov = 70;
		player.transform.GetComponent<CharacterMotor>().enabled = true;
		player.transform.GetComponent<CharacterController>().enabled = true;
		player.transform.GetComponent<MouseLookProper>().enabled = false;
		player.transform.GetComponent<MouseLook>().enabled = true;
		Camera.main.transform.GetComponent<MouseLook>().rotationY = 0;
		Camera.main.GetComponent<MouseLook>().enabled = true;
		podProp.active = true;
		podProp.transform.position = transform.position;
		podProp.transform.rotation = transform.rotation;
		player.transform.position = exit.transform.position;
		player.transform.rotation = exit.transform.rotation;
		game.GetComponent<Action>().busy = false;
		propMesh.active = true;
		crosshair.active = true;
		cockpit.GetComponent<MeshRenderer>().enabled = false;
		Destroy(this.gameObject);



	}
	IEnumerator IncreaseSpeed(){
		buttonBusy = true;
		forwardSpeed += 0.1f;
		yield return new WaitForSeconds(0.1f);
		buttonBusy = false;
	}
	IEnumerator DecreaseSpeed(){
		buttonBusy = true;
		forwardSpeed -= 0.1f;
		yield return new WaitForSeconds(0.04f);
		buttonBusy = false;
	}
	
}
