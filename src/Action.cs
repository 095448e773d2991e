/*
 * Runs first-person interaction. Each frame, Update casts a ray from the main camera and shows or
 * hides the interact prompt. When Action is pressed, it starts the method of this class whose name
 * matches the hit object. Those handlers share the last hit, the busy and buttonBusy locks, and a
 * set of goal flags. Placing shelf items, inserting the floppy, and finishing the artifact,
 * sphere, head, TV and ghost sequences each raise endgameCount. When hasArt, hasSphere, hasHead
 * and hasTV are all set and the floppy is in, Update activates theJugg.
 */
using UnityEngine;
using System.Collections;

public class Action : MonoBehaviour
{
	public float rayDistance = 3f;
	public float depleteTime = 7.5f;
	public bool isStarting;
	/// <summary>
	/// The ray hit taken when Action is pressed. Handlers read hit.transform, some of them after
	/// waiting, so it must not change while they run. Many handlers set busy for this reason, and
	/// the button handlers copy it into temp or temp3.
	/// </summary>
	private RaycastHit hit;
	public GUIText screenText;
	public Camera cam;
	public GameObject books;
	public int timesRadioStarted;
	public AudioClip jnoise;
	public AudioClip audioClick;
	public AudioClip specialSong;
	public GameObject food;
	public GameObject waterFaucet;
	public bool isWearingSuit;
	public Material cookLight;
	public GUITexture crosshair;
	public GameObject eyelidsopen;
	public GameObject eyelidsopenwhite;
	public GameObject eyelidsclose;
	public GameObject eyelidsopenclose;
	public GameObject helmet;
	public AudioClip errorSound;
	public AudioClip succSound;
	/// <summary>
	/// The number of items placed on the shelf. When it reaches 4, OnMouseOverz untags the shelf.
	/// </summary>
	public int itemsOnShelf = 0;
	/// <summary>
	/// Slots 0 to 3 match shelfItems and cameraItem 0 to 3. Item1 to Item4 set a slot to true, and
	/// Shelf clears it.
	/// </summary>
	public bool[]itemsOnHand;
	public GameObject[] shelfItems;
	private GameObject tempHelmet;
	/// <summary>
	/// True while the airlock is open. AButton flips it, and Button refuses to open its door while
	/// it is true.
	/// </summary>
	private bool aDoor;
	private bool eatingFood;
	/// <summary>
	/// While true, Update skips both the hover handling and the Action dispatch, so no new handler
	/// starts and hit keeps its value.
	/// </summary>
	public bool busy;
	/// <summary>
	/// Holds hit.transform across a button coroutine's waits. Button coroutines don't set busy, so
	/// a new Action press can overwrite hit while a door is still moving.
	/// </summary>
	private Transform temp;
	private Transform temp3;
	/// <summary>
	/// colorz[0] is the success tint and the cooker's idle tint. colorz[1] is the error tint and
	/// the cooker's working tint.
	/// </summary>
	public Color[] colorz;
	public GUIText InteractText;
	/// <summary>
	/// The per-frame hover hit. It is kept apart from hit so that hovering never changes the target
	/// of a running handler.
	/// </summary>
	private RaycastHit hit2;
	/// <summary>
	/// Held-item models in the item view. Index 0 to 3 are the shelf items, 4 the floppy, 5 the
	/// axe, 6 the bolt box, 7 the ghost and 8 the lever, as set by the pickup handlers.
	/// </summary>
	public GameObject[] cameraItem;
	public Material[] console;
	public GameObject floppy;
	public GameObject floppyButton;
	public GameObject EVAPod;
	public GameObject[] propTank;
	public GameObject itemCamera;
	/// <summary>
	/// One lock for all button coroutines, so only one door sequence runs at a time. It is separate
	/// from busy, so the player can still hover and use other objects while a door moves.
	/// </summary>
	public bool buttonBusy = false;
	public GameObject player;
	public GameObject entranceCube;
	public AudioSource nurseAudio;
	public GameObject secret;
	private bool isDrawerOpen = false;
	public GameObject tv;
	public bool hasBolts;
	public GameObject[] childGroup;
	public GameObject[] emptyProps;
	/// <summary>
	/// Noise effects for each goal: 0 is the TV, 1 the head, 2 the artifact and 3 the sphere. Each
	/// is disabled and its material set to black when its goal is done.
	/// </summary>
	public RandomOffset[] randOff;
	public GameObject[] consoleTextures;
	public bool hasArt = false;
	public bool hasSphere = false;
	public bool hasGhost = false;
	public bool hasHead = false;
	public bool hasTV = false;
	public GameObject ghostBed;
	public GameObject theGhost;
	public GameObject ghostDisplay;
	public GameObject axeProp;
	public ComputerText compText;
	public GameObject fallingCamera;
	public GameObject desertThing;
	/// <summary>
	/// TheArtifact stores the light it switches off here. EnableControl turns that light back on
	/// whenever this is set.
	/// </summary>
	private GameObject tempLight;
	public Material grayColor;
	public GameObject alarmClock;
	public TextMesh clockText;
	public GameObject alarmText;
	public GameObject frontDoor;
	public InteractiveCloth theCloth;
	public Material floodMat;
	/// <summary>
	/// Reach for this frame: 3.5 while Z is held, otherwise rayDistance, which defaults to 3.
	/// </summary>
	private float therayD;
	/// <summary>
	/// Raised once per completed step. In the editor, Update writes it to debugendCount every
	/// frame.
	/// </summary>
	public int endgameCount = 0;
	public GUIText debugendCount;
	public GameObject airplane;
	public bool hasPlane;
	public float quietVol = 0.1f;
	public Transform roomThing;
	public Transform sphereThing;
	public GameObject mouseText;
	public GameObject planets;
	/// <summary>
	/// Limits the bolt hint in SecretPanel to the first trip made with bolts.
	/// </summary>
	private int mouseTextTimes = 0;
	/// <summary>
	/// Set by the first pickup, so TabCheck shows the tab hint only once.
	/// </summary>
	private bool haspressedtab;
	public GameObject tabText;
	public GameObject quiTText;
	public GameObject dosGhost;
	private float tempy;
	public GameObject tvprop;
	public GameObject emitters;
	public Transform confThing;
	public Transform backThing;
	/// <summary>
	/// Guards SecretPanel2 so that a second press during its blur sequence does nothing.
	/// </summary>
	private bool imbusy = false;
	public BlurEffect theblur;
	public GameObject theJugg;
	public GameObject endEyes;
	public bool isFloating;
	
	/// <summary>
	/// Starts the endless alarm blink loop and finds the cameras. With isStarting set, the
	/// GUITexture on this object covers the screen and controls are frozen until WakeUp lifts both.
	/// floodMat starts black here, and TheCircus turns it white.
	/// </summary>
	private void Start()
	{
		busy = false;
		StartCoroutine("AlarmTick");
		cam = Camera.main.camera;
		itemCamera = GameObject.Find("ItemCamera");
		floodMat.color = Color.black;
		if (isStarting == true)
		{
			guiTexture.enabled = true;
			Screen.lockCursor = true;
			StartCoroutine("DisableControl");
			StartCoroutine("WakeUp");
			crosshair.enabled = false;
		}
		theCloth.thickness = 0.05f;
	}
	
