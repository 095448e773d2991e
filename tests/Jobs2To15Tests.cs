/*
 * Each test builds a fresh world with Play.Run or Play.Woke and then drives it with command
 * strings, through Then and Press. It then checks scene objects, components and fields of the
 * Action component on _Game. The helpers look objects up again on every call, so each value they
 * return comes from the current world. Play turns off test parallelization because all the tests
 * share one world.
 */
using UnityEngine;
using Xunit;
using static Play;

// Jobs 2-15 of jobs.md, played after the wake-up.
public class Jobs2To15Tests
{
	/// <summary>
	/// This is re-read on each access, so it never keeps hold of an Action from an earlier world.
	/// </summary>
	static Action G => Play.Game;
	/// <summary>
	/// This searches Engine.objects by exact name and takes the first match. First throws if no
	/// object has that name.
	/// </summary>
	static T Get<T>(string n) where T : class => Play.Get<T>(n);
	static AudioSource Au(string n) => Get<AudioSource>(n);
	static CharacterMotor Motor => Get<CharacterMotor>("Player");
	static bool Prompt => Get<GUIText>("InteractText").enabled;
	/// <summary>
	/// The commands run in order before the check, so only the prompt state after the last command
	/// counts. Earlier looks only set things up.
	/// </summary>
	static bool PromptAt(params string[] l) { Play.Then(l); return Prompt; }

	[Fact]
	public void J02LookPrompt()
	{
		Woke();
		Assert.True(PromptAt("look Tank"));
		Assert.False(PromptAt("look Console"));
		// The second look replaces the first, so the prompt follows Broadcaster0, not Tank.
		Assert.False(PromptAt("look Tank", "look Broadcaster0"));
		// With || the second look runs only if the first returns false, and both must be false for
		// the test to pass.
		Assert.False(PromptAt("look Shelf") || PromptAt("look SuitOn#2"));
		Assert.False(PromptAt("look Tank", "axis Vertical -1 0.5", "look Tank"));
		// With no look in between, the look target from the line above still applies, so only the
		// Z key and the wait bring the prompt back.
		Assert.True(PromptAt("key Z 0", "wait 0.1"));
	}

	[Fact]
	public void J03CarryAndShelve()
	{
		Woke("Item1", "Item3");
		Assert.False(On("Item1") || On("Books") || On("Item3"));
		// Item1 and Item3 map to indices 0 and 2: CameraItem0 and CameraItem2 are shown, and
		// itemsOnHand[2] is set.
		Assert.True(G.itemsOnHand[2] && On("CameraItem0") && On("CameraItem2"));
		Assert.True(On("tabText") && G.itemsOnHand[0]);
		Play.Then("key Tab");
		Assert.False(On("tabText"));
		// The shelf takes index 0, which is Item1. So ShelfItem0 appears, CameraItem0 goes, and
		// both counters reach 1.
		Play.Press("Shelf");
		Assert.True(On("ShelfItem0") && !On("CameraItem0") && !G.itemsOnHand[0]);
		Assert.Equal((1, 1), (G.itemsOnShelf, G.endgameCount));
	}

	[Fact]
	public void J04CookAndEat()
	{
		Woke("Cook");
		// Straight after the press the cooker is busy and its light shows colorz[1]. After 2 s it
		// returns to colorz[0].
		Assert.True(G.busy && G.cookLight.color == G.colorz[1]);
		Assert.Equal("Click", Au("Cook").oneShot.name);
		Play.Then("wait 2");
		Assert.True(G.cookLight.color == G.colorz[0] && Au("Cook").isPlaying && On("Food"));
		Assert.False(PromptAt("wait 0.5", "look Cook") || G.busy);
		Play.Press("Cook");
		// A second cook still leaves exactly one Food object, which Assert.Single checks with its
		// predicate.
		Play.Then("wait 2.6");
		Assert.Single(Engine.objects, o => o.name == "Food");
		Play.Press("Food");
		Assert.False(Motor.enabled);
		// Eating untags Food and locks movement. The motor comes back after 3.1 s, once Food is
		// gone.
		Assert.True(Au("Food").isPlaying && GameObject.Find("Food").tag == "Untagged");
		Play.Then("wait 3.1");
		Assert.False(On("Food"));
		Assert.True(Motor.enabled);
	}

