// The start: builds the scene in code with blank placeholder art and plays the host's part.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Shared state: Start fills slots and resets nextSlot before any MakeInteract call reads them, and
/// Command then drives the built scene one Engine.Frame at a time.
/// </summary>
public static class Host
{
	static readonly Vector3 playerStart = new Vector3(-15, 1.648f, 7.9f);
	static readonly Vector3 cameraStart = playerStart + Vector3.up * .4f;
	static readonly Vector3 propSize = Vector3.one * .3f;
	/// <summary>
	/// Seconds and axis values are parsed and printed with the invariant culture, so "0.5" means
	/// half a second on any machine locale.
	/// </summary>
	static readonly CultureInfo invariant = CultureInfo.InvariantCulture;
	/// <summary>
	/// Rebuilt by each Start; of the 6 × 18 candidate points the three low rings keep 8 each, so 24
	/// + 54 = 78 slots, and the 50 MakeInteract calls in Start take slots 0 to 49.
	/// </summary>
	static List<Vector3> slots;
	static int nextSlot;

	/// <summary>
	/// Parenting happens before localPosition is set, so pos is an offset from parent when one is
	/// given, and a world position otherwise.
	/// </summary>
	public static GameObject Make(string name, Vector3 pos, GameObject parent = null, string tag = "Untagged")
	{
		var g = new GameObject(name) { tag = tag };
		if (parent) g.transform.parent = parent.transform;
		g.transform.localPosition = pos;
		return g;
	}
	static GameObject MakeEmpty(string name, bool on = true)
	{
		var g = Make(name, Vector3.zero);
		g.active = on;
		return g;
	}
	/// <summary>
	/// Objects are named name0 to name(count-1), e.g. CameraItem0 to CameraItem8, and start
	/// inactive unless on is true.
	/// </summary>
	static GameObject[] MakeNumbered(string name, int count, bool on = false) => Enumerable.Range(0, count).Select(i => MakeEmpty(name + i, on)).ToArray();
	static Material MakeMaterial(string name) => new Material { name = name };
	static AudioClip MakeClip(string name) => new AudioClip { name = name };
	/// <summary>
	/// The clip is only named after the object, e.g. PlayerClip; nothing plays until a caller calls
	/// Play.
	/// </summary>
	static AudioSource AddSound(GameObject g)
	{
		var sound = g.AddComponent<AudioSource>();
		sound.clip = MakeClip(g.name + "Clip");
		return sound;
	}
	static MeshRenderer AddRenderer(GameObject g)
	{
		var renderer = g.AddComponent<MeshRenderer>();
		renderer.material = MakeMaterial(g.name + "Mat");
		return renderer;
	}
	/// <summary>
	/// Makes a new empty object called name and returns the added component, not the object.
	/// </summary>
	static T Add<T>(string name, bool on = true) where T : Component, new() => MakeEmpty(name, on).AddComponent<T>();
	static GameObject Prefab(GameObject g) => Engine.Prefab(g);
	// An Interact object on the next ring slot; parts: a audio, r renderer, n animation, d ButtonDoor, u untagged, o inactive.
	static GameObject MakeInteract(string name, string parts = "", GameObject door = null)
	{
		// Each call takes one slot, so call order fixes where a prop stands; parts are tested with
		// Contains, so letter order is free and unknown letters do nothing.
		var g = Make(name, slots[nextSlot++], null, parts.Contains('u') ? "Untagged" : "Interact");
		g.AddComponent<BoxCollider>().size = propSize;
		if (parts.Contains('a')) AddSound(g);
		if (parts.Contains('r')) AddRenderer(g);
		if (parts.Contains('n')) g.AddComponent<Animation>().clip = name;
		if (door || parts.Contains('d')) g.AddComponent<ButtonDoor>().door = door;
		// Active state is set last, after all components are added.
		g.active = !parts.Contains('o');
		return g;
	}
	// A door: sound, animation and a child mesh collider, out of the way.
	static GameObject MakeDoor(string name, bool on = true)
	{
		// Doors sit 30 m below the origin, away from the ring of props; the mesh collider is on a
		// child at the door's own origin.
		var g = Make(name, new Vector3(0, -30, 0));
		AddSound(g);
		g.AddComponent<Animation>().clip = name;
		Make(name + "Mesh", Vector3.zero, g).AddComponent<MeshCollider>();
		g.active = on;
		return g;
	}
	static void AddTrigger(GameObject g) => g.AddComponent<BoxCollider>().isTrigger = true;
	/// <summary>
	/// The GUITexture is added before T because EyeOpen and EyeClose read guiTexture in Start to
	/// set the alpha.
	/// </summary>
	static GameObject MakeEyelids<T>(string name, string tag = "Untagged") where T : Component, new()
	{
		var g = Make(name, Vector3.zero, null, tag);
		g.AddComponent<GUITexture>();
		g.AddComponent<T>();
		return Prefab(g);
	}