	private void Update()
	{
		if (isStarting == true)
		{
			// Kept locked every frame until WakeUp clears isStarting.
			Screen.lockCursor = true;
		}
		// The hover pass: this ray decides the prompt and crosshair state before any input is
		// handled.
		Ray ray = new Ray(cam.transform.position, cam.transform.forward);
		if (Input.GetKey(KeyCode.Z))
		{
			therayD = 3.5f;
		}
		else
		{
			therayD = rayDistance;
		}
		// A hit on an Interact object lets OnMouseOverz adjust the prompt. An Untagged hit or no
		// hit clears it. A hit with any other tag leaves the prompt as it was.
		if (Physics.Raycast(ray, out hit2, therayD)&&busy==false)
		{
			if (hit2.transform.tag == "Interact")
			{
				OnMouseOverz();
				Debug.DrawLine(cam.transform.position, hit2.transform.position, Color.red); 
			}
			if (hit2.transform.tag=="Untagged")
			{
				screenText.text = string.Empty;
				crosshair.color = Color.white;
				InteractText.enabled= false;
			}
		}
		else
		{
			screenText.text = string.Empty;
			crosshair.color = Color.white;
			InteractText.enabled= false;
		}
		// A second ray with the same reach picks the target. StartCoroutine then runs the method
		// of this class whose name equals the object's name, so renaming either the scene object
		// or the method breaks that interaction.
		if (Input.GetButtonDown("Action")&&busy==false)
		{
			Ray ray2 = new Ray(cam.transform.position, cam.transform.forward);
			if (Physics.Raycast(ray2, out hit, therayD) && hit.transform.tag == "Interact")
			{
				StartCoroutine(hit.transform.name);
			}
		}
		// A finished goal lights its console screen only once the floppy is in. The checks repeat
		// every frame, so goals finished earlier appear as soon as Console runs.
		if (hasArt==true&&floppy.active==true)
		{
			consoleTextures[0].active = true;
		}
		if (hasSphere==true&&floppy.active==true)
		{
			consoleTextures[1].active = true;
		}
		if (hasHead==true&&floppy.active==true)
		{
			consoleTextures[2].active = true;
		}
		if (hasTV==true&&floppy.active==true)
		{
			consoleTextures[3].active = true;
		}
		if (Application.isEditor)
		{
			debugendCount.text = endgameCount.ToString() + string.Empty;
		}
		// Releasing the left mouse button dismisses the bolt hint. While the hint is showing, the
		// interact prompt stays hidden.
		if (Input.GetMouseButtonUp(0) && mouseText)
		{
			mouseText.active=false;
		}
		if(mouseText.active==true)
		{
			InteractText.enabled = false;
		}
		if(Input.GetKey(KeyCode.Tab))
		{
			tabText.active = false;
		}
		// While the quit text is showing, control is frozen and the screen is blurred and grayed
		// every frame. Unlike DisableControl, DisableControl2 leaves the Keys component enabled.
		if(quiTText.active==true)
		{
			DisableControl2();
		}
		// Testing theJugg.active means the full set of goals activates it once, not again on every
		// frame.
		if(hasTV==true && hasArt==true && hasSphere==true && hasHead==true && floppy.active==true && theJugg.active==false)
		{
			theJugg.SetActiveRecursively(true);
		}
		if(isFloating==true)
		{
			// Lifts the player at 2 units per second regardless of frame rate. At 60 fps, each
			// frame adds about 0.033.
			player.transform.position = new Vector3(player.transform.position.x, player.transform.position.y+2*Time.deltaTime, player.transform.position.z);
		}
	}
	
	/// <summary>
	/// Adjusts the prompt for the object under hit2. It hides the prompt again for the cooker while
	/// food is out, for the shelf when nothing is held or it is full, and for an empty suit locker
	/// when no suit is worn.
	/// </summary>
	private void OnMouseOverz()
	{
		InteractText.enabled = true;
		if (hit2.transform.name == "Cook" && eatingFood == true)
		{
			crosshair.color = Color.white;
			InteractText.enabled = false;
		}
		if (hit2.transform.name == "Shelf")
		{
			if (itemsOnHand[0]==true||itemsOnHand[1]==true||itemsOnHand[2]==true||itemsOnHand[3]==true)
			{
				InteractText.enabled = true;
			}
			else
			{
				crosshair.color = Color.white;
				InteractText.enabled = false;
			}
			if (itemsOnShelf == 4)
			{
				crosshair.color = Color.white;
				InteractText.enabled = false;
				// Untagging the full shelf makes later rays treat it as scenery, so Shelf can no
				// longer be started from it.
				hit2.transform.tag = "Untagged";
			}
		}
		if (hit2.transform.name == "SuitOn" && isWearingSuit == false && hit2.transform.GetComponent<ButtonDoor>().hasSuit == false)
		{
			InteractText.enabled = false;
		}
	}
	
	private void Tank()
	{
		hit.transform.audio.Play();
	}
	
	private void TabCheck()
	{
		if(haspressedtab==false)
		{
			tabText.active=true;
			haspressedtab=true;
		}
	}
	
	/// <summary>
	/// Places one held item per press, lowest index first. For example, holding items 1 and 3
	/// places item 1 now and item 3 on the next press. Each placement shows the shelf copy, hides
	/// the held model and raises endgameCount.
	/// </summary>
	private void Shelf()
	{
		if (itemsOnHand[0] == true)
		{
			hit.transform.audio.Play();
			itemsOnHand[0] = false;
			shelfItems[0].SetActiveRecursively(true);
			itemsOnShelf++;
			cameraItem[0].SetActiveRecursively(false);
			endgameCount+=1;
		}
		else if (itemsOnHand[1] == true)
		{
			hit.transform.audio.Play();
			itemsOnHand[1] = false;
			shelfItems[1].SetActiveRecursively(true);
			itemsOnShelf++;
			cameraItem[1].SetActiveRecursively(false);
			endgameCount+=1;
		}
		else if (itemsOnHand[2] == true)
		{
			hit.transform.audio.Play();
			itemsOnHand[2] = false;
			shelfItems[2].SetActiveRecursively(true);
			itemsOnShelf++;
			cameraItem[2].SetActiveRecursively(false);
			endgameCount+=1;
		}
		else if (itemsOnHand[3] == true)
		{
			hit.transform.audio.Play();
			itemsOnHand[3] = false;
			shelfItems[3].SetActiveRecursively(true);
			itemsOnShelf++;
			cameraItem[3].SetActiveRecursively(false);
			endgameCount+=1;
		}
	}
	
	/// <summary>
	/// Marks slot 0 as held and shows its model. The clicked object is destroyed and the tab hint
	/// is offered.
	/// </summary>
	private void Item1()
	{
		itemsOnHand[0]=true;
		cameraItem[0].SetActiveRecursively(true);
		Destroy(hit.transform.gameObject);
		TabCheck();
	}
	
	private void Item2()
	{
		itemsOnHand[1]=true;
		cameraItem[1].SetActiveRecursively(true);
		Destroy(hit.transform.gameObject);
		TabCheck();
	}
	