	[Fact]
	public void J05SuitOnAndOff()
	{
		Woke("SuitOn");
		Assert.True(Get<GUITexture>("_Game").enabled && !Get<ButtonDoor>("SuitOn").hasSuit);
		Play.Then("wait 1.1");
		Assert.True(G.isWearingSuit && On("Helmet(Clone)") && !On("SuitRack") && !Au("_Game").isPlaying);
		// The tuple compares exact floats: footstep volume 0.095 and pitch 0.8 while suited,
		// against 0.03 after the suit comes off.
		Assert.Equal((0.095f, 0.8f), (Get<Footsteps>("Player").vol, Au("Player").pitch));
		Assert.True(Get<Fisheye>("Main Camera").enabled && Get<ScreenOverlay>("Main Camera").enabled);
		var lp = Get<AudioLowPassFilter>("FloodSound1");
		Assert.True(lp.enabled && lp.cutoffFrequency == 3500);
		Play.Press("Cook");
		// J04 shows that eating untags Food, so here Food still tagged Interact means eating did
		// nothing while the suit is worn.
		Play.Then("wait 2.6", "look Food", "button Action", "wait 3.1");
		Assert.Equal("Interact", GameObject.Find("Food").tag);
		Play.Then("look SuitOn", "button Action", "wait 1.1");
		Assert.False(G.isWearingSuit || On("Helmet(Clone)") || Get<Fisheye>("Main Camera").enabled);
		Assert.True(!lp.enabled && On("SuitRack") && Au("_Game").isPlaying && Get<ButtonDoor>("SuitOn").hasSuit);
		Assert.Equal(0.03f, Get<Footsteps>("Player").vol);
	}

	[Fact]
	public void J06DoorButtons()
	{
		Woke("Button");
		Assert.True(Get<Renderer>("Button").material.color == G.colorz[0]);
		Assert.Equal("Success", Au("Button").clip.name);
		Play.Then("wait 0.5");
		// At 0.5 s Door1's mesh collider and the button's collider are both off. After another 4.3
		// s both are on again.
		Assert.False(Get<MeshCollider>("Door1Mesh").enabled || Get<Collider>("Button").enabled);
		Assert.True(Au("Door1").isPlaying && Get<Animation>("Door1").isPlaying);
		Play.Then("wait 4.3");
		Assert.True(Get<MeshCollider>("Door1Mesh").enabled && Get<Collider>("Button").enabled);
		Play.Press("Button2");
		Play.Then("wait 0.5");
		Assert.Equal(("Untagged", "Door2"), (GameObject.Find("Button2").tag, Get<Animation>("Door2").playing));
		Play.Press("Button2#2");
		// Then returns the joined output of its commands, so the text printed by show is searched
		// for clip=Error.
		Assert.Contains("clip=Error", Play.Then("show Button2#2"));
		Assert.True(On("Airplane(Clone)"));
		Play.Then("wait 0.5", "look FourthButton2", "button Action", "wait 0.5");
		Assert.Equal("Door5", Get<Animation>("Door5").playing);
		Assert.False(On("DosGhost"));
	}

	[Fact]
	public void J07Radio()
	{
		// Woke presses RadioisOff, which starts the radio. Pressing RadioisOn then stops it and
		// removes that object.
		Woke("RadioisOff");
		Assert.True(Au("RadioisOn").isPlaying);
		Play.Press("RadioisOn");
		Assert.False(Au("RadioisOff").isPlaying || On("RadioisOn"));
		Assert.Equal(1, G.timesRadioStarted);
	}

	[Fact]
	public void J08SmallProps()
	{
		Woke("Faucet");
		Assert.True(Get<ParticleEmitter>("Water").emit && Au("Faucet").isPlaying);
		Assert.Equal(0.5f, Au("Faucet").volume);
		Play.Press("Faucet", "Lamp");
		Assert.False(Get<ParticleEmitter>("Water").emit || On("LampLight"));
		Assert.Equal(0f, Au("Faucet").volume);
		Play.Press("Lamp", "Drawer");
		Assert.True(On("LampLight") && Au("Lamp").isPlaying && G.busy);
		Assert.Equal("DrawerOpen", Get<Animation>("Drawer").playing);
		// The 1 s waits let the busy state clear. The busy test shows that a quick second Drawer
		// press is ignored.
		Play.Then("wait 1");
		Play.Press("Drawer");
		Assert.Equal("DrawerClose", Get<Animation>("Drawer").playing);
		Play.Then("wait 1");
		Play.Press("Cup");
		// The cup's velocity must match twice the camera's forward vector, within 0.01.
		Assert.True((Get<Rigidbody>("Cup").velocity - Camera.main.transform.forward * 2).magnitude < 0.01f);
		Play.Press("Tank");
		Assert.True(Au("Tank").isPlaying);
	}

