/*
 * Checks the wake-up timeline by advancing time with waits and reading state at set points. At 0.1
 * s the screen fades and control is locked. At 5.2 s WakeUp is paused at speed 0, and at 10.2 s it
 * resumes at 0.85. By 13.2 s motor and crosshair are back, which is before the 14 s that Play.Woke
 * waits.
 */
using UnityEngine;
using Xunit;

public class WakeUpTests
{
	[Fact]
	public void WakeUpFadesInAndGivesControlBack()
	{
		Play.Run("wait 0.1");
		Assert.True(Play.Get<GUITexture>("_Game").enabled);
		Assert.False(Play.Get<GUITexture>("crosshair").enabled);
		Assert.False(Play.Get<CharacterMotor>("Player").enabled);
		Assert.True(Screen.lockCursor);
		// Yaw is checked to one decimal place at the start and again after control returns.
		Assert.Equal(90, Play.Get<Camera>("Main Camera").transform.eulerAngles.y, 1);
		Play.Then("wait 5.1");
		Assert.Equal("WakeUp", Play.Get<Animation>("Player").playing);
		Assert.Equal(0f, Play.Get<Animation>("Player")["WakeUp"].speed);
		Play.Then("wait 0.5");
		Assert.True(Play.Get<AudioSource>("Alarm").isPlaying);
		Play.Then("wait 1");
		Assert.False(Play.Get<GUITexture>("_Game").enabled);
		Assert.Equal(0.005f, Play.Get<EyeOpen>("EyelidsOpen(Clone)").colorDegen);
		Play.Then("wait 3.5");
		Assert.Equal(0.85f, Play.Get<Animation>("Player")["WakeUp"].speed);
		Play.Then("wait 3");
		Assert.True(Play.Get<CharacterMotor>("Player").enabled);
		Assert.True(Play.Get<GUITexture>("crosshair").enabled);
		Assert.False(Play.Game.isStarting || Play.Game.busy);
		Assert.Equal(90, Play.Get<Camera>("Main Camera").transform.eulerAngles.y, 1);
		Play.Then("wait 25");
		Assert.False(Play.Get<AudioSource>("Alarm").isPlaying);
	}

	[Fact]
	public void ClockColonAndAlarmTextBlink()
	{
		// At 0.1 s the colon is shown and AlarmText exists. At 0.35 s AlarmText is gone, and at
		// 0.6 s the colon is blank.
		Play.Run("wait 0.1");
		Assert.Equal(":", Play.Get<TextMesh>("ClockText").text);
		Assert.True(GameObject.Find("AlarmText"));
		Play.Then("wait 0.25");
		Assert.Null(GameObject.Find("AlarmText"));
		Play.Then("wait 0.25");
		Assert.Equal("", Play.Get<TextMesh>("ClockText").text);
	}
}