	private void Item3()
	{
		itemsOnHand[2]=true;
		cameraItem[2].SetActiveRecursively(true);
		// Destroys the books field rather than the object the ray hit.
		Destroy(books);
		TabCheck();
	}
	
	private void Item4()
	{
		itemsOnHand[3]=true;
		cameraItem[3].SetActiveRecursively(true);
		Destroy(hit.transform.gameObject);
		TabCheck();
	}
	
	/// <summary>
	/// Food can only be eaten without the suit. Clearing eatingFood at once lets Cook make another
	/// portion. Untagging the food stops it from being used again during the 3 s wait.
	/// </summary>
	private IEnumerator Food()
	{
		if (isWearingSuit == false)
		{
			eatingFood = false;
			DisableControl ();
			hit.transform.audio.Play();
			hit.transform.tag = "Untagged";
			yield return new WaitForSeconds (3f);
			Destroy(hit.transform.gameObject);
			EnableControl ();
		}
	}

	/// <summary>
	/// Freezes movement, both mouse-look components, Keys and the item camera. EnableControl turns
	/// all of these back on except the item camera.
	/// </summary>
	private void DisableControl()
	{
		cam.transform.parent.transform.GetComponent<CharacterMotor> ().enabled = false;
		cam.transform.parent.transform.GetComponent<MouseLook> ().enabled = false;
		cam.transform.GetComponent<MouseLook> ().enabled = false;
		transform.GetComponent<Keys> ().enabled = false;
		itemCamera.camera.enabled = false;
	}
	
	private void DisableControl2()
	{
		cam.transform.parent.transform.GetComponent<CharacterMotor> ().enabled = false;
		cam.transform.parent.transform.GetComponent<MouseLook> ().enabled = false;
		cam.transform.GetComponent<MouseLook> ().enabled = false;
		itemCamera.camera.enabled = false;
		cam.GetComponent<BlurEffect>().enabled = true;
		crosshair.enabled=false;
		cam.GetComponent<GrayscaleEffect>().enabled=true;
	}
	
	/// <summary>
	/// Also removes the blur, grayscale and hidden crosshair set by DisableControl2, so this undoes
	/// either disable variant.
	/// </summary>
	private void EnableControl()
	{
		cam.transform.parent.transform.GetComponent<CharacterMotor> ().enabled = true;
		cam.transform.parent.transform.GetComponent<MouseLook> ().enabled = true;
		cam.transform.GetComponent<MouseLook> ().enabled = true;
		transform.GetComponent<Keys> ().enabled = true;
		cam.GetComponent<BlurEffect>().enabled = false;
		crosshair.enabled=true;
		cam.GetComponent<GrayscaleEffect>().enabled=false;
		if (tempLight) {
			tempLight.active=true;
		}
	}
	
	/// <summary>
	/// On a press, the light takes colorz[1] and a click plays. 2 s later the cooker sound plays,
	/// the light returns to colorz[0], and a copy of the food template appears at the template's
	/// position. eatingFood stays true until that portion is eaten, so further presses only set and
	/// clear busy.
	/// </summary>
	private IEnumerator Cook()
	{
		busy = true;
		if (eatingFood == false)
		{
			eatingFood = true;
			screenText.text = string.Empty;
			cookLight.color = colorz [1];
			hit.transform.audio.PlayOneShot (audioClick);
			yield return new WaitForSeconds(2f);
			hit.transform.audio.Play ();
			cookLight.color = colorz [0];
			GameObject Food = (GameObject)Instantiate (food, food.transform.position, Quaternion.identity);
			// Naming the copy Food makes pressing it dispatch to Food().
			Food.name = "Food";
			yield return new WaitForSeconds(0.5f);
		}
		busy = false;
	}
	
	
	/// <summary>
	/// Moves the suit between the locker (ButtonDoor.hasSuit) and the player behind a 1 s
	/// GUITexture cover. Putting it on spawns the helmet and sets footstep volume to 0.095 and
	/// pitch to 0.8. It also enables Fisheye and ScreenOverlay, hides the locker door and stops
	/// this object's audio. Taking it off restores 0.03, pitch 1 and the rest. busy is held for the
	/// whole swap.
	/// </summary>
	private IEnumerator SuitOn()
	{
		busy = true;
		if (isWearingSuit == false && hit.transform.GetComponent<ButtonDoor>().hasSuit == true)
		{
			hit.transform.GetComponent<ButtonDoor>().hasSuit =false;
			DisableControl();
			transform.GetComponent<GUITexture>().enabled = true;
			hit.transform.audio.Play();
			yield return new WaitForSeconds(1f);
			isWearingSuit = true;
			tempHelmet = (GameObject)Instantiate(helmet);
			cam.transform.parent.GetComponent<Footsteps>().vol = 0.095f;
			cam.transform.parent.GetComponent<AudioSource>().pitch = 0.8f;
			transform.GetComponent<GUITexture>().enabled = false;
			cam.transform.GetComponent<Fisheye>().enabled=true;
			cam.transform.GetComponent<ScreenOverlay>().enabled=true;
			hit.transform.GetComponent<ButtonDoor>().door.SetActiveRecursively(false);
			EnableControl();
			audio.Stop();
		}
		else if (isWearingSuit == true)
		{
			hit.transform.GetComponent<ButtonDoor>().hasSuit =true;
			DisableControl();
			transform.GetComponent<GUITexture>().enabled = true;
			hit.transform.audio.Play();
			yield return new WaitForSeconds(1f);
			isWearingSuit = false;
			Destroy(tempHelmet);
			cam.transform.parent.GetComponent<Footsteps>().vol = 0.03f;
			cam.transform.parent.GetComponent<AudioSource>().pitch = 1f;
			transform.GetComponent<GUITexture>().enabled = false;
			cam.transform.GetComponent<Fisheye>().enabled=false;
			cam.transform.GetComponent<ScreenOverlay>().enabled=false;
			hit.transform.GetComponent<ButtonDoor>().door.SetActiveRecursively(true);
			EnableControl();
			audio.Play();
		}
		busy=false;
	}
	
	/// <summary>
	/// While the airlock is closed (aDoor is false), this flashes colorz[0] and opens the door. The
	/// button's collider stays off for the full cycle of 0.2 + 0.25 + 3.25 + 0.5 + 0.5 = 4.7 s, so
	/// the ray cannot pick it again. While the airlock is open, it only flashes colorz[1] with the
	/// error sound.
	/// </summary>
	private IEnumerator Button()
	{
		if (buttonBusy == false) {
			buttonBusy = true;
			temp = hit.transform;
			Color tcolor = temp.renderer.material.color;
			if (aDoor == false) {
				temp.renderer.material.color = colorz [0];
				temp.audio.clip = succSound;
			} else {
				temp.renderer.material.color = colorz [1];
				temp.audio.clip = errorSound;
			}
			temp.collider.enabled = false;
			screenText.text = string.Empty;
			temp.audio.Play ();
			yield return new WaitForSeconds (0.2f);
			temp.renderer.material.color = tcolor;
			if (aDoor == false) {
				GameObject temp2 = temp.gameObject.GetComponent<ButtonDoor> ().door;
				// The door's mesh collider is off while the door moves. It comes back on 4 s
				// later, after the second door sound.
				temp2.GetComponentInChildren<MeshCollider>().enabled=false;
				yield return new WaitForSeconds (0.25f);
				temp.gameObject.GetComponent<ButtonDoor> ().door.audio.Play ();
				temp.gameObject.GetComponent<ButtonDoor> ().door.animation.Play ();
				yield return new WaitForSeconds (3.25f);
				temp.gameObject.GetComponent<ButtonDoor> ().door.audio.Play ();
				yield return new WaitForSeconds (0.5f);
				temp2.GetComponentInChildren<MeshCollider>().enabled=true;
				yield return new WaitForSeconds (0.5f);
			}
			temp.collider.enabled = true;
			buttonBusy = false;
		}
	}
	