	[Fact]
	public void J09AlarmClock()
	{
		Woke();
		Assert.True(Au("Alarm").isPlaying);
		Play.Press("AlarmClock");
		Assert.False(Au("Alarm").isPlaying || Get<Renderer>("AlarmText").enabled);
		Assert.True(Au("AlarmClock").isPlaying);
		Assert.Equal("Untagged", GameObject.Find("AlarmClock").tag);
	}

	[Fact]
	public void J10Computer()
	{
		Woke("Computer");
		Play.Then("wait 0.4");
		// At 0.4 s the displayed text is only a prefix of containerText, which already holds the
		// full output.
		Assert.Equal("C:\\>\neject\n", G.compText.displayText.text);
		Assert.Equal("C:\\>\neject\nHOLD TAB FOR MORE INFORMATION\nC:\\>\n", G.compText.containerText);
		Assert.Equal("ComputerDoor", Get<Animation>("ComputerDoor").playing);
		Assert.True(On("ComputerDoor") && On("Computer") && Au("Computer").isPlaying && G.busy);
		Play.Then("wait 0.5");
		// By 0.9 s the Computer object is gone and busy has cleared.
		Assert.False(On("Computer") || G.busy);
	}

	[Fact]
	public void J11FloppyAndConsole()
	{
		Woke("Console");
		Assert.False(On("FloppyIn"));
		Play.Press("Floppy");
		Assert.True(On("CameraItem4") && On("tabText") && !On("Floppy"));
		// Console is checked while it is still tagged Interact. Inserting the floppy untags it.
		Assert.Equal("Interact", GameObject.Find("Console").tag);
		Play.Press("Console");
		Assert.True(On("FloppyIn") && !On("CameraItem4") && Au("Console").isPlaying);
		Assert.Equal(("Untagged", 1), (GameObject.Find("Console").tag, G.endgameCount));
		Assert.All(G.console, m => Assert.True(m.color == Color.white));
		Play.Press("returnSphere");
		// After the returnSphere press and a 2.1 s wait, ConsoleTexture1 has replaced
		// ConsoleTexture0.
		Play.Then("wait 2.1");
		Assert.True(On("ConsoleTexture1") && !On("ConsoleTexture0"));
	}

	[Fact]
	public void J12Ghost()
	{
		Woke("Communicator");
		Assert.False(On("GhostDisplay"));
		Assert.Equal("Click", Au("Communicator").oneShot.name);
		Play.Press("Communicator", "CrossGhost");
		Assert.True(G.hasGhost && On("GhostBed") && On("CameraItem7") && On("Airplane(Clone)"));
		Assert.False(On("GhostDisplay") || On("GhostDoor") || On("CrossGhost"));
		// The material is captured once, so the next two presses must change this same instance:
		// gray while playing, black when stopped.
		var noise = Get<RandomOffset>("Communicator").noiseMat;
		Play.Press("Communicator");
		Assert.True(noise.color == Color.gray && Au("Communicator").isPlaying);
		Play.Press("Communicator");
		Assert.True(noise.color == Color.black && !Au("Communicator").isPlaying);
		Play.Press("GhostBed");
		Assert.True(On("TheGhostShown") && !On("GhostBed") && !On("CameraItem7"));
		Assert.Equal(1, G.endgameCount);
	}

