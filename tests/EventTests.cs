/*
 * Each test starts a level, unlocks the plane, teleports it with Put and advances frames, then
 * checks particle systems, sound sources, widget positions and the text Show prints. Wait lets
 * game time pass without physics steps, so a timed event is reached while the plane stays where
 * Put left it.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// What happens to the plane on the way: the level events of levels 3, 8 and 20, the stall trigger and
/// the message triggers.
/// </summary>
public class EventTests : GameTest {
	/// <summary>
	/// Read anew each time, so it gives the controller of whichever level Ready last started.
	/// </summary>
	static Motorcycle_Controller plane { get { return Motorcycle_Controller.Instance; } }

	void Ready(int level) {
		StartLevel(level);
		Unlock();
	}

	// Game time passes at 0.1 s a frame with no physics steps, so the plane stays as it is.
	static void Wait(float seconds) {
		// A frame's 1/60 s times 6 is 0.1 s, hence seconds times 10 frames, e.g. Wait(1.5f) runs
		// 15 frames; a 1000 s fixed step is never reached. Both values go back to the defaults so
		// later frames step physics again.
		Time.timeScale = 6;
		Time.fixedDeltaTime = 1000;
		Host.Frames((int)(seconds * 10));
		Time.timeScale = 1;
		Time.fixedDeltaTime = 0.02f;
	}

	static bool Playing(AudioClip clip) {
		foreach(AudioSource source in Object.FindObjectsOfType<AudioSource>()) {
			if(source.clip == clip && source.isPlaying) return true;
		}
		return false;
	}

	[Fact]
	public void Level3EngineFailsLevel8RunsOutOfFuelLevel20LeashesThePlaneToItsRing() {
		Ready(3);
		ParticleSystem smoke = plane.EngineSmoke[0], fire = plane.EngineFires[0];
		// Only time in the air counts.
		Wait(12);
		Assert.False(smoke.isPlaying);
		Put(0, 50, 0);
		Host.Frames(2);
		// With the Wait(1.5f) below, the smoke must start between 9 and 10.5 s in the air, and the
		// fire between 23.5 and 25.5 s.
		Wait(9);
		Assert.False(smoke.isPlaying);
		Wait(1.5f);
		Assert.True(smoke.isPlaying && !fire.isPlaying && !Playing(SoundHandler.self.clip_alarm));
		Wait(13);
		Assert.False(fire.isPlaying);
		Wait(2);
		Assert.True(fire.isPlaying && Playing(SoundHandler.self.clip_alarm));
		// The bottom label changes over time, so the text now and after 70 more frames are
		// searched together.
		string warnings = Show() + Play("frames 70\nshow");
		Assert.Contains("label bot_label: Critical failure! Engine 1 offline!", warnings);
		Assert.Contains("label bot_label: Warning! Assisted steering has been disabled!", warnings);

		Play("click exit_ingame");
		Ready(8);
		Put(0, 50, 0);
		Assert.Contains("label bot_label: Remaining Fuel: 17.", Play("drag lever 0 220\nframes 2\nshow"));
		Assert.Contains("\\nReduce throttle to save fuel!", Show());
		// At full throttle the fuel lasts between 34 and 36 s of game time; once it runs out the
		// lever drops to -1 and a new drag cannot raise it.
		Wait(34);
		Assert.Equal(1, Lever_NGUI.Instance.PercentMovement.y);
		Wait(2);
		Assert.Equal(-1, Lever_NGUI.Instance.PercentMovement.y);
		Play("drag lever 0 220\nframes 1");
		Assert.Equal(-1, Lever_NGUI.Instance.PercentMovement.y);

		Play("click exit_ingame");
		Ready(20);
		Assert.Contains("label bot_label: Waypoint distance: 150.30m\\nYou need to pass through all waypoints!", Show());
		// 40 m behind the start adds about 40 m to the waypoint distance, 150.3 to 190.x; 60 m
		// behind ends the level in failure.
		Put(0, 1.5f, -40);
		Host.Frames(2);
		Assert.Contains("label bot_label: Waypoint distance: 190.", Show());
		Put(0, 1.5f, -60);
		Host.Frames(2);
		Assert.Contains("screen: fail", Show());
	}

	[Fact]
	public void TheStallTriggerPushesTheStickHoldsTheLeverAndThenRecovers() {
		Ready(2);
		Play("drag lever 0 110");
		Put(-80, 1.5f, 200);
		string shown = Play("frames 2\ndrag lever 0 110\nframes 1\nshow");
		Assert.True(Joystick_NGUI.Instance.isStalled && Playing(SoundHandler.self.clip_alarm));
		Assert.True(Joystick_NGUI.Instance.PercentMovement.y >= 0.5f);
		Assert.Equal(-1, Lever_NGUI.Instance.PercentMovement.y);
		Assert.Contains("label bot_label: Engine stall!", shown);
		// The stall ends within 3.2 s of game time, and the lever comes back to 0, not to the half
		// throttle dragged before.
		Wait(3.2f);
		Assert.False(Joystick_NGUI.Instance.isStalled || Playing(SoundHandler.self.clip_alarm));
		Assert.Equal(0, Lever_NGUI.Instance.PercentMovement.y);
		Assert.Contains("label bot_label: Engine state recovered!", Show());
	}

	[Fact]
	public void MessageTriggersShowTheirTextAndAPausingMessageSlowsTimeUntilItEnds() {
		Ready(2);
		float step = Time.fixedDeltaTime;
		Put(-80, 1.5f, 120);
		string shown = Play("frames 2\nshow");
		Assert.Contains("label bot_label: Keep to the rings!", shown);
		Assert.Contains("sprite arrow_1: arrow", shown);
		// Time slows by 0.1 a real second, for the message's second, then speeds up again.
		Host.Frames(40);
		// 40 frames are 2/3 s, so 1 - 0.0667 gives about 0.933, within 0.005.
		Assert.Equal(1 - 0.1f * 40 / 60, Time.timeScale, 0.005f);
		Host.Frames(60);
		Assert.Equal(1, Time.timeScale);
		// The flight keeps the time step it started with.
		Assert.Equal(step, Time.fixedDeltaTime);
		shown = Show();
		Assert.DoesNotContain("bot_label", shown);
		Assert.DoesNotContain("arrow_1", shown);
		// Once only.
		Put(0, 1.5f, 0);
		Host.Frames(2);
		Put(-80, 1.5f, 120);
		Assert.DoesNotContain("bot_label", Play("frames 2\nshow"));
		Put(80, 1.5f, 120);
		Assert.Contains("label bot_label: You left the route.", Play("frames 2\nshow"));
	}
}