	/// <summary>
	/// If its ButtonDoor has a door, this opens it and untags the button, so the button works only
	/// once. With no door, it plays the error sound, calls MakePlane and stays usable.
	/// </summary>
	private IEnumerator Button2()
	{
		if (buttonBusy == false) {
			buttonBusy = true;
			temp = hit.transform;
			Color tcolor = temp.renderer.material.color;
			GameObject temp2 = temp.gameObject.GetComponent<ButtonDoor>().door;
			if(temp2)
			{
				temp.audio.clip = succSound;
				temp.renderer.material.color = colorz [0];
			}
			else
			{
				temp.audio.clip = errorSound;
				temp.renderer.material.color = colorz [1];
				MakePlane();
			}
			temp.collider.enabled = false;
			screenText.text = string.Empty;
			temp.audio.Play ();
			yield return new WaitForSeconds (0.2f);
			temp.renderer.material.color = tcolor;
			if(temp2)
			{
				temp2.GetComponentInChildren<MeshCollider>().enabled=false;
			}
			yield return new WaitForSeconds (0.25f);
			if(temp2)
			{
				temp.gameObject.GetComponent<ButtonDoor>().door.audio.Play ();
				temp.gameObject.GetComponent<ButtonDoor>().door.animation.Play ();
				temp.transform.tag="Untagged"; 
			}
			temp.collider.enabled = true;
			buttonBusy = false;
		}
	}
	
	/// <summary>
	/// Works only while the suit is worn. Each success toggles aDoor and plays AirlockDoor or
	/// AirlockDoorClose on the door. Without the suit, it only flashes the error colour.
	/// </summary>
	private IEnumerator AButton()
	{
		if (buttonBusy == false) {
			buttonBusy = true;
			temp3 = hit.transform;
			Color tcolor = temp3.renderer.material.color;
			if (isWearingSuit == true) {
				temp3.renderer.material.color = colorz [0];
				temp3.audio.clip = succSound;
			} else {
				temp3.renderer.material.color = colorz [1];
				temp3.audio.clip = errorSound;
			}
			temp3.collider.enabled = false;
			screenText.text = string.Empty;
			temp3.audio.Play ();
			yield return new WaitForSeconds (0.2f);
			temp3.renderer.material.color = tcolor;
			if (isWearingSuit == true) {
				temp3.gameObject.GetComponent<ButtonDoor> ().door.GetComponentInChildren<MeshCollider>().enabled=false;
				yield return new WaitForSeconds (0.25f);
				temp3.gameObject.GetComponent<ButtonDoor> ().door.audio.Play ();
				MakePlane();
				if (aDoor == false) {
					temp3.gameObject.GetComponent<ButtonDoor> ().door.animation.Play ("AirlockDoor");
					aDoor = true;
				} else if (aDoor == true) {
					temp3.gameObject.GetComponent<ButtonDoor> ().door.animation.Play ("AirlockDoorClose");
					aDoor = false;
					temp3.gameObject.GetComponent<ButtonDoor> ().door.GetComponentInChildren<MeshCollider>().enabled=true;
				}
				yield return new WaitForSeconds (1f);
			}
			// This runs on every path, so the door's collider is always back on when the lock is
			// released.
			temp3.gameObject.GetComponent<ButtonDoor> ().door.GetComponentInChildren<MeshCollider>().enabled=true;
			temp3.collider.enabled = true;
			buttonBusy = false;
		}
	}
	
	/// <summary>
	/// The same timed door cycle as Button, but with no airlock check, so it always opens.
	/// </summary>
	private IEnumerator FourthButton()
	{
		if (buttonBusy == false) {
			buttonBusy = true;
			temp = hit.transform;
			Color tcolor = temp.renderer.material.color;
			temp.renderer.material.color = colorz [0];
			temp.audio.clip = succSound;
			temp.collider.enabled = false;
			screenText.text = string.Empty;
			temp.audio.Play ();
			yield return new WaitForSeconds (0.2f);
			temp.renderer.material.color = tcolor;
			GameObject temp2 = temp.gameObject.GetComponent<ButtonDoor>().door;
			temp2.GetComponentInChildren<MeshCollider>().enabled=false;
			yield return new WaitForSeconds (0.25f);
			temp.gameObject.GetComponent<ButtonDoor>().door.audio.Play ();
			temp.gameObject.GetComponent<ButtonDoor>().door.animation.Play ();
			yield return new WaitForSeconds (3.25f);
			temp.gameObject.GetComponent<ButtonDoor>().door.audio.Play ();
			yield return new WaitForSeconds (0.5f);
			temp2.GetComponentInChildren<MeshCollider>().enabled=true;
			yield return new WaitForSeconds (0.5f);
			temp.collider.enabled = true;
			buttonBusy = false;
		}
	}
	
	/// <summary>
	/// The same as FourthButton, but also hides dosGhost if it is assigned. PodProp shows it again.
	/// </summary>
	private IEnumerator FourthButton2()
	{
		if (buttonBusy == false) {
			buttonBusy = true;
			temp = hit.transform;
			Color tcolor = temp.renderer.material.color;
			temp.renderer.material.color = colorz [0];
			temp.audio.clip = succSound;
			temp.collider.enabled = false;
			screenText.text = string.Empty;
			temp.audio.Play ();
			yield return new WaitForSeconds (0.2f);
			temp.renderer.material.color = tcolor;
			GameObject temp2 = temp.gameObject.GetComponent<ButtonDoor>().door;
			temp2.GetComponentInChildren<MeshCollider>().enabled=false;
			yield return new WaitForSeconds (0.25f);
			temp.gameObject.GetComponent<ButtonDoor>().door.audio.Play ();
			temp.gameObject.GetComponent<ButtonDoor>().door.animation.Play ();
			if(dosGhost)
			{
				dosGhost.SetActiveRecursively(false);
			}
			yield return new WaitForSeconds (3.25f);
			temp.gameObject.GetComponent<ButtonDoor>().door.audio.Play ();
			yield return new WaitForSeconds (0.5f);
			temp2.GetComponentInChildren<MeshCollider>().enabled=true;
			yield return new WaitForSeconds (0.5f);
			temp.collider.enabled = true;
			buttonBusy = false;
		}
	}

	/// <summary>
	/// The camera gets a Rigidbody, a CapsuleCollider and a push of 10 along world x, so it falls.
	/// An eyelid-closing effect starts, and AudioListener.volume 0 mutes all sound.
	/// </summary>
	public void Kill()
	{
		cam.gameObject.AddComponent("Rigidbody");
		cam.gameObject.AddComponent("CapsuleCollider");
		cam.rigidbody.AddForce(Vector3.right*10);
		GameObject teye = (GameObject)Instantiate(eyelidsclose);
		teye.GetComponent<EyeClose>().stop=false;
		AudioListener.volume = 0;
		DisableControl();
	}