	public static void Start()
	{
		Engine.Reset();
		// Rings of radius 2 around the camera; the low ones leave the trigger paths (+x, +z, -z) clear.
		slots = new List<Vector3>();
		nextSlot = 0;
		// Example for ring 0, k = 2: pitch -25° and yaw 40° give (2·0.906·0.643, 2·(-0.423),
		// 2·0.906·0.766) ≈ (1.165, -0.845, 1.388), so PodProp stands at about (-13.835, 1.203,
		// 9.288).
		for (int ring = 0; ring < 6; ring++)
			for (int k = 0; k < 18; k++)
			{
				double pitch = (-25 + 13 * ring) * Math.PI / 180;
				double yawDegrees = k * 20 + ring * 10;
				double yaw = yawDegrees * Math.PI / 180;
				// IEEERemainder brings the yaw into -45..45 around the nearest multiple of 90, so
				// yaws within 25° of 0, 90, 180 or 270 are dropped: in ring 0, 40 and 60 stay
				// while 80 and 100 go.
				if (ring < 3 && Math.Abs(Math.IEEERemainder(yawDegrees, 90)) < 25) continue;
				slots.Add(cameraStart + new Vector3((float)(2 * Math.Cos(pitch) * Math.Sin(yaw)), (float)(2 * Math.Sin(pitch)), (float)(2 * Math.Cos(pitch) * Math.Cos(yaw))));
			}
		// The same green serves as the dials' second colour, the pod's land colour and the first
		// entry of action.colorz.
		var green = new Color(.2f, 1, .2f);
		var game = MakeEmpty("_Game");
		var action = game.AddComponent<Action>();
		action.isStarting = true;
		game.AddComponent<GUITexture>();
		AddSound(game).Play();
		game.AddComponent<Keys>();
		var player = action.player = Make("Player", playerStart);
		player.AddComponent<CharacterController>();
		player.AddComponent<CharacterMotor>();
		player.AddComponent<MouseLook>();
		// Walking look uses two MouseLook scripts: the player's has no Camera, so it turns by
		// Mouse X, and the camera's tilts by Mouse Y; the seated look stays off until something
		// enables it.
		player.AddComponent<MouseLookProper>().enabled = false;
		player.AddComponent<Footsteps>();
		AddSound(player);
		var throwBolt = player.AddComponent<ThrowBolt>();
		throwBolt.enabled = false;
		player.AddComponent<Animation>().clip = "WakeUp";
		player.AddComponent<TriggerThis>();
		// The MainCamera tag is what lets Camera.main, and with it the look command, find this
		// camera.
		var cam = Make("Main Camera", Vector3.up * .4f, player, "MainCamera");
		cam.AddComponent<Camera>();
		cam.AddComponent<MouseLook>();
		player.transform.eulerAngles = new Vector3(0, 90, 0);
		// One BlurEffect is shared by ThrowBolt and Action, so either can switch the same effect.
		var blur = throwBolt.theblur = action.theblur = cam.AddComponent<BlurEffect>();
		blur.enabled = false;
		cam.AddComponent<GrayscaleEffect>().enabled = false;
		cam.AddComponent<Fisheye>().enabled = false;
		cam.AddComponent<ScreenOverlay>().enabled = false;
		cam.AddComponent<AudioListener>();
		cam.AddComponent<Skybox>();
		cam.AddComponent<Pixelated>().material = MakeMaterial("Pixelated");
		throwBolt.shoot = Make("shoot", Vector3.forward * .6f, cam).transform;
		throwBolt.tempThing = MakeEmpty("BoltHolder");
		(action.itemCamera = MakeEmpty("ItemCamera")).AddComponent<Camera>().enabled = false;
		action.crosshair = Add<GUITexture>("crosshair");
		action.screenText = Add<GUIText>("screenText");
		action.InteractText = Add<GUIText>("InteractText");
		action.debugendCount = Add<GUIText>("debugendCount");
		action.mouseText = MakeEmpty("mouseText", false);
		action.tabText = MakeEmpty("tabText", false);
		// The quit prompt starts hidden; Keys shows it on Escape and then waits for Y or N.
		action.quiTText = MakeEmpty("quiTText", false);
		action.itemsOnHand = new bool[4];
		action.cameraItem = MakeNumbered("CameraItem", 9);
		action.shelfItems = MakeNumbered("ShelfItem", 4);
		action.consoleTextures = MakeNumbered("ConsoleTexture", 4);
		action.childGroup = MakeNumbered("ChildGroup", 11);
		// Groups 0 to 3 and 9 start active; 4 to 8 and 10 stay off.
		foreach (int i in new[] { 0, 1, 2, 3, 9 }) action.childGroup[i].active = true;
		action.childGroup[10].AddComponent<Animation>().clip = "Group10";
		action.randOff = Enumerable.Range(0, 4).Select(i =>
		{
			var noise = Add<RandomOffset>("Noise" + i);
			noise.noiseMat = MakeMaterial("Noise" + i);
			return noise;
		}).ToArray();
		action.randOff[3].turnBlack = true;
		// Props are spaced 3 m apart along x from (30, 5, 0), so prop 6 sits at (48, 5, 0).
		action.emptyProps = Enumerable.Range(0, 7).Select(i => Make("EmptyProp" + i, new Vector3(30 + 3 * i, 5, 0))).ToArray();
		// Props 0 and 5 go under a pivot 1 m toward -x; the pivot's RotateRound has other set to
		// the pivot itself and rspeed 10.
		foreach (int i in new[] { 0, 5 })
		{
			var orbit = Make("PropOrbit" + i, action.emptyProps[i].transform.position - Vector3.right);
			var orbitTurn = orbit.AddComponent<RotateRound>();
			orbitTurn.other = orbit.transform;
			orbitTurn.rspeed = 10;
			action.emptyProps[i].transform.parent = orbit.transform;
		}
		action.emptyProps[4].AddComponent<Animation>();
		action.emptyProps[6].active = false;
		(action.planets = MakeEmpty("Planets")).AddComponent<Animation>().clip = "PlanetsFall";
		action.planets.AddComponent<SphereRotate>();
		var reactor = MakeEmpty("Reactor");
		AddSound(reactor);
		var reactorTurn = reactor.AddComponent<RotateRound>();
		reactorTurn.other = reactor.transform;
		reactorTurn.rspeed = 20;
		reactorTurn.enabled = false;
		(action.emitters = Make("Emitters", Vector3.zero, Make("ReactorCore", Vector3.zero, reactor))).AddComponent<ParticleEmitter>();
		action.floppy = MakeEmpty("FloppyIn", false);
		action.theJugg = MakeEmpty("TheJugg", false);
		action.endEyes = MakeEmpty("EndEyes", false);
		action.dosGhost = MakeEmpty("DosGhost");
		action.theGhost = MakeEmpty("TheGhostShown", false);
		action.ghostDisplay = MakeEmpty("GhostDisplay");
		// The assignment inside the call stores the object in action before the sound is added to
		// it.
		AddSound(action.axeProp = MakeEmpty("AxeProp", false));
		AddSound(action.alarmClock = MakeEmpty("Alarm"));
		action.clockText = Add<TextMesh>("ClockText");
		AddRenderer(action.alarmText = MakeEmpty("AlarmText"));
		action.frontDoor = MakeEmpty("FrontDoor");
		action.theCloth = Add<InteractiveCloth>("Cloth");
		action.cookLight = MakeMaterial("CookLight");
		action.floodMat = MakeMaterial("Flood");
		action.grayColor = MakeMaterial("Gray");
		action.console = Enumerable.Range(0, 4).Select(i => MakeMaterial("Console" + i)).ToArray();
		action.colorz = new[] { green, new Color(1, .2f, .2f) };
		action.audioClick = MakeClip("Click");
		action.specialSong = MakeClip("SpecialSong");
		action.errorSound = MakeClip("Error");
		action.succSound = MakeClip("Success");
		action.jnoise = MakeClip("Noise");
		action.nurseAudio = AddSound(MakeEmpty("Nurse"));
		action.nurseAudio.volume = 0;
		// Split() with no arguments splits on whitespace, giving six transforms, all made at
		// playerStart.
		var places = "EntranceCube RoomThing SphereThing ConfThing BackThing Exit".Split().Select(name => Make(name, playerStart).transform).ToArray();
		// The first and last places face +x, as the player does.
		places[0].eulerAngles = places[5].eulerAngles = new Vector3(0, 90, 0);
		action.entranceCube = places[0].gameObject;
		action.roomThing = places[1];
		action.sphereThing = places[2];
		action.confThing = places[3];
		action.backThing = places[4];
		Add<Light>("MapLight");
		var grayTube = MakeEmpty("GrayTube");
		action.books = MakeEmpty("Books");
		// The mask is a child of an inactive holder and is shared by both dials.
		var mask = Make("ButtonMask", Vector3.zero, MakeEmpty("MaskHolder", false));

		// The Interact objects; PodProp first so it gets the lowest ring.
		var podProp = MakeInteract("PodProp", "r");
		// Using the example slot, the ground's centre is at y ≈ -0.797, and its 40 × 1 × 40 box
		// reaches up to y ≈ -0.297.
		var ground = Make("Ground", podProp.transform.position - Vector3.up * 2, null, "Map");
		ground.AddComponent<BoxCollider>().size = new Vector3(40, 1, 40);
		MakeInteract("Tank", "a");
		MakeInteract("Shelf", "a");
		for (int i = 1; i < 5; i++) MakeInteract("Item" + i);
		GameObject.Find("Item3").transform.parent = action.books.transform; // one of the books: it goes with them
		MakeInteract("Cook", "a");
		// food is made as an Interact object first, so it still uses up a slot.
		action.food = Prefab(MakeInteract("food", "a"));
		MakeInteract("SuitOn", "a", MakeEmpty("SuitRack")).GetComponent<ButtonDoor>().hasSuit = true;
		MakeInteract("Button", "ar", MakeDoor("Door1"));
		MakeInteract("Button2", "ar", MakeDoor("Door2"));
		MakeInteract("Button2", "ard");
		MakeInteract("AButton", "ar", MakeDoor("Airlock"));
		MakeInteract("FourthButton", "ar", MakeDoor("Door4"));
		MakeInteract("FourthButton2", "ar", MakeDoor("Door5"));
		MakeInteract("RadioisOff", "a");
		var water = MakeEmpty("Water");
		water.AddComponent<ParticleEmitter>().emit = false;
		// .audio is the AudioSource added by 'a'; it plays from the start at volume 0.
		var faucet = MakeInteract("Faucet", "a", water).audio;
		faucet.volume = 0;
		faucet.Play();
		MakeInteract("Lamp", "a", Add<Light>("LampLight").gameObject);
		MakeInteract("Drawer", "an");
		MakeInteract("Cup").AddComponent<Rigidbody>().useGravity = false;
		MakeInteract("AlarmClock", "a", action.alarmClock);
		MakeInteract("Computer", "a", MakeDoor("ComputerDoor", false));
		var compText = action.compText = Add<ComputerText>("ComputerText");
		// ComputerText.Start copies containerText into displayText, so both must be set before
		// that Start runs.
		compText.containerText = "C:\\>\n";
		compText.displayText = compText.gameObject.AddComponent<TextMesh>();
		MakeInteract("Floppy");
		// 'u' leaves the Console untagged instead of Interact.
		action.floppyButton = MakeInteract("Console", "au");
		var comm = MakeInteract("Communicator", "a").AddComponent<RandomOffset>();
		comm.isComm = true;
		comm.noiseMat = MakeMaterial("CommNoise");
		MakeInteract("CrossGhost", "", MakeEmpty("GhostDoor"));
		action.ghostBed = MakeInteract("GhostBed", "o");
		MakeInteract("Axe");
		action.secret = MakeInteract("SecretPanel", "au");
		MakeInteract("ReturnPanel", "a");
		MakeInteract("BoltBox");
		MakeInteract("TheSphere");
		MakeInteract("returnSphere");
		var artifact = MakeInteract("TheArtifact");
		// GrayButt keeps its slot and is only re-parented under GrayTube.
		MakeInteract("GrayButt", "a").transform.parent = grayTube.transform;
		MakeInteract("TheHead");
		action.tvprop = MakeInteract("TheTV", "o");
		MakeInteract("DeusEx", "a", MakeEmpty("DeusDoor", false));
		// Each door reveals the next step: the lever, then its placer, then the placed lever.
		MakeInteract("LeverProp", "", MakeInteract("LeverPlacer", "ao", MakeInteract("TheLever", "ano", MakeEmpty("Circus", false))));
		MakeInteract("FuseDoor", "a", MakeDoor("Fuse"));
		// The first pass only records the dial; the second links both ways, so each dial's other
		// is the other dial. wantedRot is 90 for the first and 180 for the second, and both are
		// named Tater (Tater and Tater#2).
		Tater firstDial = null;
		var dos = MakeMaterial("Dos");
		for (int i = 0; i < 2; i++)
		{
			var dial = MakeInteract("Tater", "a").AddComponent<Tater>();
			dial.wantedRot = 90 * (i + 1);
			dial.theMaterial = MakeMaterial("Dial" + i);
			dial.dosMaterial = dos;
			dial.colors = new[] { Color.red, green };
			dial.emitters = action.emitters;
			dial.buttonMask = mask;
			if (firstDial)
			{
				dial.other = firstDial;
				firstDial.other = dial;
			}
			firstDial = dial;
		}
		// The three pads are numpad, numpad#2 and numpad#3, with wantNum 1, 2 and 3.
		for (int i = 0; i < 3; i++)
		{
			var pad = MakeInteract("numpad", "ar");
			var padButton = pad.AddComponent<PadButton>();
			padButton.gText = pad.AddComponent<TextMesh>();
			padButton.wantNum = i + 1;
		}
		MakeInteract("Boom");
		MakeInteract("SuitOn", "a", MakeEmpty("SuitRack2"));
		// Pieces go to (0, 30, 0), (0, 30, 3) and (0, 30, 6), out of the ring, with gravity off.
		for (int i = 0; i < 3; i++) Make("DoorPiece" + i, new Vector3(0, 30, 3 * i), null, "DoorPiece1").AddComponent<Rigidbody>().useGravity = false;

		// Triggers 5 m off, the pod's props, the rest of the scenery.
		var hidden = Make("Hidden", playerStart + Vector3.right * 5);
		AddRenderer(Make("HiddenMesh", Vector3.zero, hidden)).enabled = false;
		AddTrigger(Make("ReturnPlayer", Vector3.zero, hidden));
		AddTrigger(Make("Centre", playerStart + Vector3.forward * 5));
		AddTrigger(Make("Up", playerStart - Vector3.forward * 5));
		// Two broadcasters, 400 m away on each side along x.
		Make("Broadcaster0", playerStart + Vector3.right * 400);
		Make("Broadcaster1", playerStart - Vector3.right * 400);
		Add<TextMesh>("LandText");
		MakeEmpty("PodMesh");
		Add<MeshRenderer>("PodCockpit").enabled = false;
		Add<Light>("THESpotlight");
		Add<Light>("Spotlight2");
		for (int i = 0; i < 2; i++)
		{
			// Both flood sounds carry the Flood tag and start silent.
			var flood = Make("FloodSound" + i, Vector3.zero, null, "Flood");
			AddSound(flood).volume = 0;
			flood.AddComponent<AudioLowPassFilter>();
			flood.AddComponent<SuitAudio>();
		}
		Make("FloodLight", Vector3.zero, null, "SphereThing").AddComponent<Light>().enabled = false;
		var terrain = Add<Terrain>("Terrain0");
		var stitch = terrain.gameObject.AddComponent<TerrainStitch>();
		stitch.thisTerrain = terrain;
		stitch.RightT = Add<Terrain>("Terrain1");
		var drone = MakeEmpty("Drone");
		AddSound(drone);
		drone.AddComponent<PlayDrone>().sounds = Enumerable.Range(0, 9).Select(i => MakeClip("Drone" + i)).ToArray();
		Add<ScaryTrigger>("Scary");
		Make("Loose", Vector3.zero, MakeEmpty("LooseParent")).AddComponent<RemoveParent>();

		// Prefabs.
		action.eyelidsopen = action.eyelidsopenwhite = MakeEyelids<EyeOpen>("EyelidsOpen");
		action.eyelidsclose = MakeEyelids<EyeClose>("EyelidsClose");
		action.eyelidsopenclose = MakeEyelids<EyeOpen>("EyelidsOpenClose");
		// EyeOpen stays shut for derp seconds, so this copy holds black for 1 s and then fades
		// over 100 Updates at the default colorDegen of 0.01.
		action.eyelidsopenclose.GetComponent<EyeOpen>().derp = 1;
		var textFlicker = MakeEmpty("TextFlicker");
		textFlicker.AddComponent<GUIText>().text = "OXYGEN";
		var helmet = MakeEmpty("Helmet");
		var needle = Make("Needle", Vector3.zero, helmet);
		// An x angle of 270 tilts the needle a quarter turn upward.
		needle.transform.localEulerAngles = new Vector3(270, 0, 0);
		var needleRotate = needle.AddComponent<NeedleRotate>();
		needleRotate.rspeed = 10;
		needleRotate.needle = AddRenderer(needle);
		needleRotate.theGame = game;
		needleRotate.textFlicker = Prefab(textFlicker);
		// The helmet is passed to Prefab only after its Needle child is fully set up.
		action.helmet = Prefab(helmet);
		var evaPod = MakeEmpty("EVAPod");
		var pod = evaPod.AddComponent<Pod>();
		pod.controller = evaPod.AddComponent<CharacterController>();
		AddSound(evaPod);
		pod.speed = 20;
		pod.landColors = new[] { Color.red, green };
		pod.canLand = MakeMaterial("CanLand");
		pod.cabinLight = MakeMaterial("CabinLight");
		pod.speedmeter = Make("Speedmeter", Vector3.zero, evaPod).AddComponent<TextMesh>();
		pod.eyelids = action.eyelidsopen;
		pod.errorSound = action.errorSound;
		pod.click = action.audioClick;
		var podObject = Make("PodObject", Vector3.zero, evaPod).AddComponent<PodObject>();
		// Two slots each for the other transforms and their distances.
		podObject.other = new Transform[2];
		podObject.dist = new float[2];
		AddSound(podObject.displayer = Make("Displayer", Vector3.zero, podObject.gameObject));
		action.EVAPod = Prefab(evaPod);
		action.airplane = MakeEmpty("Airplane");
		action.airplane.AddComponent<MoveWhere>().speed = 3000;
		Prefab(action.airplane);
		// The desert has its own listener and a way back where the artifact stood.
		var desert = MakeEmpty("Desert");
		desert.AddComponent<AudioListener>();
		// The way back shares the name ReturnPanel with the line-246 prop and takes the artifact's
		// slot position as its local offset inside Desert; it doesn't use MakeInteract, so
		// nextSlot is unchanged.
		var wayBack = Make("ReturnPanel", artifact.transform.position, desert, "Interact");
		wayBack.AddComponent<BoxCollider>().size = propSize;
		AddSound(wayBack);
		action.desertThing = Prefab(desert);
		// Bolts are small (0.1 m box), tagged Bolt, and their TriggerThis picks among four hit
		// clips.
		var bolt = Make("Bolt", Vector3.zero, null, "Bolt");
		bolt.AddComponent<Rigidbody>();
		bolt.AddComponent<BoxCollider>().size = Vector3.one * .1f;
		AddSound(bolt);
		var boltTrigger = bolt.AddComponent<TriggerThis>();
		boltTrigger.isBolt = true;
		boltTrigger.randAudio = Enumerable.Range(0, 4).Select(i => MakeClip("BoltHit" + i)).ToArray();
		throwBolt.prefabBolt = Prefab(bolt);

		// Levels are only registered here; Application.LoadLevelAdditive(name) calls the entry, so
		// these objects appear only when the game loads that level, and every Alien-tagged object
		// starts at the origin.
		Engine.levels["Rabbit"] = () =>
		{
			GameObject MakeAlien(string name, bool on = true)
			{
				var g = Make(name, Vector3.zero, null, "Alien");
				g.active = on;
				return g;
			}
			var rabbitObject = MakeAlien("Rabbit");
			AddSound(rabbitObject);
			var rabbit = rabbitObject.AddComponent<Rabbit>();
			AddSound(rabbit.phone = MakeAlien("Phone"));
			AddSound(rabbit.grayPhone = MakeAlien("GrayPhone", false));
			rabbit.grayIron = MakeAlien("GrayIron");
			rabbit.gameTitle = MakeAlien("GameTitle", false);
			AddSound(rabbit.rabbitHouse = MakeAlien("RabbitHouse"));
			(rabbit.door = MakeAlien("RabbitDoor")).AddComponent<Animation>().clip = "RabbitDoor";
			AddRenderer(rabbit.entranceGray = MakeAlien("EntranceGray")).enabled = false;
			AddRenderer(rabbit.sitGray = MakeAlien("SitGray")).enabled = false;
			AddRenderer(rabbit.sitGray2 = MakeAlien("SitGray2")).enabled = false;
			rabbit.hoverGray = MakeAlien("HoverGray");
			rabbit.flame = MakeAlien("Flame");
			(rabbit.arealight = MakeAlien("AreaLight")).AddComponent<Light>();
			rabbit.eyelidsClose = MakeEyelids<EyeClose>("EyelidsClose", "Alien");
			rabbit.eyelidsOpen = MakeEyelids<EyeOpen>("EyelidsOpen", "Alien");
			(rabbit.eyelidsOpenClose = MakeEyelids<EyeOpen>("EyelidsOpenClose", "Alien")).GetComponent<EyeOpen>().derp = 1;
			rabbit.clips = new[] { MakeClip("Walking"), MakeClip("Buzzer"), MakeClip("TitleMusic") };
			rabbit.endCount = 2;
			rabbit.winResW = 1024;
			rabbit.winResH = 768;
			// AlienLast sits under the rabbit and is marked both alien and last.
			var alienLast = Make("AlienLast", Vector3.zero, rabbitObject, "Alien").AddComponent<RemoveParent>();
			alienLast.isAlien = alienLast.isLast = true;
		};
		Engine.levels["SlintEnd"] = () =>
		{
			for (int i = 0; i < 3; i++) Make("Slint" + i, Vector3.zero, null, "Slint");
		};
	}

