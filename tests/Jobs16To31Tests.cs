using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class Jobs16To31Tests
{
	/// <summary>
	/// The game script reached through Play.Game; most assertions read its flags and object arrays.
	/// </summary>
	static Action G => Play.Game;
	static bool Walk => Play.Get<CharacterMotor>("Player").enabled;
	static Camera Cam => Play.Get<Camera>("Main Camera");
	static Transform Me => G.player.transform;
	/// <summary>
	/// FindGameObjectsWithTag skips inactive objects, so an empty result can mean the tagged
	/// objects are destroyed or only switched off.
	/// </summary>
	static GameObject[] Tag(string t) => GameObject.FindGameObjectsWithTag(t);
	/// <summary>
	/// Counts copies in Engine.objects, inactive ones included; a destroyed plane drops out only
	/// when Engine.Kill runs at the end of a frame, and prefabs taken out by Engine.Prefab are
	/// never counted.
	/// </summary>
	static int Planes => Engine.objects.Count(o => o.name == "Airplane(Clone)");

	[Fact]
	public void SphereDream()
	{
		Woke("BoltBox", "Axe", "SecretPanel", "SecretPanel");
		Play.Then("wait 4", "mouse 0 1.1");
		Assert.NotEmpty(Tag("Bolt"));
		Play.Press("TheSphere");
		Assert.False(G.childGroup[3].active || G.childGroup[9].active);
		Assert.True(G.childGroup[4].active && G.childGroup[7].active && G.childGroup[10].active);
		Assert.Empty(Tag("Bolt"));
		// Assert.Equal uses the struct's field-by-field Equals, not Color's tolerant ==, so the
		// colour must be exactly black.
		Assert.Equal(Color.black, G.randOff[3].noiseMat.color);
		Assert.Equal(1, G.endgameCount);
		Assert.False(G.randOff[3].enabled || On("TheSphere") || Play.Get<ThrowBolt>("Player").enabled);
		Assert.Equal(.0035f, Play.Get<EyeOpen>("EyelidsOpen(Clone)").colorDegen);
		// eulerAngles comes back in [0, 360) and rounded to four decimals, so a yaw a hair below
		// zero reads as 0 rather than 359.99, which this one-decimal check would reject.
		Assert.Equal(0, Me.eulerAngles.y, 1);
		Assert.Equal("PlanetsFall", G.planets.animation.playing);
		Assert.Equal(.5f, G.planets.animation["PlanetsFall"].speed);
		Assert.Equal(0, G.nurseAudio.volume);
		Play.Press("returnSphere");
		Assert.True(Play.Get<ThrowBolt>("Player").enabled);
		Assert.Equal(.5f, G.nurseAudio.volume);
		Assert.False(G.hasSphere);
		Play.Then("wait 2");
		Assert.True(G.hasSphere);
	}

	[Fact]
	public void ArtifactDream()
	{
		Woke("TheArtifact");
		Assert.False(G.randOff[2].enabled || On("TheArtifact") || Walk || Play.Get<AudioListener>("Main Camera").enabled);
		// Reset leaves fog at 0, so .009 here must have been set by game code.
		Assert.Equal(.009f, RenderSettings.fogDensity);
		Assert.All(G.emptyProps.Take(5), p => Assert.NotNull(p.rigidbody));
		Assert.False(Play.Get<RotateRound>("PropOrbit0").enabled);
		Assert.True(On("_Desert"));
		Play.Then("wait 1");
		Assert.False(G.emptyProps[4].active || On("MapLight"));
		Assert.True(G.emptyProps[6].active && On("Airplane(Clone)"));
		Assert.Equal(1, G.endgameCount);
		Play.Then("wait 2");
		Assert.True(G.hasArt && Play.Get<AudioListener>("_Desert").enabled);
		Play.Then("button Action", "wait 2.1");
		Assert.True(Walk && On("MapLight"));
		// An exact Vector3 comparison: every component must equal the float literal exactly.
		Assert.Equal(new Vector3(-15, 1.648f, 7.9f), Me.position);
	}

	[Fact]
	public void GrayDreamPlaysRabbitAndComesBack()
	{
		Woke("GrayButt");
		Assert.Equal(Color.white, G.grayColor.color);
		Play.Then("wait 0.3", "key Escape");
		Assert.False(Walk || G.quiTText.active);
		Assert.True(On("EyelidsClose(Clone)"));
		Play.Then("wait 2.5");
		var r = Play.Get<Rabbit>("Rabbit");
		Assert.False(Cam.enabled || Play.Get<AudioListener>("Main Camera").enabled);
		Assert.True(On("Airplane(Clone)") && r.gameTitle.active);
		Play.Then("wait 2");
		Assert.False(On("GrayTube") || On("GrayButt"));
		Play.Then("wait 93");
		Assert.Equal(r.endCount + 1, r.theCount);
		Assert.True(Cam.enabled && Walk);
		Assert.Empty(Tag("Alien"));
		Assert.False(On("EyelidsClose(Clone)"));
	}

	[Fact]
	public void HeadDream()
	{
		Woke("TheHead");
		Assert.Equal(1, G.endgameCount);
		Assert.False(G.randOff[1].enabled || Walk);
		Play.Then("wait 2.6");
		Assert.False(Cam.enabled || On("TheHead"));
		Assert.Equal(3, Tag("Slint").Length);
		// Reset gives black ambient light, so .15 red here and 0 later show the dream raising it
		// and putting it back.
		Assert.Equal(.15f, RenderSettings.ambientLight.r);
		Play.Then("wait 16");
		Assert.True(Cam.enabled && Walk && On("Airplane(Clone)"));
		Assert.Equal(0, RenderSettings.ambientLight.r);
		Assert.Empty(Tag("Slint"));
		Assert.False(G.hasHead);
		Play.Then("wait 2");
		Assert.True(G.hasHead);
	}

	[Fact]
	public void TvDream()
	{
		Woke("Tater", "Tater#2", "Tater#2");
		Assert.False(On("TheTV"));
		Play.Press("DeusEx");
		Play.Then("wait 0.3");
		Assert.True(On("DeusDoor") && On("TheTV"));
		Assert.Equal("Untagged", GameObject.Find("DeusEx").tag);
		Play.Press("TheTV");
		Assert.False(G.randOff[0].enabled || On("TheTV") || G.emitters.active || Walk);
		Assert.False(Play.Get<AudioSource>("Reactor").isPlaying || Play.Get<RotateRound>("Reactor").enabled);
		Assert.Equal(1, G.endgameCount);
		// Angles wrap into [0, 360), so a turn to -145 degrees also reads as 215 here.
		Assert.Equal(215, Me.eulerAngles.y, 1);
		Assert.Equal(70, Cam.fov);
		Play.Then("wait 12.1");
		Assert.True(Walk);
		Assert.Equal(0, Me.eulerAngles.y, 1);
		Play.Then("wait 2");
		Assert.True(G.hasTV);
	}

	[Fact]
	public void Levers()
	{
		Woke();
		Assert.False(On("LeverPlacer") || On("TheLever"));
		Play.Press("LeverProp");
		Assert.True(On("LeverPlacer") && G.cameraItem[8].active);
		Assert.False(On("TheLever"));
		Play.Press("LeverPlacer");
		Assert.True(On("TheLever"));
		Assert.False(G.cameraItem[8].active);
		Play.Press("TheLever");
		Assert.Equal("TheLever", Play.Get<Animation>("TheLever").playing);
		Assert.Equal("Untagged", GameObject.Find("TheLever").tag);
		Play.Then("wait 0.5");
		Assert.True(On("Circus") && Play.Get<Light>("FloodLight").enabled);
		Assert.Equal(Color.white, G.floodMat.color);
		Assert.All(Tag("Flood"), f => Assert.Equal(.5f, f.audio.volume));
		Play.Press("FuseDoor");
		Assert.Equal("Fuse", Play.Get<Animation>("Fuse").playing);
		Assert.Equal("Untagged", GameObject.Find("FuseDoor").tag);
	}

	[Fact]
	public void PressDuringTheLeverWaitLeavesTheCircusItsLever()
	{
		Woke("LeverProp", "LeverPlacer", "TheLever", "RadioisOff");
		Play.Then("wait 1");
		Assert.True(On("Circus") && !G.busy);
		Assert.Equal(0, G.timesRadioStarted);
	}

	[Fact]
	public void ReactorDials()
	{
		Woke("Tater", "Tater#2");
		var a = Play.Get<Tater>("Tater"); var b = a.other;
		Assert.Equal(a.colors[1], a.theMaterial.color);
		Assert.Equal(a.colors[0], b.theMaterial.color);
		Assert.Equal(a.colors[0], a.dosMaterial.color);
		Assert.False(On("MaskHolder"));
		Play.Press("Tater#2");
		// Here == is Color's own operator, which accepts a summed difference under 1e-5, unlike
		// the exact Assert.Equal checks above.
		Assert.True(a.dosMaterial.color == a.colors[1] && Play.Get<RotateRound>("Reactor").enabled && Play.Get<AudioSource>("Reactor").isPlaying && On("MaskHolder"));
		// 285 is -75 degrees written in the [0, 360) range that eulerAngles gives.
		Assert.Equal(285, a.buttonMask.transform.eulerAngles.x, 1);
		Assert.Equal("Untagged", b.tag);
	}

	[Fact]
	public void Keypad()
	{
		Woke("numpad");
		// p follows the order of Engine.objects, so p[1] is the second object named numpad.
		var p = Engine.objects.Where(o => o.name == "numpad").Select(o => o.GetComponent<PadButton>()).ToArray();
		Assert.Equal(Color.white, p[0].renderer.material.color);
		Play.Then("wait 0.1");
		Assert.True(p[0].isReady);
		Play.Press("numpad#2", "numpad#2");
		Play.Press(Enumerable.Repeat("numpad", 9).ToArray());
		Play.Then("wait 0.1");
		Assert.Equal("2", p[1].gText.text);
		Assert.True(p[1].isReady);
		Assert.Equal("0", p[0].gText.text);
		Assert.False(p[0].isReady);
	}

	[Fact]
	public void OxygenNeedleKills()
	{
		Woke("SuitOn");
		Play.Then("wait 28.1");
		Assert.True(On("TextFlicker(Clone)"));
		Play.Then("wait 8.5");
		Assert.False(Play.Get<NeedleRotate>("Needle").enabled || Walk || On("TextFlicker(Clone)"));
		Assert.True(Cam.rigidbody && Cam.GetComponent<CapsuleCollider>() && Cam.transform.position.y < 2);
		// Reset sets the listener volume to 1, so 0 shows the death muted it.
		Assert.Equal(0, AudioListener.volume);
		Assert.True(On("EyelidsClose(Clone)"));
	}

	[Fact]
	public void PodSeatsAndLands()
	{
		Woke("PodProp");
		var p = Play.Get<Pod>("EVAPod(Clone)");
		Assert.False(On("PodProp") || Walk);
		Assert.True(On("DosGhost") && On("Airplane(Clone)") && Play.Get<MouseLookProper>("Player").enabled);
		Assert.Equal(p.transform, Me.parent);
		Assert.Equal(p.landColors[1], p.canLand.color);
		Assert.Equal("E", Play.Get<TextMesh>("LandText").text);
		Play.Then("mouse 1");
		Assert.Equal(45, Cam.fov);
		Play.Then("mouse 0", "key E", "wait 0.3");
		Assert.False(On("EVAPod(Clone)") || Play.Get<Light>("Spotlight2").enabled || G.busy);
		Assert.True(Walk && On("PodProp"));
		// The prop must end exactly where the pod was, compared field by field.
		Assert.Equal(p.transform.position, GameObject.Find("PodProp").transform.position);
		Assert.Equal(.65f, Play.Get<EyeOpen>("EyelidsOpen(Clone)").derp);
		Woke("PodProp");
		var seat = Me.position;
		Play.Then("key Escape", "key N", "axis Vertical 1 1");
		Assert.Equal(seat, Me.position);
	}

	[Fact]
	public void PlaneCrossesAndClearsTheFlag()
	{
		Woke("Button2#2");
		var m = Play.Get<MoveWhere>("Airplane(Clone)");
		Assert.Equal(4000, m.transform.position.y);
		Assert.True(m.transform.position.z < 11111 && G.hasPlane);
		Play.Then("wait 14");
		// m turns false through Object's bool conversion once Engine.Kill marks the plane's
		// components destroyed, even though the variable still holds the reference.
		Assert.False(m || G.hasPlane);
	}

	[Fact]
	public void Boom()
	{
		Woke("Boom");
		var r = Play.Get<Rigidbody>("DoorPiece0");
		// Precision 0 rounds to whole units; gravity alone would change the speed by only about
		// 4.9 in half a second (9.81 × 0.5), so the rise to 1200 must come from game code.
		Assert.Equal(600, r.velocity.y, 0);
		Play.Then("wait 0.5");
		Assert.Equal(1200, r.velocity.y, 0);
		Assert.All(Tag("DoorPiece1"), d => Assert.Equal(18, d.layer));
	}

	[Fact]
	public void EndingShowsTheJuggThenUpRises()
	{
		Woke("Floppy", "Console", "TheSphere", "returnSphere", "DeusEx");
		Play.Then("wait 0.3");
		Play.Press("TheTV");
		Play.Then("wait 12.1");
		Play.Press("TheHead");
		Play.Then("wait 18.6");
		Play.Press("TheArtifact");
		Play.Then("wait 2.9");
		Assert.False(G.theJugg.active);
		Play.Then("wait 0.2");
		Assert.True(G.theJugg.active);
		Play.Then("button Action", "wait 2.1", "axis Mouse Y 10", "axis Horizontal 1 1.5");
		Assert.True(G.busy && G.isFloating);
		Assert.False(Walk);
		var y = Me.position.y;
		Play.Then("wait 7.4");
		// 14.8 over 7.4 seconds is a climb of 2 units a second.
		Assert.Equal(y + 14.8f, Me.position.y, 1);
		Assert.True(On("EndEyes"));
		// 350 is -10 degrees in the [0, 360) form.
		Assert.Equal(350, Cam.transform.localEulerAngles.x, 1);
		Play.Then("wait 3");
		Assert.Equal(0, Cam.transform.localEulerAngles.x, 1);
	}

	[Fact]
	public void KeysTabEscapeNoYes()
	{
		Play.Run("wait 14", "key Tab 0", "wait 0.1");
		Assert.True(G.itemCamera.camera.enabled);
		Play.Then("key Tab", "key Escape");
		Assert.False(G.itemCamera.camera.enabled || Walk || G.crosshair.enabled);
		Assert.True(G.quiTText.active && Play.Get<BlurEffect>("Main Camera").enabled && Play.Get<GrayscaleEffect>("Main Camera").enabled);
		Play.Then("key N");
		Assert.False(G.quiTText.active || Play.Get<BlurEffect>("Main Camera").enabled);
		Assert.True(Walk);
		Play.Then("key Escape", "key Y");
		// Reset sets Engine.quit to false, so true here means the Y answer asked the engine to
		// quit.
		Assert.True(Engine.quit);
	}

	[Fact]
	public void WalkLookAndFootsteps()
	{
		Play.Run("wait 14", "axis Vertical 1 1");
		Assert.Equal(-12, Me.position.x, 1);
		var a = Play.Get<AudioSource>("Player");
		Assert.True(a.isPlaying);
		Assert.Equal(.03f, a.volume);
		Play.Then("axis Mouse X 30", "axis Mouse Y 10");
		Assert.Equal(120, Me.eulerAngles.y, 1);
		Assert.Equal(10, Play.Get<MouseLook>("Main Camera").rotationY);
	}

	[Fact]
	public void Scenery()
	{
		Play.Run("wait 1");
		var n = G.randOff[0].noiseMat; var o = n.mainTextureOffset;
		var e = G.emptyProps[0].transform.position;
		var d = Play.Get<PlayDrone>("Drone");
		Assert.Equal(Color.black, G.randOff[3].noiseMat.color);
		Assert.Null(GameObject.Find("Loose").transform.parent);
		var t = Play.Get<Terrain>("Terrain0");
		Assert.True(t.flushed && t.right.name == "Terrain1");
		// Reset empties Shader.globals, so the 15 must have been set by game code within the first
		// second.
		Assert.Equal(15f, Shader.globals["pixWidth"]);
		Assert.Equal(20, G.planets.transform.eulerAngles.y, 0);
		Assert.True(d.audio.isPlaying);
		Play.Then("wait 15");
		Assert.NotEqual(o.x, n.mainTextureOffset.x);
		Assert.NotEqual(e, G.emptyProps[0].transform.position);
		// The prop's distance from PropOrbit0 must be 1 to three decimals: it keeps a radius of
		// one while it moves.
		Assert.Equal(1, (G.emptyProps[0].transform.position - GameObject.Find("PropOrbit0").transform.position).magnitude, 3);
		Assert.Contains(d.audio.clip, d.sounds);
		Play.Run("wait 14");
		Play.Press("GrayButt");
		Play.Then("wait 2.8");
		var l = GameObject.Find("AlienLast").transform;
		Assert.Null(l.parent);
		Assert.Equal(90, l.eulerAngles.y, 1);
	}

	[Fact]
	public void EndingNeedsAllFourFlagsAndTheFloppy()
	{
		Play.Run("wait 14");
		// Setting the four flags directly skips the dreams that would set them.
		G.hasArt = G.hasSphere = G.hasHead = G.hasTV = true;
		Play.Then("wait 0.1");
		Assert.False(G.theJugg.active || G.consoleTextures[0].active);
		Play.Press("Floppy", "Console");
		Assert.True(G.theJugg.active);
		Assert.All(G.consoleTextures, t => Assert.True(t.active));
	}

	[Fact]
	public void NeedleWarnsOnceAndResetsWhenItsParentGoesOff()
	{
		Woke("SuitOn");
		Play.Then("wait 28.1", "wait 1");
		// Engine.objects includes inactive copies, so exactly one TextFlicker, active or not, may
		// exist after the extra second.
		Assert.Equal(1, Engine.objects.Count(o => o.name == "TextFlicker(Clone)"));
		Play.Press("GrayButt");
		Play.Then("wait 2.8");
		var n = Play.Get<NeedleRotate>("Needle");
		// An exact Vector3 check, workable because eulerAngles rounds to four decimals and wraps
		// into [0, 360).
		Assert.Equal(new Vector3(270, 0, 0), n.transform.localEulerAngles);
		Assert.False(n.needle.enabled || On("TextFlicker(Clone)"));
	}

	[Fact]
	public void OnePlaneAtATime()
	{
		Woke("SuitOn");
		Play.Then("wait 1.2");
		Play.Press("AButton");
		// 0.3833 s is 23 frames at 60 Hz and 0.0167 s about one, so the plane count is read frame
		// by frame around the Action press.
		Play.Then("wait 0.3833", "look CrossGhost", "button Action 0", "wait 0.0167");
		Assert.Equal(2, Planes);
		Play.Then("wait 0.0167", "button Action");
		Assert.Equal(1, Planes);
		Play.Then("wait 1");
		Play.Press("Button2#2");
		Assert.Equal(1, Planes);
	}

	[Fact]
	public void PodCapsSpeedAndHeightAndErrsAwayFromGround()
	{
		Woke("PodProp");
		var p = Play.Get<Pod>("EVAPod(Clone)");
		Play.Then("key W 3");
		Assert.Equal(2, p.forwardSpeed);
		// A top speed of 2 shows on the meter as "20".
		Assert.Equal("20", p.speedmeter.text);
		Play.Then("key E");
		Assert.Equal(Color.white, p.canLand.color);
		Assert.Equal(p.errorSound, p.audio.oneShot);
		Play.Then("key S 2", "axis Turn 90", "axis Fly 1 101");
		Assert.Equal(0, p.forwardSpeed);
		Assert.Equal(90, p.transform.eulerAngles.y, 1);
		Assert.InRange(p.transform.position.y, 1990, 2000);
		Assert.True(On("EVAPod(Clone)"));
	}

	[Fact]
	public void PodDisplayFlashesNearABroadcaster()
	{
		Woke("PodProp");
		var d = Play.Get<PodObject>("PodObject");
		Assert.False(d.isNear);
		Play.Then("axis Horizontal2 1 4");
		Assert.True(d.isNear && d.displayer.audio.isPlaying);
	}

	[Fact]
	public void F5TogglesOneBranchPerPress()
	{
		Woke("GrayButt");
		Play.Then("wait 2.8", "key F5");
		// Screen changes wait in Screen.next until the end of Engine.Frame, so they are read after
		// the key's frame; Reset's width is 1280, so 1920 and then 1024 show each press took a
		// single branch.
		Assert.True(Screen.fullScreen);
		Assert.Equal(1920, Screen.width);
		Play.Then("key F5");
		Assert.False(Screen.fullScreen);
		Assert.Equal(1024, Screen.width);
	}
}