	/// <summary>
	/// The radio's object name holds its state. Each handler renames it, so the next press
	/// dispatches to the other method. Stopping the radio from either state names it RadioisOff.
	/// </summary>
	private void RadioisOn()
	{
		if (hit.transform.audio.isPlaying)
		{
			hit.transform.audio.Stop();
			hit.transform.name = "RadioisOff";
			screenText.text = string.Empty;
		}
		else
		{
			hit.transform.audio.Play();
			hit.transform.name = "RadioisOn";
		}
	}
	
	private void RadioisOff()
	{
		if (hit.transform.audio.isPlaying)
		{
			hit.transform.audio.Stop();
			hit.transform.name = "RadioisOff";
			screenText.text = string.Empty;
		}
		else
		{
			// Counts the starts made from the off state. When a start finds the counter at 49 (the
			// 50th start from zero), the clip becomes specialSong and the increment leaves the
			// count at 1. The clip is not switched back here.
			if (timesRadioStarted == 49)
			{
				hit.transform.audio.clip = specialSong;
				timesRadioStarted = 0;
			}
			timesRadioStarted++;
			hit.transform.audio.Play();
			hit.transform.name = "RadioisOn";
		}
	}
	
	/// <summary>
	/// Toggles the target's particle emitter. It sets the volume to 0.5 minus its current value, so
	/// 0 becomes 0.5 and 0.5 becomes 0; a volume of 0.2 would become 0.3.
	/// </summary>
	private void Faucet()
	{
		busy = true;
		waterFaucet = hit.transform.GetComponent<ButtonDoor> ().door;
		waterFaucet.particleEmitter.emit = !waterFaucet.particleEmitter.emit;
		hit.transform.audio.volume = 0.5f-hit.transform.audio.volume;
		busy = false;
	}
	
	private void Lamp()
	{
		hit.transform.audio.Play();
		// Flips the active state of the lamp's ButtonDoor target on each press, and plays a click.
		hit.transform.GetComponent<ButtonDoor>().door.active = !hit.transform.GetComponent<ButtonDoor>().door.active;
	}
	
	/// <summary>
	/// Tagging floppyButton as Interact makes the console usable. Console then untags it again.
	/// </summary>
	private void Floppy()
	{
		busy = true;
		Destroy(hit.transform.gameObject);
		floppyButton.transform.tag = "Interact";
		busy = false;
		cameraItem[4].active = true;
		TabCheck();
	}
	
	/// <summary>
	/// Inserts the floppy. floppy.active is what Update checks before showing goal screens. The
	/// loop whitens console materials 0 to 3, so console needs at least four entries.
	/// </summary>
	private void Console()
	{
		floppy.active = true;
		floppyButton.transform.tag="Untagged";
		cameraItem[4].active = false;
		for (int i=0; i<=3; i++)
		{
			console[i].color = Color.white;
		}
		hit.transform.audio.Play();
		endgameCount+=1;
	}
	
	/// <summary>
	/// Spawns an EVA pod at the hit point and shows dosGhost if it is assigned. busy is set and not
	/// cleared in this method.
	/// </summary>
	private void PodProp()
	{
		busy=true;
		Instantiate(EVAPod,hit.transform.position,Quaternion.identity);
		MakePlane();
		if (dosGhost)
		{
			dosGhost.SetActiveRecursively(true);
		}
	}
	
	/// <summary>
	/// Until the ghost is taken, presses toggle ghostDisplay. Once CrossGhost sets hasGhost, they
	/// switch the noise material between gray and black, and any colour other than gray becomes
	/// gray.
	/// </summary>
	private void Communicator()
	{
		hit.transform.audio.PlayOneShot(audioClick);
		if (hasGhost == true)
		{
			if (hit.transform.GetComponent<RandomOffset>().noiseMat.color == Color.gray)
			{
				hit.transform.GetComponent<RandomOffset>().noiseMat.color = Color.black;
			}
			else
			{
				hit.transform.GetComponent<RandomOffset>().noiseMat.color = Color.gray;
			}
		}
		if (hasGhost == false)
		{
			ghostDisplay.active = !ghostDisplay.active;
		}
	}
	
	/// <summary>
	/// axeProp decides the role. If the axe is already placed, the panel covers the screen, moves
	/// the player to entranceCube with the view levelled, and opens the eyes 3.5 s later. If not,
	/// the press places the held axe. The travel check comes first, so the press that places the
	/// axe does not also travel.
	/// </summary>
	private IEnumerator SecretPanel()
	{
		if(axeProp.active==true)
		{
			transform.GetComponent<GUITexture>().enabled = true;
			hit.transform.audio.Play();
			player.transform.position = entranceCube.transform.position;
			player.transform.eulerAngles = entranceCube.transform.eulerAngles;
			UnityEngine.Camera.main.GetComponent<MouseLook>().rotationY=0;
			DisableControl();
			yield return new WaitForSeconds(3.5f);
			UnityEngine.Camera.main.GetComponent<Skybox>().enabled = false;
			// Settings for the secret area. ReturnPanel restores the skybox, a radius of 0.1 and a
			// nurse volume of 0.
			cam.transform.parent.GetComponent<CharacterController>().radius = 0.5f;
			nurseAudio.volume = 0.5f;
			Instantiate(eyelidsopen);
			transform.GetComponent<GUITexture>().enabled = false;
			// Bolt throwing is enabled only if the bolt box was picked up. The mouse hint shows on
			// the first such trip.
			if (hasBolts==true)
			{
				cam.transform.parent.GetComponent<ThrowBolt>().enabled=true;
				if(mouseTextTimes==0)
				{
					mouseText.active=true;
					mouseTextTimes++;
				}
			}
			EnableControl();
		}

		if(axeProp.active==false)
		{
			axeProp.active=true;
			axeProp.audio.Play();
			cameraItem[5].active=false;
		}
	}

	/// <summary>
	/// Slows all movement to 1 and blurs the screen for 5 s. It then lowers the blur iterations by
	/// 0.25 per wait until they reach 0, which takes 12 steps from 3, each lasting at least a
	/// frame. Finally it restores speed 3 and 3 iterations.
	/// </summary>
	private IEnumerator SecretPanel2()
	{
		if (imbusy==false)
		{
			imbusy=true;
			player.GetComponent<CharacterMotor>().movement.maxForwardSpeed = 1f;
			player.GetComponent<CharacterMotor>().movement.maxSidewaysSpeed = 1f;
			player.GetComponent<CharacterMotor>().movement.maxBackwardsSpeed = 1f;
			theblur.enabled=true;
			yield return new WaitForSeconds(5f);
			while(true)
			{
				theblur.iterations -= 0.25f;
				yield return new WaitForSeconds(0.0001f);
				if(theblur.iterations<=0)
				{
					break;
				}
			}
			theblur.enabled=false;
			theblur.iterations=3;
			player.GetComponent<CharacterMotor>().movement.maxForwardSpeed = 3f;
			player.GetComponent<CharacterMotor>().movement.maxSidewaysSpeed = 3f;
			player.GetComponent<CharacterMotor>().movement.maxBackwardsSpeed = 3f;
			// imbusy is cleared only by the sequence that set it; an entry during it is skipped.
			imbusy=false;
		}
	}