	static void Run(int frames)
	{
		while (frames-- > 0) Engine.Frame();
	}
	/// <summary>
	/// Seconds become frames at 60 a second: "0.5" gives 30, "0.01" rounds to 1, "0" gives 0, and
	/// no word gives 1.
	/// </summary>
	static int Frames(string[] words, int at) => words.Length > at ? (int)Math.Round(float.Parse(words[at], invariant) * 60) : 1;
	// Seconds of 0: pressed and left held (with the next commands) until the next command for that input.
	static void Hold(System.Action press, System.Action release, int frames)
	{
		// After release one more frame runs, so scripts also get to see the released state.
		press();
		if (frames == 0) return;
		Run(frames);
		release();
		Run(1);
	}
	/// <summary>
	/// Wraps into -180..180, e.g. 270 → -90 and 350 → -10.
	/// </summary>
	static double WrapAngle(double degrees) => Math.IEEERemainder(degrees, 360);
	// NAME or NAME#k: the k-th scene object of that name.
	static GameObject Find(string name)
	{
		int k = 1;
		int hash = name.LastIndexOf('#');
		// TryParse sets k to 0 when it fails, so the else puts it back to 1; hash > 0 means a name
		// such as "#3" is looked up whole, and "Door#x" looks for an object named Door#x.
		if (hash > 0 && int.TryParse(name.Substring(hash + 1), out k)) name = name.Substring(0, hash);
		else k = 1;
		// Objects are counted in Engine.objects order, skipping nulls, so "Tater#2" is the second
		// Tater there.
		return Engine.objects.Where(g => g != null && g.name == name).Skip(k - 1).FirstOrDefault();
	}
	static string Format(object value) => value switch
	{
		null => "null",
		float f => (f + 0f).ToString("G4", invariant),
		double d => (d + 0).ToString("G4", invariant),
		IFormattable number when value.GetType().IsPrimitive => number.ToString(null, invariant),
		Color c => $"({Format(c.r)}, {Format(c.g)}, {Format(c.b)}, {Format(c.a)})",
		Vector3 v => $"({Format(v.x)}, {Format(v.y)}, {Format(v.z)})",
		Vector2 v => $"({Format(v.x)}, {Format(v.y)})",
		Object o => o ? o.name : "null",
		string text => text.Replace("\n", "\\n"),
		_ => value.ToString()
	};
	/// <summary>
	/// Only these types are printed by Show; arrays and other classes are skipped.
	/// </summary>
	static bool Plain(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(Color) || t == typeof(Vector3) || t == typeof(Vector2) || typeof(Object).IsAssignableFrom(t);

	static string Show(GameObject g)
	{
		var t = g.transform;
		var text = $"{g.name}: active={g.active} tag={g.tag} position={Format(t.position)} euler={Format(t.eulerAngles)}";
		// GetComponentsInChildren is narrowed to g's own components; Transform is skipped because
		// the header already gives position and angles.
		foreach (var component in g.GetComponentsInChildren<Component>().Where(c => c.gameObject == g && !(c is Transform)))
		{
			text += "\n" + component.GetType().Name + ":";
			foreach (var member in component.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance))
			{
				var declaring = member.DeclaringType;
				// Members declared on Object, Component or MonoBehaviour are skipped, which leaves
				// out name, tag and the like.
				if (declaring == typeof(Object) || declaring == typeof(Component) || declaring == typeof(MonoBehaviour)) continue;
				var field = member as FieldInfo;
				var property = member as PropertyInfo;
				// Indexed properties such as Animation's this[string] are skipped because they
				// can't be read without an argument.
				var memberType = field?.FieldType ?? (property != null && property.CanRead && property.GetIndexParameters().Length == 0 ? property.PropertyType : null);
				if (memberType == null || !Plain(memberType)) continue;
				try
				{
					text += $" {member.Name}={Format(field != null ? field.GetValue(component) : property.GetValue(component))}";
				}
				catch { }
			}
		}
		return text;
	}