	[Fact]
	public void J13AxeAndSecretArea()
	{
		Woke("Axe");
		Assert.Equal("Interact", G.secret.tag);
		Assert.True(On("CameraItem5"));
		// With the axe held, the panel turns CameraItem5 into AxeProp.
		Play.Press("SecretPanel");
		Assert.True(On("AxeProp") && Au("AxeProp").isPlaying && !On("CameraItem5"));
		Play.Press("BoltBox", "SecretPanel");
		Assert.False(Motor.enabled);
		// After 3.5 s the player is through: skybox off, collider radius 0.5, and nurse audio at
		// 0.5 volume.
		Play.Then("wait 3.5");
		Assert.False(Get<Skybox>("Main Camera").enabled || Prompt);
		Assert.Equal((0.5f, 0.5f), (Get<CharacterController>("Player").radius, G.nurseAudio.volume));
		Assert.True(On("EyelidsOpen(Clone)") && On("mouseText") && Get<ThrowBolt>("Player").enabled && Motor.enabled);
		Play.Then("mouse 0");
		Assert.False(On("mouseText"));
		Play.Press("ReturnPanel");
		Assert.False(Motor.enabled || Get<ThrowBolt>("Player").enabled);
		// Precision 2 compares the yaw to 90 at two decimal places.
		Assert.Equal(90, GameObject.Find("Player").transform.eulerAngles.y, 2);
		Play.Then("wait 2");
		Assert.True(Get<Skybox>("Main Camera").enabled && Motor.enabled);
		// Returning undoes the change: radius back to 0.1 and nurse audio muted.
		Assert.Equal((0.1f, 0f), (Get<CharacterController>("Player").radius, G.nurseAudio.volume));
		Play.Then("wait 3");
		Assert.Equal("Group10", G.childGroup[10].animation.playing);
	}

	[Fact]
	public void J14Bolts()
	{
		// The first SecretPanel press uses the axe and the second one enters, as in J13.
		Woke("BoltBox", "Axe", "SecretPanel", "SecretPanel");
		Assert.True(G.hasBolts && On("CameraItem6"));
		Play.Then("wait 3.6", "look ReturnPlayer", "mouse 0", "wait 0.25");
		var bolt = GameObject.Find("Bolt(Clone)");
		Assert.Equal("BoltHolder", bolt.transform.parent.name);
		Assert.True(bolt.rigidbody.velocity.x > 19);
		Assert.True(Get<Renderer>("HiddenMesh").enabled);
		Play.Then("wait 0.3");
		Assert.False(Get<Renderer>("HiddenMesh").enabled);
		Play.Then("mouse 0 1");
		// After this mouse command, three objects carry the Bolt tag.
		Assert.Equal(3, GameObject.FindGameObjectsWithTag("Bolt").Length);
		Play.Then("wait 1");
		// About 1.55 s after the throw, the bolt's rigidbody and collider are gone, so both test
		// false.
		Assert.False(bolt.rigidbody || bolt.collider);
		Play.Then("wait 34");
		// After 34 s more the bolt object itself tests false.
		Assert.False(bolt);
	}

	[Fact]
	public void J15Triggers()
	{
		// Run is used instead of Woke, so nothing gets pressed. Walking toward ReturnPlayer for
		// 1.5 s sets forward speed to 1 and turns the blur on.
		Play.Run("wait 14", "look ReturnPlayer", "axis Vertical 1 1.5");
		var m = Motor.movement;
		Assert.Equal(1f, m.maxForwardSpeed);
		Assert.True(G.theblur.enabled);
		Play.Then("wait 5.3");
		Assert.False(G.theblur.enabled);
		// After 5.3 s the blur is off and iterations, sideways speed and backward speed all equal
		// 3.
		Assert.Equal((3f, 3f, 3f), (G.theblur.iterations, m.maxSidewaysSpeed, m.maxBackwardsSpeed));
		Play.Then("look Centre", "axis Vertical 1 2");
		Assert.False(On("Centre") || Motor.enabled);
		// A new world is started. Walking into Up for 1.6 s leaves the player floating above y
		// 3.5.
		Play.Run("wait 14", "look Up", "axis Vertical 1 1.6", "wait 1");
		Assert.True(G.isFloating && GameObject.Find("Player").transform.position.y > 3.5f);
	}

	[Fact]
	public void ReturnPlayerRunsOneSequenceAtATime()
	{
		// The player walks back and forth across ReturnPlayer several times, which could start the
		// sequence again while it is still running.
		Play.Run("wait 14", "look ReturnPlayer", "axis Vertical 1 1.5", "axis Vertical -1 1", "axis Vertical 1 1", "axis Vertical -1 1", "axis Vertical 1 1");
		// 480 frames of 0.0167 s cover about 8 s. In every frame the blur must be either on or
		// finished at 3 iterations.
		for (int i = 0; i < 480; i++)
		{
			Play.Then("wait 0.0167");
			Assert.True(G.theblur.enabled || G.theblur.iterations == 3);
		}
	}