	/// <summary>
	/// Returns to a fixed point (-15, 1.648, 7.9) at 90 degrees yaw, with bolt throwing off. 1 s
	/// after control returns, childGroup[10], which TheSphere activated, plays its animation and is
	/// deactivated 2 s later.
	/// </summary>
	private IEnumerator ReturnPanel()
	{
		cam.transform.parent.transform.GetComponent<ThrowBolt> ().enabled = false;
		transform.GetComponent<GUITexture>().enabled = true;
		hit.transform.audio.Play();
		player.transform.position = new Vector3(-15f, 1.648f, 7.9f);
		player.transform.eulerAngles = new Vector3(0, 90, 0);
		UnityEngine.Camera.main.GetComponent<MouseLook>().rotationY=0;
		DisableControl();
		mouseText.active=false;
		yield return new WaitForSeconds(2f);
		UnityEngine.Camera.main.GetComponent<Skybox>().enabled = true;
		cam.transform.parent.GetComponent<CharacterController>().radius = 0.1f;
		nurseAudio.volume = 0f;
		GameObject teye = (GameObject)Instantiate(eyelidsopen);
		teye.GetComponent<EyeOpen>().colorDegen=0.0035f;
		transform.GetComponent<GUITexture>().enabled = false;
		cam.transform.parent.transform.GetComponent<ThrowBolt> ().enabled = false;
		EnableControl();
		yield return new WaitForSeconds(1f);
		childGroup[10].animation.Play();
		yield return new WaitForSeconds(2f);
		childGroup[10].SetActiveRecursively(false);
	}
	
	private void Axe()
	{
		Destroy(hit.transform.gameObject);
		// Picking up the axe tags the secret panel as Interact, so SecretPanel can now be started.
		secret.transform.tag="Interact";
		cameraItem[5].active=true;
		TabCheck();
	}
	
	/// <summary>
	/// isDrawerOpen chooses between the open and close clips. busy blocks another press for 1 s.
	/// </summary>
	private IEnumerator Drawer()
	{
		busy = true;
		if (isDrawerOpen == false)
		{
			hit.transform.audio.Play();
			hit.transform.animation.Play("DrawerOpen");
			isDrawerOpen = true;
		}
		else
		{
			hit.transform.audio.Play();
			hit.transform.animation.Play("DrawerClose");
			isDrawerOpen = false;
		}
		yield return new WaitForSeconds(1f);
		busy = false;
	}
	
	private void BoltBox()
	{
		Destroy(hit.transform.gameObject);
		cameraItem[6].SetActiveRecursively(true);
		// hasBolts lets SecretPanel and returnSphere enable bolt throwing.
		hasBolts = true;
		TabCheck();
	}
	
	/// <summary>
	/// Swaps childGroup 0 to 3 off and 4 to 7 on, and destroys every Bolt-tagged object. It
	/// silences noise effect 3 and activates childGroup[10]. Then it moves the player to roomThing
	/// with a reset view, turns off bolts and plays PlanetsFall at half speed. hasSphere is set
	/// later, by returnSphere.
	/// </summary>
	private void TheSphere()
	{
		childGroup[0].SetActiveRecursively(false);
		childGroup[1].SetActiveRecursively(false);
		childGroup[2].SetActiveRecursively(false);
		childGroup[3].SetActiveRecursively(false);
		childGroup[4].SetActiveRecursively(true);
		childGroup[5].SetActiveRecursively(true);
		childGroup[6].SetActiveRecursively(true);
		childGroup[7].SetActiveRecursively(true);
		GameObject[] temp2 = GameObject.FindGameObjectsWithTag("Bolt"); 
		foreach (GameObject derp in temp2)
		{
			Destroy(derp);
		}
		randOff[3].enabled = false;
		randOff[3].noiseMat.color = Color.black;
		childGroup[9].SetActiveRecursively(false);
		childGroup[10].SetActiveRecursively(true);
		endgameCount+=1;
		Destroy(hit.transform.gameObject);
		GameObject teye = (GameObject)Instantiate(eyelidsopen);
		teye.GetComponent<EyeOpen>().colorDegen=0.0035f;
		player.transform.position = roomThing.position;
		player.transform.rotation = Quaternion.identity;
		UnityEngine.Camera.main.GetComponent<MouseLook>().rotationY=0;
		if (hasBolts==true)
		{
			cam.transform.parent.GetComponent<ThrowBolt>().enabled=false;
		}
		planets.animation["PlanetsFall"].speed=0.5f;
		planets.animation.Play();
		nurseAudio.volume=0f;
	}
	
	/// <summary>
	/// Stops the rotators and gives props Rigidbodies so physics drops them, thickens the fog, and
	/// spawns desertThing as _Desert. It freezes control and turns off the camera's listener. After
	/// 1 s it turns off MapLight and keeps it in tempLight, so EnableControl restores it. hasArt
	/// follows 2 s after busy clears.
	/// </summary>
	private IEnumerator TheArtifact()
	{
		busy=true;
		randOff[2].enabled = false;
		randOff[2].noiseMat.color = Color.black;
		Destroy(hit.transform.gameObject);
		RenderSettings.fogDensity = 0.009f;
		emptyProps[0].transform.parent.GetComponent<RotateRound>().enabled = false;
		emptyProps[0].AddComponent("Rigidbody");
		emptyProps[1].AddComponent("Rigidbody");
		emptyProps[2].AddComponent("Rigidbody");
		emptyProps[3].AddComponent("Rigidbody");
		emptyProps[4].animation.Stop();
		emptyProps[4].AddComponent("Rigidbody");
		GameObject tempDesert = (GameObject)Instantiate(desertThing);
		tempDesert.transform.name = "_Desert";
		DisableControl();
		cam.GetComponent<AudioListener>().enabled=false;
		yield return new WaitForSeconds(1f);
		emptyProps[4].active = false;
		emptyProps[5].transform.parent.GetComponent<RotateRound>().enabled = false;
		emptyProps[5].transform.parent.rotation = Quaternion.identity;
		emptyProps[5].AddComponent("Rigidbody");
		emptyProps[6].active = true;
		tempLight = GameObject.Find("MapLight");
		tempLight.active = false;
		endgameCount+=1;
		MakePlane();
		busy=false;
		yield return new WaitForSeconds(2f);
		hasArt=true;
	}

	private void Cup()
	{
		// Pushes the cup along the camera's view with a force of 100.
		hit.transform.rigidbody.AddForce(Camera.main.transform.forward * 100f);
	}
	
	/// <summary>
	/// Applies the same explosion to every DoorPiece1 object twice, 0.5 s apart, and moves each to
	/// layer 18. Each piece needs a Rigidbody.
	/// </summary>
	private IEnumerator Boom()
	{
		GameObject[] aliens = GameObject.FindGameObjectsWithTag("DoorPiece1");
		foreach (GameObject alien in aliens)
		{
			alien.rigidbody.AddExplosionForce (30000f, alien.transform.position, 5f, 3.0F);
			alien.layer=18;
		}
		yield return new WaitForSeconds (0.5f);
		foreach (GameObject alien in aliens)
		{
			alien.rigidbody.AddExplosionForce (30000f, alien.transform.position, 5f, 3.0F);
			alien.layer=18;
		}
	}

