// The start: builds the scene in code with blank placeholder art and plays the host's part.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Host
{
	static readonly Vector3 P = new Vector3(-15, 1.648f, 7.9f), C = P + Vector3.up * .4f, Z = Vector3.zero, S3 = Vector3.one * .3f;
	static readonly CultureInfo CI = CultureInfo.InvariantCulture;
	static List<Vector3> slots;
	static int si;

	public static GameObject Make(string name, Vector3 pos, GameObject parent = null, string tag = "Untagged")
	{
		var g = new GameObject(name) { tag = tag };
		if (parent) g.transform.parent = parent.transform;
		g.transform.localPosition = pos;
		return g;
	}
	static GameObject O(string n, bool on = true) { var g = Make(n, Z); g.active = on; return g; }
	static GameObject[] N(string n, int c, bool on = false) => Enumerable.Range(0, c).Select(i => O(n + i, on)).ToArray();
	static Material M(string n) => new Material { name = n };
	static AudioClip A(string n) => new AudioClip { name = n };
	static AudioSource Au(GameObject g) { var a = g.AddComponent<AudioSource>(); a.clip = A(g.name + "Clip"); return a; }
	static MeshRenderer R(GameObject g) { var r = g.AddComponent<MeshRenderer>(); r.material = M(g.name + "Mat"); return r; }
	static T Add<T>(string n, bool on = true) where T : Component, new() => O(n, on).AddComponent<T>();
	static GameObject Pre(GameObject g) => Engine.Prefab(g);
	// An Interact object on the next ring slot; f: a audio, r renderer, n animation, d ButtonDoor, u untagged, o inactive.
	static GameObject I(string n, string f = "", GameObject door = null)
	{
		var g = Make(n, slots[si++], null, f.Contains('u') ? "Untagged" : "Interact");
		g.AddComponent<BoxCollider>().size = S3;
		if (f.Contains('a')) Au(g);
		if (f.Contains('r')) R(g);
		if (f.Contains('n')) g.AddComponent<Animation>().clip = n;
		if (door || f.Contains('d')) g.AddComponent<ButtonDoor>().door = door;
		g.active = !f.Contains('o');
		return g;
	}
	// A door: sound, animation and a child mesh collider, out of the way.
	static GameObject D(string n, bool on = true)
	{
		var g = Make(n, new Vector3(0, -30, 0));
		Au(g); g.AddComponent<Animation>().clip = n;
		Make(n + "Mesh", Z, g).AddComponent<MeshCollider>();
		g.active = on;
		return g;
	}
	static void T(GameObject g) => g.AddComponent<BoxCollider>().isTrigger = true;
	static GameObject Lid<L>(string n, string tag = "Untagged") where L : Component, new() { var g = Make(n, Z, null, tag); g.AddComponent<GUITexture>(); g.AddComponent<L>(); return Pre(g); }

	public static void Start()
	{
		Engine.Reset();
		// Rings of radius 2 around the camera; the low ones leave the trigger paths (+x, +z, -z) clear.
		slots = new List<Vector3>(); si = 0;
		for (int lv = 0; lv < 6; lv++)
			for (int k = 0; k < 18; k++)
			{
				double p = (-25 + 13 * lv) * Math.PI / 180, yd = k * 20 + lv * 10, y = yd * Math.PI / 180;
				if (lv < 3 && Math.Abs(Math.IEEERemainder(yd, 90)) < 25) continue;
				slots.Add(C + new Vector3((float)(2 * Math.Cos(p) * Math.Sin(y)), (float)(2 * Math.Sin(p)), (float)(2 * Math.Cos(p) * Math.Cos(y))));
			}
		var green = new Color(.2f, 1, .2f);
		var game = O("_Game");
		var act = game.AddComponent<Action>();
		act.isStarting = true;
		game.AddComponent<GUITexture>();
		Au(game).Play();
		game.AddComponent<Keys>();
		var pl = act.player = Make("Player", P);
		pl.AddComponent<CharacterController>();
		pl.AddComponent<CharacterMotor>(); pl.AddComponent<MouseLook>();
		pl.AddComponent<MouseLookProper>().enabled = false;
		pl.AddComponent<Footsteps>(); Au(pl);
		var tb = pl.AddComponent<ThrowBolt>(); tb.enabled = false;
		pl.AddComponent<Animation>().clip = "WakeUp";
		pl.AddComponent<TriggerThis>();
		var cg = Make("Main Camera", Vector3.up * .4f, pl, "MainCamera");
		cg.AddComponent<Camera>(); cg.AddComponent<MouseLook>();
		pl.transform.eulerAngles = new Vector3(0, 90, 0);
		var blur = tb.theblur = act.theblur = cg.AddComponent<BlurEffect>();
		blur.enabled = false;
		cg.AddComponent<GrayscaleEffect>().enabled = false;
		cg.AddComponent<Fisheye>().enabled = false;
		cg.AddComponent<ScreenOverlay>().enabled = false;
		cg.AddComponent<AudioListener>(); cg.AddComponent<Skybox>();
		cg.AddComponent<Pixelated>().material = M("Pixelated");
		tb.shoot = Make("shoot", Vector3.forward * .6f, cg).transform;
		tb.tempThing = O("BoltHolder");
		(act.itemCamera = O("ItemCamera")).AddComponent<Camera>().enabled = false;
		act.crosshair = Add<GUITexture>("crosshair");
		act.screenText = Add<GUIText>("screenText");
		act.InteractText = Add<GUIText>("InteractText");
		act.debugendCount = Add<GUIText>("debugendCount");
		act.mouseText = O("mouseText", false); act.tabText = O("tabText", false); act.quiTText = O("quiTText", false);
		act.itemsOnHand = new bool[4];
		act.cameraItem = N("CameraItem", 9); act.shelfItems = N("ShelfItem", 4); act.consoleTextures = N("ConsoleTexture", 4);
		act.childGroup = N("ChildGroup", 11);
		foreach (int i in new[] { 0, 1, 2, 3, 9 }) act.childGroup[i].active = true;
		act.childGroup[10].AddComponent<Animation>().clip = "Group10";
		act.randOff = Enumerable.Range(0, 4).Select(i => { var r = Add<RandomOffset>("Noise" + i); r.noiseMat = M("Noise" + i); return r; }).ToArray();
		act.randOff[3].turnBlack = true;
		act.emptyProps = Enumerable.Range(0, 7).Select(i => Make("EmptyProp" + i, new Vector3(30 + 3 * i, 5, 0))).ToArray();
		foreach (int i in new[] { 0, 5 })
		{
			var o = Make("PropOrbit" + i, act.emptyProps[i].transform.position - Vector3.right);
			var rr = o.AddComponent<RotateRound>(); rr.other = o.transform; rr.rspeed = 10;
			act.emptyProps[i].transform.parent = o.transform;
		}
		act.emptyProps[4].AddComponent<Animation>();
		act.emptyProps[6].active = false;
		(act.planets = O("Planets")).AddComponent<Animation>().clip = "PlanetsFall";
		act.planets.AddComponent<SphereRotate>();
		var re = O("Reactor"); Au(re);
		var rro = re.AddComponent<RotateRound>(); rro.other = re.transform; rro.rspeed = 20; rro.enabled = false;
		(act.emitters = Make("Emitters", Z, Make("ReactorCore", Z, re))).AddComponent<ParticleEmitter>();
		act.floppy = O("FloppyIn", false);
		act.theJugg = O("TheJugg", false); act.endEyes = O("EndEyes", false);
		act.dosGhost = O("DosGhost"); act.theGhost = O("TheGhostShown", false); act.ghostDisplay = O("GhostDisplay");
		Au(act.axeProp = O("AxeProp", false));
		Au(act.alarmClock = O("Alarm"));
		act.clockText = Add<TextMesh>("ClockText");
		R(act.alarmText = O("AlarmText"));
		act.frontDoor = O("FrontDoor");
		act.theCloth = Add<InteractiveCloth>("Cloth");
		act.cookLight = M("CookLight"); act.floodMat = M("Flood"); act.grayColor = M("Gray");
		act.console = Enumerable.Range(0, 4).Select(i => M("Console" + i)).ToArray();
		act.colorz = new[] { green, new Color(1, .2f, .2f) };
		act.audioClick = A("Click"); act.specialSong = A("SpecialSong"); act.errorSound = A("Error"); act.succSound = A("Success"); act.jnoise = A("Noise");
		act.nurseAudio = Au(O("Nurse")); act.nurseAudio.volume = 0;
		var pos = "EntranceCube RoomThing SphereThing ConfThing BackThing Exit".Split().Select(n => Make(n, P).transform).ToArray();
		pos[0].eulerAngles = pos[5].eulerAngles = new Vector3(0, 90, 0);
		act.entranceCube = pos[0].gameObject; act.roomThing = pos[1]; act.sphereThing = pos[2]; act.confThing = pos[3]; act.backThing = pos[4];
		Add<Light>("MapLight");
		var grayTube = O("GrayTube");
		act.books = O("Books");
		var mask = Make("ButtonMask", Z, O("MaskHolder", false));

		// The Interact objects; PodProp first so it gets the lowest ring.
		var pp = I("PodProp", "r");
		var ground = Make("Ground", pp.transform.position - Vector3.up * 2, null, "Map");
		ground.AddComponent<BoxCollider>().size = new Vector3(40, 1, 40);
		I("Tank", "a"); I("Shelf", "a");
		for (int i = 1; i < 5; i++) I("Item" + i);
		GameObject.Find("Item3").transform.parent = act.books.transform; // one of the books: it goes with them
		I("Cook", "a");
		act.food = Pre(I("food", "a"));
		I("SuitOn", "a", O("SuitRack")).GetComponent<ButtonDoor>().hasSuit = true;
		I("Button", "ar", D("Door1")); I("Button2", "ar", D("Door2")); I("Button2", "ard");
		I("AButton", "ar", D("Airlock")); I("FourthButton", "ar", D("Door4")); I("FourthButton2", "ar", D("Door5"));
		I("RadioisOff", "a");
		var wa = O("Water"); wa.AddComponent<ParticleEmitter>().emit = false;
		var fa = I("Faucet", "a", wa).audio;
		fa.volume = 0;
		fa.Play();
		I("Lamp", "a", Add<Light>("LampLight").gameObject);
		I("Drawer", "an");
		I("Cup").AddComponent<Rigidbody>().useGravity = false;
		I("AlarmClock", "a", act.alarmClock);
		I("Computer", "a", D("ComputerDoor", false));
		var ct = act.compText = Add<ComputerText>("ComputerText");
		ct.containerText = "C:\\>\n"; ct.displayText = ct.gameObject.AddComponent<TextMesh>();
		I("Floppy");
		act.floppyButton = I("Console", "au");
		var co = I("Communicator", "a").AddComponent<RandomOffset>(); co.isComm = true; co.noiseMat = M("CommNoise");
		I("CrossGhost", "", O("GhostDoor"));
		act.ghostBed = I("GhostBed", "o");
		I("Axe");
		act.secret = I("SecretPanel", "au");
		I("ReturnPanel", "a"); I("BoltBox"); I("TheSphere"); I("returnSphere");
		var artifact = I("TheArtifact");
		I("GrayButt", "a").transform.parent = grayTube.transform;
		I("TheHead");
		act.tvprop = I("TheTV", "o");
		I("DeusEx", "a", O("DeusDoor", false));
		// Each door reveals the next step: the lever, then its placer, then the placed lever.
		I("LeverProp", "", I("LeverPlacer", "ao", I("TheLever", "ano", O("Circus", false))));
		I("FuseDoor", "a", D("Fuse"));
		Tater t0 = null; var dos = M("Dos");
		for (int i = 0; i < 2; i++)
		{
			var t = I("Tater", "a").AddComponent<Tater>();
			t.wantedRot = 90 * (i + 1); t.theMaterial = M("Dial" + i); t.dosMaterial = dos;
			t.colors = new[] { Color.red, green }; t.emitters = act.emitters; t.buttonMask = mask;
			if (t0) { t.other = t0; t0.other = t; }
			t0 = t;
		}
		for (int i = 0; i < 3; i++)
		{
			var g = I("numpad", "ar"); var pb = g.AddComponent<PadButton>();
			pb.gText = g.AddComponent<TextMesh>(); pb.wantNum = i + 1;
		}
		I("Boom");
		I("SuitOn", "a", O("SuitRack2"));
		for (int i = 0; i < 3; i++) Make("DoorPiece" + i, new Vector3(0, 30, 3 * i), null, "DoorPiece1").AddComponent<Rigidbody>().useGravity = false;

		// Triggers 5 m off, the pod's props, the rest of the scenery.
		var hid = Make("Hidden", P + Vector3.right * 5);
		R(Make("HiddenMesh", Z, hid)).enabled = false;
		T(Make("ReturnPlayer", Z, hid)); T(Make("Centre", P + Vector3.forward * 5)); T(Make("Up", P - Vector3.forward * 5));
		Make("Broadcaster0", P + Vector3.right * 400); Make("Broadcaster1", P - Vector3.right * 400);
		Add<TextMesh>("LandText"); O("PodMesh");
		Add<MeshRenderer>("PodCockpit").enabled = false;
		Add<Light>("THESpotlight"); Add<Light>("Spotlight2");
		for (int i = 0; i < 2; i++)
		{
			var f = Make("FloodSound" + i, Z, null, "Flood");
			Au(f).volume = 0; f.AddComponent<AudioLowPassFilter>(); f.AddComponent<SuitAudio>();
		}
		Make("FloodLight", Z, null, "SphereThing").AddComponent<Light>().enabled = false;
		var tr = Add<Terrain>("Terrain0"); var ts = tr.gameObject.AddComponent<TerrainStitch>();
		ts.thisTerrain = tr; ts.RightT = Add<Terrain>("Terrain1");
		var dr = O("Drone"); Au(dr);
		dr.AddComponent<PlayDrone>().sounds = Enumerable.Range(0, 9).Select(i => A("Drone" + i)).ToArray();
		Add<ScaryTrigger>("Scary");
		Make("Loose", Z, O("LooseParent")).AddComponent<RemoveParent>();

		// Prefabs.
		act.eyelidsopen = act.eyelidsopenwhite = Lid<EyeOpen>("EyelidsOpen");
		act.eyelidsclose = Lid<EyeClose>("EyelidsClose");
		act.eyelidsopenclose = Lid<EyeOpen>("EyelidsOpenClose");
		act.eyelidsopenclose.GetComponent<EyeOpen>().derp = 1;
		var tf = O("TextFlicker"); tf.AddComponent<GUIText>().text = "OXYGEN";
		var he = O("Helmet");
		var ne = Make("Needle", Z, he);
		ne.transform.localEulerAngles = new Vector3(270, 0, 0);
		var nr = ne.AddComponent<NeedleRotate>(); nr.rspeed = 10; nr.needle = R(ne); nr.theGame = game; nr.textFlicker = Pre(tf);
		act.helmet = Pre(he);
		var ev = O("EVAPod"); var pod = ev.AddComponent<Pod>();
		pod.controller = ev.AddComponent<CharacterController>(); Au(ev);
		pod.speed = 20; pod.landColors = new[] { Color.red, green }; pod.canLand = M("CanLand"); pod.cabinLight = M("CabinLight");
		pod.speedmeter = Make("Speedmeter", Z, ev).AddComponent<TextMesh>();
		pod.eyelids = act.eyelidsopen; pod.errorSound = act.errorSound; pod.click = act.audioClick;
		var po = Make("PodObject", Z, ev).AddComponent<PodObject>();
		po.other = new Transform[2]; po.dist = new float[2];
		Au(po.displayer = Make("Displayer", Z, po.gameObject));
		act.EVAPod = Pre(ev);
		act.airplane = O("Airplane"); act.airplane.AddComponent<MoveWhere>().speed = 3000; Pre(act.airplane);
		// The desert has its own listener and a way back where the artifact stood.
		var de = O("Desert");
		de.AddComponent<AudioListener>();
		var back = Make("ReturnPanel", artifact.transform.position, de, "Interact");
		back.AddComponent<BoxCollider>().size = S3;
		Au(back);
		act.desertThing = Pre(de);
		var bo = Make("Bolt", Z, null, "Bolt");
		bo.AddComponent<Rigidbody>(); bo.AddComponent<BoxCollider>().size = Vector3.one * .1f; Au(bo);
		var btt = bo.AddComponent<TriggerThis>(); btt.isBolt = true;
		btt.randAudio = Enumerable.Range(0, 4).Select(i => A("BoltHit" + i)).ToArray();
		tb.prefabBolt = Pre(bo);

		Engine.levels["Rabbit"] = () =>
		{
			GameObject L(string n, bool on = true) { var g = Make(n, Z, null, "Alien"); g.active = on; return g; }
			var r = L("Rabbit"); Au(r);
			var rb = r.AddComponent<Rabbit>();
			Au(rb.phone = L("Phone")); Au(rb.grayPhone = L("GrayPhone", false)); rb.grayIron = L("GrayIron");
			rb.gameTitle = L("GameTitle", false); Au(rb.rabbitHouse = L("RabbitHouse"));
			(rb.door = L("RabbitDoor")).AddComponent<Animation>().clip = "RabbitDoor";
			R(rb.entranceGray = L("EntranceGray")).enabled = false;
			R(rb.sitGray = L("SitGray")).enabled = false;
			R(rb.sitGray2 = L("SitGray2")).enabled = false;
			rb.hoverGray = L("HoverGray"); rb.flame = L("Flame");
			(rb.arealight = L("AreaLight")).AddComponent<Light>();
			rb.eyelidsClose = Lid<EyeClose>("EyelidsClose", "Alien");
			rb.eyelidsOpen = Lid<EyeOpen>("EyelidsOpen", "Alien");
			(rb.eyelidsOpenClose = Lid<EyeOpen>("EyelidsOpenClose", "Alien")).GetComponent<EyeOpen>().derp = 1;
			rb.clips = new[] { A("Walking"), A("Buzzer"), A("TitleMusic") };
			rb.endCount = 2; rb.winResW = 1024; rb.winResH = 768;
			var rp = Make("AlienLast", Z, r, "Alien").AddComponent<RemoveParent>(); rp.isAlien = rp.isLast = true;
		};
		Engine.levels["SlintEnd"] = () => { for (int i = 0; i < 3; i++) Make("Slint" + i, Z, null, "Slint"); };
	}

	static void Run(int n) { while (n-- > 0) Engine.Frame(); }
	static int Frames(string[] a, int i) => a.Length > i ? (int)Math.Round(float.Parse(a[i], CI) * 60) : 1;
	// s of 0: pressed and left held (with the next commands) until the next command for that input.
	static void Hold(System.Action on, System.Action off, int n) { on(); if (n == 0) return; Run(n); off(); Run(1); }
	static double W(double d) => Math.IEEERemainder(d, 360);
	// NAME or NAME#k: the k-th scene object of that name.
	static GameObject Find(string n)
	{
		int k = 1, h = n.LastIndexOf('#');
		if (h > 0 && int.TryParse(n.Substring(h + 1), out k)) n = n.Substring(0, h); else k = 1;
		return Engine.objects.Where(g => g != null && g.name == n).Skip(k - 1).FirstOrDefault();
	}
	static string F(object v) => v switch
	{
		null => "null",
		float f => (f + 0f).ToString("G4", CI),
		double d => (d + 0).ToString("G4", CI),
		IFormattable x when v.GetType().IsPrimitive => x.ToString(null, CI),
		Color c => $"({F(c.r)}, {F(c.g)}, {F(c.b)}, {F(c.a)})",
		Vector3 p => $"({F(p.x)}, {F(p.y)}, {F(p.z)})",
		Vector2 p => $"({F(p.x)}, {F(p.y)})",
		Object o => o ? o.name : "null",
		string t => t.Replace("\n", "\\n"),
		_ => v.ToString()
	};
	static bool Plain(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(Color) || t == typeof(Vector3) || t == typeof(Vector2) || typeof(Object).IsAssignableFrom(t);

	static string Show(GameObject g)
	{
		var t = g.transform;
		var s = $"{g.name}: active={g.active} tag={g.tag} position={F(t.position)} euler={F(t.eulerAngles)}";
		foreach (var c in g.GetComponentsInChildren<Component>().Where(c => c.gameObject == g && !(c is Transform)))
		{
			s += "\n" + c.GetType().Name + ":";
			foreach (var m in c.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance))
			{
				var dt = m.DeclaringType;
				if (dt == typeof(Object) || dt == typeof(Component) || dt == typeof(MonoBehaviour)) continue;
				var f = m as FieldInfo; var p = m as PropertyInfo;
				var mt = f?.FieldType ?? (p != null && p.CanRead && p.GetIndexParameters().Length == 0 ? p.PropertyType : null);
				if (mt == null || !Plain(mt)) continue;
				try { s += $" {m.Name}={F(f != null ? f.GetValue(c) : p.GetValue(c))}"; } catch { }
			}
		}
		return s;
	}

	public static string Command(string line)
	{
		var a = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0) return "";
		var rest = line.Trim().Substring(a[0].Length).Trim();
		switch (a[0])
		{
			case "look" when a.Length > 1:
				var go = Find(rest); var cam = Camera.main;
				if (go == null || cam == null) return go == null ? rest + ": not found" : "no camera";
				var ct = cam.transform; var d = go.transform.position - ct.position;
				double yaw = Math.Atan2(d.x, d.z) * 180 / Math.PI, pitch = Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * 180 / Math.PI;
				Input.axes["Mouse X"] = (float)W(yaw - ct.eulerAngles.y);
				Input.axes["Mouse Y"] = (float)(pitch + W(ct.eulerAngles.x));
				Run(1);
				Input.axes.Remove("Mouse X"); Input.axes.Remove("Mouse Y");
				Run(1);
				return "";
			case "key" when a.Length > 1:
				var k = (KeyCode)Enum.Parse(typeof(KeyCode), a[1], true);
				Hold(() => Input.keys.Add(k), () => Input.keys.Remove(k), Frames(a, 2));
				return "";
			case "button" when a.Length > 1:
				Hold(() => Input.buttons.Add(a[1]), () => Input.buttons.Remove(a[1]), Frames(a, 2));
				return "";
			case "mouse" when a.Length > 1:
				var mb = int.Parse(a[1]);
				Hold(() => Input.mouse.Add(mb), () => Input.mouse.Remove(mb), Frames(a, 2));
				return "";
			case "axis" when a.Length > 2:
				// Two-word names (Mouse X, Mouse Y): the value is the first number after the name.
				int v = float.TryParse(a[2], NumberStyles.Float, CI, out _) ? 2 : 3; var an = string.Join(" ", a, 1, v - 1);
				Hold(() => Input.axes[an] = float.Parse(a[v], CI), () => Input.axes.Remove(an), Frames(a, v + 1));
				return "";
			case "wait" when a.Length > 1:
				Run(Frames(a, 1));
				return "";
			case "show" when a.Length > 1:
				var g = Find(rest);
				return g == null ? rest + ": not found" : Show(g);
			case "show":
				return $"time={F(Time.time)} fog={F(RenderSettings.fogDensity)} ambient={F(RenderSettings.ambientLight)} listener={F(AudioListener.volume)} screen={Screen.width}x{Screen.height} fullScreen={Screen.fullScreen} lockCursor={Screen.lockCursor}\nactive: "
					+ string.Join(", ", Engine.objects.Where(o => o != null && o.active).Select(o => o.name));
		}
		return "usage: look NAME[#k] | key CODE [s] | button NAME [s] | mouse N [s] | axis NAME VALUE [s] | wait s | show [NAME]";
	}

	static void Main()
	{
		Start();
		string l;
		while (!Engine.quit && (l = Console.ReadLine()) != null)
		{
			var o = Command(l);
			if (o != "") Console.WriteLine(o);
		}
		if (Engine.quit) Console.WriteLine("quit");
	}
}