	public static string Command(string line)
	{
		var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return "";
		// rest is everything after the command word, so names with spaces such as "Main Camera"
		// work for look and show.
		var rest = line.Trim().Substring(words[0].Length).Trim();
		switch (words[0])
		{
			// Example: a target 3 m ahead on +x and 3 m up gives a yaw of 90 and a pitch of 45.
			case "look" when words.Length > 1:
				var target = Find(rest);
				var cam = Camera.main;
				if (target == null || cam == null) return target == null ? rest + ": not found" : "no camera";
				var view = cam.transform;
				var toTarget = target.transform.position - view.position;
				double yaw = Math.Atan2(toTarget.x, toTarget.z) * 180 / Math.PI;
				double pitch = Math.Atan2(toTarget.y, Math.Sqrt(toTarget.x * toTarget.x + toTarget.z * toTarget.z)) * 180 / Math.PI;
				// The player's MouseLook turns by Mouse X degrees in one Update, so the wrapped
				// difference points it at the target yaw.
				Input.axes["Mouse X"] = (float)WrapAngle(yaw - view.eulerAngles.y);
				// Unity's euler x grows downward, so wrapping it gives minus the current pitch
				// (350 → -10 when looking 10° up), and the value sent is the target pitch minus
				// the current one; the camera's MouseLook clamps the total to ±90.
				Input.axes["Mouse Y"] = (float)(pitch + WrapAngle(view.eulerAngles.x));
				// Axes are held for one frame and then cleared, with a second frame so nothing
				// keeps turning.
				Run(1);
				Input.axes.Remove("Mouse X");
				Input.axes.Remove("Mouse Y");
				Run(1);
				return "";
			case "key" when words.Length > 1:
				// Names are matched ignoring case, so "tab" finds Tab; only names in KeyCode are
				// accepted.
				var key = (KeyCode)Enum.Parse(typeof(KeyCode), words[1], true);
				Hold(() => Input.keys.Add(key), () => Input.keys.Remove(key), Frames(words, 2));
				return "";
			case "button" when words.Length > 1:
				Hold(() => Input.buttons.Add(words[1]), () => Input.buttons.Remove(words[1]), Frames(words, 2));
				return "";
			case "mouse" when words.Length > 1:
				var mouseButton = int.Parse(words[1]);
				Hold(() => Input.mouse.Add(mouseButton), () => Input.mouse.Remove(mouseButton), Frames(words, 2));
				return "";
			case "axis" when words.Length > 2:
				// Two-word names (Mouse X, Mouse Y): the value is the first number after the name.
				int valueAt = float.TryParse(words[2], NumberStyles.Float, invariant, out _) ? 2 : 3;
				// Example: "axis Mouse X 5 0.5" takes "X" as part of the name, gives Mouse X the
				// value 5 and holds it for 30 frames; "axis Horizontal 1" holds 1 for one frame.
				var axisName = string.Join(" ", words, 1, valueAt - 1);
				Hold(() => Input.axes[axisName] = float.Parse(words[valueAt], invariant), () => Input.axes.Remove(axisName), Frames(words, valueAt + 1));
				return "";
			case "wait" when words.Length > 1:
				Run(Frames(words, 1));
				return "";
			case "show" when words.Length > 1:
				var shown = Find(rest);
				return shown == null ? rest + ": not found" : Show(shown);
			// With no name, show prints the global state and the names of all active objects.
			case "show":
				return $"time={Format(Time.time)} fog={Format(RenderSettings.fogDensity)} ambient={Format(RenderSettings.ambientLight)} listener={Format(AudioListener.volume)} screen={Screen.width}x{Screen.height} fullScreen={Screen.fullScreen} lockCursor={Screen.lockCursor}\nactive: "
					+ string.Join(", ", Engine.objects.Where(o => o != null && o.active).Select(o => o.name));
		}
		// Unknown commands, and known ones missing their argument, end up here.
		return "usage: look NAME[#k] | key CODE [s] | button NAME [s] | mouse N [s] | axis NAME VALUE [s] | wait s | show [NAME]";
	}

	static void Main()
	{
		Start();
		string line;
		// The loop runs until input ends or Application.Quit sets Engine.quit (for example Escape
		// then Y through Keys); "quit" is printed only in the second case.
		while (!Engine.quit && (line = Console.ReadLine()) != null)
		{
			var output = Command(line);
			if (output != "") Console.WriteLine(output);
		}
		if (Engine.quit) Console.WriteLine("quit");
	}
}