	/// <summary>
	/// Spawns a copy of airplane each time it is called while hasPlane is false.
	/// </summary>
	private void MakePlane()
	{
		if (hasPlane == false)
		{
			Instantiate(airplane);
		}
	}

	/// <summary>
	/// Flashes the key white for 0.05 s, then increments its PadButton.num.
	/// </summary>
	private IEnumerator numpad()
	{
		busy=true;
		Color tempColor = hit.transform.renderer.material.color;
		hit.transform.renderer.material.color=Color.white;
		hit.transform.audio.Play();
		yield return new WaitForSeconds(0.05f);
		hit.transform.renderer.material.color=tempColor;
		hit.transform.GetComponent<PadButton>().num++;
		busy=false;
	}
	
	/// <summary>
	/// busy covers the whole opening. The screen stays covered for 5 s, then the WakeUp animation
	/// starts frozen at speed 0. The alarm rings at 5.5 s, and the cover lifts with opening eyes at
	/// 6.5 s. The animation runs at 0.85 from 10 s, and control returns at 13 s. The alarm is
	/// stopped 25 s after that.
	/// </summary>
	private IEnumerator WakeUp()
	{
		busy = true;
		yield return new WaitForSeconds(5f);
		player.animation["WakeUp"].speed = 0f;
		player.animation.Play();
		yield return new WaitForSeconds(0.5f);
		alarmClock.audio.Play();
		yield return new WaitForSeconds(1f);
		guiTexture.enabled = false;
		GameObject teye = (GameObject)Instantiate(eyelidsopen);
		teye.GetComponent<EyeOpen>().colorDegen=0.005f;
		yield return new WaitForSeconds(3.5f);
		player.animation["WakeUp"].speed = 0.85f;
		yield return new WaitForSeconds(3f);
		StartCoroutine("EnableControl");
		crosshair.enabled = true;
		isStarting = false;
		busy = false;
		yield return new WaitForSeconds(25f);
		alarmClock.audio.Stop();
	}
	
	/// <summary>
	/// Takes the ghost from the display into the held view and readies ghostBed. It also spawns the
	/// plane and offers the tab hint.
	/// </summary>
	private void CrossGhost()
	{
		ghostDisplay.active = false;
		ghostBed.active = true;
		hasGhost = true;
		Destroy(hit.transform.gameObject);
		// Destroy takes effect at the end of the frame, so hit.transform can still be used here.
		hit.transform.GetComponent<ButtonDoor>().door.SetActiveRecursively(false);
		cameraItem[7].active = true;
		MakePlane();
		TabCheck();
	}
	
	/// <summary>
	/// Places the ghost, hides the held ghost and raises endgameCount.
	/// </summary>
	private void GhostBed()
	{
		theGhost.SetActiveRecursively(true);
		ghostBed.active = false;
		cameraItem[7].active = false;
		endgameCount+=1;
	}
	
	/// <summary>
	/// Shows the saved text plus "eject". It then stores the tab prompt and the old text for the
	/// next display, plays the door animation and removes the computer 0.5 s later.
	/// </summary>
	private IEnumerator Computer()
	{
		busy = true;
		string tempDerp = compText.containerText;
		hit.transform.audio.Play();
		yield return new WaitForSeconds(0.4f);
		compText.containerText += "eject\n";
		compText.displayText.text = compText.containerText;
		compText.containerText += "HOLD TAB FOR MORE INFORMATION";
		compText.containerText += "\n"+tempDerp;
		hit.transform.GetComponent<ButtonDoor>().door.active = true;
		hit.transform.GetComponent<ButtonDoor>().door.animation.Play();
		yield return new WaitForSeconds(0.5f);
		Destroy(hit.transform.gameObject);
		busy = false;
	}
	
	/// <summary>
	/// Flashes grayColor white for 0.2 s and closes the eyes. 2.5 s later it hands over to the
	/// additively loaded Rabbit scene, with the camera, its listener and the helmet turned off.
	/// GrayTube is destroyed 2 s after that. ComeBack reverses the camera, listener and helmet
	/// changes.
	/// </summary>
	private IEnumerator GrayButt()
	{
		busy = true;
		hit.transform.audio.Play();
		Color tempC = grayColor.color;
		grayColor.color = Color.white;
		yield return new WaitForSeconds(0.2f);
		grayColor.color = tempC;
		GameObject teye = (GameObject)Instantiate(eyelidsclose);
		teye.GetComponent<EyeClose>().stop=false;
		DisableControl();
		yield return new WaitForSeconds(2.5f);
		cam.camera.enabled = false;
		if(tempHelmet)
		{
			tempHelmet.active=false;
		}
		cam.GetComponent<AudioListener>().enabled = false;
		Destroy(teye);
		GameObject tempgrayThing = GameObject.Find("GrayTube");
		Destroy(tempgrayThing,2f);
		Application.LoadLevelAdditive("Rabbit");
		MakePlane();
		busy = false;
	}
	
	private void ComeBack()
	{
		cam.camera.enabled = true;
		if(tempHelmet)
		{
			tempHelmet.active=true;
		}
		cam.GetComponent<AudioListener>().enabled = true;
		EnableControl();
		Instantiate(eyelidsopen);
	}
	
	private void AlarmClock()
	{
		hit.transform.audio.Play();
		hit.transform.GetComponent<ButtonDoor>().door.audio.Stop();
		hit.transform.tag = "Untagged";
		// The clock is hidden through its renderer because AlarmTick keeps switching alarmText's
		// active flag.
		alarmText.renderer.enabled = false;
	}
	
	/// <summary>
	/// An endless 1 s cycle started in Start. alarmText blinks every 0.25 s, and clockText shows
	/// the colon for the first half of each second and nothing for the second half.
	/// </summary>
	private IEnumerator AlarmTick()
	{
		while (true)
		{
			clockText.text = ":";
			alarmText.active = true;
			yield return new WaitForSeconds(0.25f);
			alarmText.active = false;
			yield return new WaitForSeconds(0.25f);
			alarmText.active = true;
			clockText.text = string.Empty;
			yield return new WaitForSeconds(0.25f);
			alarmText.active = false;
			yield return new WaitForSeconds(0.25f);
		}
	}
	