	[Fact]
	public void BoltThrownIntoUpRaisesNothing()
	{
		var log = new System.IO.StringWriter();
		// Console output is captured so that any exception text printed during the throw can be
		// searched for.
		System.Console.SetOut(log);
		Woke("BoltBox", "Axe", "SecretPanel", "SecretPanel");
		Play.Then("wait 3.6", "look Up", "mouse 0", "wait 0.5");
		Assert.DoesNotContain("Exception", log.ToString());
		Assert.False(G.isFloating);
	}

	[Fact]
	public void BusyAndButtonBusyBlockSecondPresses()
	{
		// The second Drawer press and the Tank press fall inside the first one's busy time, so the
		// drawer stays open and the tank stays silent.
		Woke("Drawer", "Drawer", "Tank");
		Assert.Equal("DrawerOpen", Get<Animation>("Drawer").playing);
		Assert.False(Au("Tank").isPlaying);
		Play.Then("wait 1");
		// Pressed right after Button, FourthButton does not start Door4 and AButton's collider
		// stays on. After 4.3 s a new press works.
		Play.Press("Button", "FourthButton", "AButton");
		Play.Then("wait 0.5");
		Assert.Null(Get<Animation>("Door4").playing);
		Assert.True(Get<Collider>("AButton").enabled);
		Play.Then("wait 4.3");
		Play.Press("FourthButton");
		Play.Then("wait 0.5");
		Assert.Equal("Door4", Get<Animation>("Door4").playing);
	}

	[Fact]
	public void AirlockNeedsTheSuitAndLocksButton()
	{
		Woke();
		Play.Then("look AButton", "button Action", "wait 1");
		// Without the suit AButton plays Error and the airlock does not move.
		Assert.True(Au("AButton").clip.name == "Error" && Get<Animation>("Airlock").playing == null);
		Play.Press("SuitOn");
		Play.Then("wait 1.1");
		Play.Press("AButton");
		Play.Then("wait 1.5");
		Assert.Equal("AirlockDoor", Get<Animation>("Airlock").playing);
		Assert.True(On("Airplane(Clone)"));
		Play.Then("look Button", "button Action", "wait 1");
		// While the airlock is open, Button plays Error and Door1 stays shut. Closing the airlock
		// makes Button succeed again.
		Assert.True(Au("Button").clip.name == "Error" && Get<Animation>("Door1").playing == null);
		Play.Press("AButton");
		Play.Then("wait 1.5");
		Assert.Equal("AirlockDoorClose", Get<Animation>("Airlock").playing);
		Play.Press("Button");
		Assert.Equal("Success", Au("Button").clip.name);
	}

	[Fact]
	public void RadioLoadsTheSpecialSongOnThe50thStart()
	{
		Woke();
		// 49 off/on cycles leave the normal clip in place. The 50th start loads SpecialSong, and
		// the counter reads 1 again.
		for (int i = 0; i < 49; i++) Play.Press("RadioisOff", "RadioisOn");
		Assert.Equal("RadioisOffClip", Au("RadioisOff").clip.name);
		Play.Press("RadioisOff");
		Assert.Equal(("SpecialSong", 1), (Au("RadioisOn").clip.name, G.timesRadioStarted));
	}

	[Fact]
	public void ShelfTakesTheLowestItemOneAPressAndClosesAtFour()
	{
		// A press on the empty shelf adds nothing and plays no sound.
		Woke("Shelf");
		Assert.Equal(0, G.itemsOnShelf);
		Assert.False(Au("Shelf").isPlaying);
		Play.Press("Item4", "Item2", "Shelf");
		// Holding Item4 and Item2, one press shelves only the lower index: ShelfItem1 appears and
		// CameraItem3 stays.
		Assert.True(On("ShelfItem1") && !On("ShelfItem3") && On("CameraItem3"));
		// Each press shelves one item. After four, the shelf is untagged and no longer shows a
		// prompt.
		Play.Press("Shelf", "Item1", "Item3", "Shelf", "Shelf");
		Assert.Equal((4, 4), (G.itemsOnShelf, G.endgameCount));
		Assert.False(PromptAt("look Shelf"));
		Assert.Equal("Untagged", GameObject.Find("Shelf").tag);
	}
}