	/// <summary>
	/// Closes the eyes, and after 2.5 s swaps to the additive SlintEnd scene with dim ambient
	/// light. After 12.5 s the eyes close again. 3.5 s later ComeBack restores the view, the
	/// ambient light goes back to black, and every Slint-tagged object is destroyed. hasHead
	/// follows 2 s after that.
	/// </summary>
	private IEnumerator TheHead()
	{
		busy = true;
		endgameCount+=1;
		randOff[1].enabled = false;
		randOff[1].noiseMat.color = Color.black;
		GameObject teye = (GameObject)Instantiate(eyelidsclose);
		teye.GetComponent<EyeClose>().stop=false;
		DisableControl();
		yield return new WaitForSeconds(2.5f);
		cam.camera.enabled = false;
		cam.GetComponent<AudioListener>().enabled = false;
		Destroy(hit.transform.gameObject);
		Destroy(teye);
		Application.LoadLevelAdditive("SlintEnd");
		RenderSettings.ambientLight = new Color(0.15f, 0.15f, 0.15f);
		yield return new WaitForSeconds(12.5f);
		GameObject teye2 = (GameObject)Instantiate(eyelidsclose);
		teye2.GetComponent<EyeClose>().stop=false;
		yield return new WaitForSeconds(3.5f);
		Destroy(teye2);
		StartCoroutine("ComeBack");
		RenderSettings.ambientLight = new Color(0f, 0f, 0f);
		GameObject[] slints = GameObject.FindGameObjectsWithTag("Slint");
		foreach (GameObject slint in slints)
		{
			Destroy(slint);
		}
		MakePlane();
		busy = false;
		yield return new WaitForSeconds(2f);
		hasHead=true;
	}
	
	/// <summary>
	/// Activates the lever target and turns the flood material white, which Start set to black. It
	/// raises every Flood source to volume 0.5 and turns on every SphereThing light.
	/// </summary>
	private void TheCircus()
	{
		busy = true;
		hit.transform.GetComponent<ButtonDoor>().door.SetActiveRecursively(true);
		floodMat.color = Color.white;
		GameObject[] flood = GameObject.FindGameObjectsWithTag("Flood");
		foreach (GameObject alien in flood)
		{
			alien.audio.volume=0.5f;
		}
		GameObject[] w = GameObject.FindGameObjectsWithTag("SphereThing");
		foreach (GameObject really in w)
		{
			really.light.enabled=true;
		}
		busy = false;
	}
	
	private void FuseDoor()
	{
		busy=true;
		hit.transform.audio.Play();
		hit.transform.GetComponent<ButtonDoor>().door.animation.Play();
		hit.transform.tag="Untagged";
		busy=false;
	}

	/// <summary>
	/// The lever is untagged, so it works once. Its animation plays, and 0.5 s later TheCircus
	/// runs.
	/// </summary>
	private IEnumerator TheLever()
	{
		busy = true;
		hit.transform.audio.Play();
		hit.transform.tag = "Untagged";
		hit.transform.animation.Play();
		yield return new WaitForSeconds(0.5f);
		busy=false;
		StartCoroutine("TheCircus");
	}
	
	/// <summary>
	/// Mounts the held lever. It shows the ButtonDoor target, hides held item 8 and untags the
	/// mount.
	/// </summary>
	private void LeverPlacer()
	{
		busy=true;
		hit.transform.audio.Play();
		hit.transform.GetComponent<ButtonDoor>().door.SetActiveRecursively(true);
		cameraItem[8].active=false;
		hit.transform.tag="Untagged"; 
		busy=false;
	}
	
	/// <summary>
	/// Picks up the lever, shows held item 8 and activates the ButtonDoor target.
	/// </summary>
	private void LeverProp()
	{
		busy=true;
		hit.transform.GetComponent<ButtonDoor>().door.SetActiveRecursively(true);
		cameraItem[8].active=true;
		Destroy(hit.transform.gameObject);
		TabCheck();
		busy=false;
	}

	/// <summary>
	/// The counterpart of TheSphere. It moves the player to sphereThing, re-enables bolts if held,
	/// restores the nurse volume to 0.5, and sets hasSphere 2 s later.
	/// </summary>
	private IEnumerator returnSphere()
	{
		GameObject teye = (GameObject)Instantiate(eyelidsopen);
		teye.GetComponent<EyeOpen>().colorDegen=0.0035f;
		player.transform.position = sphereThing.position;
		player.transform.rotation = Quaternion.identity;
		UnityEngine.Camera.main.GetComponent<MouseLook>().rotationY=0;
		if (hasBolts==true)
		{
			cam.transform.parent.GetComponent<ThrowBolt>().enabled=true;
		}
		nurseAudio.volume=0.5f;
		yield return new WaitForSeconds(2f);
		hasSphere=true;
	}
	
	/// <summary>
	/// Shows the target and tvprop after a 0.2 s grayColor flash, and untags the button so it works
	/// once.
	/// </summary>
	private IEnumerator DeusEx()
	{
		busy=true;
		hit.transform.GetComponent<ButtonDoor>().door.SetActiveRecursively(true);
		hit.transform.audio.Play();
		Color tempC = grayColor.color;
		grayColor.color = Color.white;
		yield return new WaitForSeconds(0.2f);
		grayColor.color = tempC;
		hit.transform.tag = "Untagged";
		tvprop.active=true;
		busy=false;
	}

	private void Tater()
	{
		// Snaps the yaw to a whole degree and adds a quarter turn. For example, 89.6 rounds to 90
		// and becomes 180.
		tempy = Mathf.Round(hit.transform.eulerAngles.y)+90;
		hit.transform.eulerAngles = new Vector3(0, tempy, 0);
		hit.transform.audio.Play();
	}
	
	/// <summary>
	/// Silences noise effect 0, stops the emitters and their rotator, and moves the player to
	/// confThing at yaw 215 with fov 70 and control frozen. After 10 s the eyes blink. 2 s later
	/// the player is at backThing with control back, and hasTV follows 2 s after that.
	/// </summary>
	private IEnumerator TheTV()
	{
		busy=true;
		randOff[0].enabled = false;
		randOff[0].noiseMat.color = Color.black;
		endgameCount+=1;
		Destroy(hit.transform.gameObject);
		emitters.SetActiveRecursively(false);
		emitters.transform.parent.transform.parent.audio.Stop();
		emitters.transform.parent.transform.parent.GetComponent<RotateRound>().enabled=false;
		GameObject teye = (GameObject)Instantiate(eyelidsopen);
		teye.GetComponent<EyeOpen>().colorDegen=0.0035f;
		player.transform.position = confThing.position;
		player.transform.eulerAngles = new Vector3(0, 215, 0);
		Camera.main.fov = 70f;
		DisableControl();
		crosshair.enabled = false;
		cam.transform.GetComponent<MouseLook>().rotationY = 0f;
		cam.transform.localEulerAngles = Vector3.zero;
		yield return new WaitForSeconds(10f);
		Instantiate(eyelidsopenclose);
		yield return new WaitForSeconds(2f);
		player.transform.position = backThing.position;
		player.transform.eulerAngles = new Vector3(0, 0, 0);cam.transform.GetComponent<MouseLook>().rotationY = 0f;
		crosshair.enabled = true;
		EnableControl();
		busy=false;
		yield return new WaitForSeconds(2f);
		hasTV=true;
	}

	/// <summary>
	/// Freezes control and sets isFloating, so Update lifts the player by 2 units per second, about
	/// 15 units before endEyes appears at 7.5 s. busy is not cleared here.
	/// </summary>
	private IEnumerator GoUp()
	{
		busy=true;
		DisableControl();
		isFloating=true;
		yield return new WaitForSeconds(7.5f);
		endEyes.active = true;
		yield return new WaitForSeconds(3f);
		cam.transform.localEulerAngles=Vector3.zero;
	}
}
