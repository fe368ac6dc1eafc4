/*
 * Tests drive the controls through Play's command lines, teleport the plane with Put and assert on
 * the controller's fields, static flags of the game's scripts and the printed screen. Several
 * restart the level in place (restart, WaitForPlay, Unlock), so saved badges and the crash count
 * carry over between their parts; assisted takeoff is switched on through the options slider
 * before the level starts.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Flying a level: take-off, gear, rings, landing, crashes and the autopilot, with the rules under them.
/// The plane is put where a test needs it with the game's own teleport.
/// </summary>
public class FlightTests : GameTest {
	static Motorcycle_Controller plane { get { return Motorcycle_Controller.Instance; } }

	void Ready(int level) {
		StartLevel(level);
		Unlock();
	}

	/// <summary>
	/// Checks before each frame, so a condition already met costs no frame; after max frames the
	/// final assert fails the test.
	/// </summary>
	static void Until(System.Func<bool> done, int max) {
		for(int i = 0; i < max && !done(); i++) {
			Host.Frame();
		}
		Assert.True(done());
	}

	/// <summary>
	/// The pattern requires zero points and one decimal, so it only works before any ring is
	/// passed; InvariantCulture keeps the dot as the decimal sign whatever the machine's locale.
	/// </summary>
	float ShownTime() {
		Match m = Regex.Match(Show(), @"label top_label: \[Points: 0/3\] \[Time: (\d+\.\d)s\]");
		Assert.True(m.Success);
		return float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture);
	}

	[Fact]
	public void LeverUpAndStickBackGatherSpeedLeaveTheGroundAndClimbWhileTheTimeRunsDown() {
		Ready(2);
		float start = ShownTime();
		Play("drag lever 0 220\nrelease lever\ndrag joystick 0 -110\nframes 300");
		// After 300 frames at full throttle the plane is still rolling above 3; by frame 470 it is
		// airborne above 1.
		Assert.True(plane.onGround && plane.forwardSpeed > 3);
		Play("frames 170");
		float altitude = plane.altitude;
		Assert.True(!plane.onGround && altitude > 1);
		Play("frames 20");
		Assert.True(plane.altitude > altitude + 0.3f);
		float shown = ShownTime();
		// About 490 frames, roughly 8 s, have passed; the label's single decimal is why 0.06 is
		// allowed.
		Assert.True(shown < start - 7);
		Assert.Equal(plane.timeLeft, shown, 0.06f);
	}

	[Fact]
	public void ReverseGearSwitchesTheSpriteAndTheThrottleMovesThePlaneBackwards() {
		Ready(2);
		Assert.Contains("sprite gear: gear_reverse", Play("click gear\nshow"));
		// Several metres: nothing stands behind the start.
		Play("drag lever 0 220\nrelease lever\nframes 300");
		Assert.True(plane.enginePercent < 0 && plane.forwardSpeed < 0 && plane.body.position.z < -3);
		Assert.Contains("sprite gear: gear_forwards", Play("click gear\nshow"));
	}

	/// <summary>
	/// The radar keeps one dot per target at the same index as targetList, so a ring that has left
	/// the list, as a passed ring does, gives null.
	/// </summary>
	static string DotMaterial(string ring) {
		int i = MeshRadar.targetList.IndexOf(GameObject.Find(ring));
		return i < 0 ? null : MeshRadar.texes[i].renderer.material.name;
	}

	[Fact]
	public void OnlyTheCurrentRingCountsAndTheRadarShowsItGreen() {
		Ready(2);
		Assert.Equal("radar_green", DotMaterial("ring_0"));
		Assert.Equal("radar_grey", DotMaterial("ring_2"));
		Put(0, 6, 330);
		// (0, 6, 330) is ring 2's spot, so flying through it out of turn leaves currentId at 0;
		// ring 0 at (0, 11, 150) moves it to 1.
		Host.Frames(3);
		Assert.Equal(0, LoopScript.currentId);
		Put(0, 11, 150);
		Host.Frames(3);
		Assert.Equal(1, LoopScript.currentId);
		Assert.Null(DotMaterial("ring_0"));
		Assert.Equal("radar_green", DotMaterial("ring_1"));
		Assert.Equal("radar_grey", DotMaterial("ring_2"));
	}

	void Land() {
		Put(0, 1.5f, 400);
		Until(() => BodyTrigger.finish, 30);
	}

	[Fact]
	public void StoppingInTheLandingAreaCompletesTheLevelWithBadge3ThenWithAllRings4() {
		Ready(1);
		Land();
		string shown = Play("show\nprefs");
		Assert.Contains("screen: win", shown);
		// Without the rings only the left wing shows, with badge 3; winning also raises levelMax
		// to 2 and gives level 2 its first badge.
		Assert.Contains("sprite right_wing: guitex_wing_disabled_PSD", shown);
		Assert.False(Winimation.rightWing);
		Assert.True(Winimation.leftWing);
		Assert.Contains("badges_1=3", shown);
		Assert.Contains("levelMax=2", shown);
		Assert.Contains("badges_2=1", shown);
		Play("click restart");
		WaitForPlay();
		Unlock();
		float[] ringY = { 11, 8, 6 }, ringZ = { 150, 250, 330 };
		for(int i = 0; i < 3; i++) {
			Put(0, ringY[i], ringZ[i]);
			Until(() => LoopScript.currentId == i + 1, 4);
		}
		Land();
		shown = Play("show\nprefs");
		Assert.Contains("screen: win", shown);
		Assert.Contains("sprite left_wing: guitex_wing_PSD", shown);
		Assert.Contains("sprite right_wing: guitex_wing_PSD", shown);
		Assert.True(Winimation.rightWing && Winimation.leftWing);
		Assert.Contains("badges_1=4", shown);
	}

	[Fact]
	public void CrashesShowTheirReasonAndTheThirdOnTheGroundOffersAssistedTakeoff() {
		Ready(2);
		Put(45, 1.5f, 97.6f);
		Host.Frames(2);
		string shown = Show();
		Assert.Contains("screen: fail", shown);
		Assert.Contains("label crash_reason: Crashed!", shown);
		Assert.DoesNotContain("screen: dialog", shown);
		Play("click restart");
		WaitForPlay();
		Unlock();
		Put(150, 1.5f, 300);
		Host.Frames(2);
		Assert.False(plane.crash);
		// The zone's check runs on frames whose count is a multiple of 100: reach each with time stopped,
		// then take one physics step. It counts down from 10, warning by turns, and shoots down at 0.
		Time.fixedDeltaTime = 1f / 60;
		for(int left = 10; left > 0; left--) {
			Assert.False(plane.crash);
			Time.timeScale = 0;
			while(plane.frameCount % 100 != 0) {
				Host.Frame();
			}
			Time.timeScale = 1;
			Host.Frame();
			// Even counts warn "Turn back! (10)", odd ones "No fly zone! (9)"; the last turn, 1,
			// shoots the plane down instead of warning.
			if(left > 1) Assert.Contains((left % 2 == 0 ? "Turn back! (" : "No fly zone! (") + left + ")", Show());
		}
		shown = Show();
		Assert.Contains("label crash_reason: Shot down!", shown);
		Assert.DoesNotContain("screen: dialog", shown);
		Play("click restart");
		WaitForPlay();
		Unlock();
		Put(45, 1.5f, 97.6f);
		Host.Frames(2);
		shown = Show();
		Assert.Contains("screen: dialog", shown);
		Assert.Contains("label dialog_text: Having trouble taking off?", shown);
	}

	[Fact]
	public void AssistedTakeoffHoldsTheControlsUntilAltitude1AndTheAutopilotLandsNearTheFinish() {
		Play("click options_button\nslider takeoff_slider 1\nclick options_back");
		Ready(2);
		// The player's lever down and stick forward are overridden: the assist holds full throttle
		// and the stick fully back and hides both knobs.
		string shown = Play("drag lever 0 -220\ndrag joystick 0 110\nframes 1\nshow");
		Assert.True(autoPilot.self.isActive);
		Assert.Equal(new Vector2(0, 1), Lever_NGUI.Instance.PercentMovement);
		Assert.Equal(new Vector2(0, -1), Joystick_NGUI.Instance.PercentMovement);
		Assert.DoesNotContain("sprite lever_knob", shown);
		Assert.DoesNotContain("sprite joystick_knob", shown);
		Put(0, 5, 20);
		shown = Play("frames 2\nshow");
		Assert.False(autoPilot.self.isActive);
		Assert.Equal(new Vector2(0, 1), Lever_NGUI.Instance.PercentMovement);
		Assert.Equal(Vector2.zero, Joystick_NGUI.Instance.PercentMovement);
		Assert.Contains("sprite lever_knob", shown);
		Assert.Contains("sprite joystick_knob", shown);
		Put(0, 4, 396);
		shown = Play("frames 2\nshow");
		Assert.True(autoPilot.self.isActive);
		Assert.Equal(-1, Lever_NGUI.Instance.PercentMovement.y);
		Assert.DoesNotContain("sprite lever_knob", shown);
		// It steers the shorter way round: heading, bearing of the finish 20 away, stick.
		float[,] turns = { { -80, 120, -1 }, { 30, -120, -1 }, { -120, 30, 1 }, { -30, -60, -1 } };
		for(int i = 0; i < 4; i++) {
			float bearing = turns[i, 1] * Mathf.Deg2Rad;
			// The plane stands 20 away opposite the bearing, so the finish lies on it: for 120
			// degrees the plane is at about (-17.3, 410). From heading -80 the raw turn of 200
			// wraps to -160, so the stick goes full left (-1); from -120 toward 30 it is +150, so
			// right (1).
			Put(-20 * Mathf.Sin(bearing), 10, 400 - 20 * Mathf.Cos(bearing), turns[i, 0]);
			Host.Frame();
			Assert.Equal(turns[i, 2], Joystick_NGUI.Instance.PercentMovement.x);
		}
		Put(0, 4, 396);
		Until(() => BodyTrigger.finish, 60);
		Assert.Contains("screen: win", Show());
	}

	[Fact]
	public void FlownOverTheFinishTooHighThePlaneIsTeleportedAndTheAutopilotLandsIt() {
		Play("click options_button\nslider takeoff_slider 1\nclick options_back");
		Ready(1);
		// No commands follow the start: within 2000 frames the high-altitude alert must show, and
		// within another 2000 the level must be won.
		Until(() => BatteryIndicator.Instance.botLabel.text == "Alert! Altitude too high, cannot land from this location!", 2000);
		Until(() => BodyTrigger.finish, 2000);
		Assert.Contains("screen: win", Show());
	}

	// Rules ---------------------------------------------

	[Fact]
	public void TouchingDownFasterThan20IsACrash() {
		Ready(2);
		AudioSource touch = null;
		foreach(AudioSource source in Object.FindObjectsOfType<AudioSource>()) {
			if(source.clip == SoundHandler.self.clip_touch) touch = source;
		}
		SoundHandler.playClip(SoundHandler.self.clip_touch, false);
		// Put 0.5 above resting height, the plane touches down on its second physics step, after one
		// step's damping (x 0.95): at 17.1, then at 21.9.
		Put(0, 2, 0);
		plane.body.velocity = new Vector3(0, -18, 0);
		// Leaving the ground first and then waiting for contact catches the touch-down itself.
		Until(() => !plane.onGround, 5);
		Until(() => plane.onGround, 5);
		Assert.False(plane.crash);
		Assert.True(touch.isPlaying);
		Put(0, 2, 0);
		plane.body.velocity = new Vector3(0, -23, 0);
		Until(() => !plane.onGround, 5);
		Until(() => plane.crash, 5);
		Assert.Contains("label crash_reason: Crashed!", Show());
	}

	[Fact]
	public void TheTopLabelFormatsTheTimeLeftAndStopsAtZero() {
		Ready(2);
		float[] set = { 45.71f, 12.03f, 0.53f, 0.06f, 0.01f };
		string[] shown = { "45.7", "12.0", "0.5", "0.0", "0.0" };
		for(int i = 0; i < set.Length; i++) {
			plane.timeLeft = set[i];
			// Each value loses the two frames' time before the label is read: 12.03 drops just
			// under 12 and still shows 12.0, and 0.01 stops at 0 rather than going below.
			Host.Frames(2);
			Assert.Equal("[Points: 0/3] [Time: " + shown[i] + "s]", BatteryIndicator.Instance.topLabel.text);
		}
		Assert.Equal(0, plane.timeLeft);
		// An untimed level shows no time and does not count down.
		plane.timeAllowed = 0;
		plane.timeLeft = 5;
		Host.Frames(2);
		Assert.Equal("[Points: 0/3]", BatteryIndicator.Instance.topLabel.text);
		Assert.Equal(5, plane.timeLeft);
	}

	// Assisted takeoff on, handed back at altitude 5, then put near the finish: the landing autopilot steers.
	void Steering() {
		Play("click options_button\nslider takeoff_slider 1\nclick options_back");
		Ready(2);
		Put(0, 5, 20);
		Host.Frames(2);
	}

	// The stick's x the autopilot sets for each case { x, z, heading (0..360), expected }; the finish is at
	// (0, 400), so from (-20, 380) it lies at 45 degrees, (20, 380) -45, (-20, 420) 135, (20, 420) -135.
	static void AssertSteering(float[,] cases) {
		for(int i = 0; i < cases.GetLength(0); i++) {
			Put(cases[i, 0], 5, cases[i, 1], cases[i, 2]);
			Host.Frames(1);
			Assert.Equal((i, cases[i, 3]), (i, Joystick_NGUI.Instance.PercentMovement.x));
		}
	}

	[Fact]
	public void TheLandingAutopilotSteersTowardTheFinish() {
		Steering();
		// For instance, from (-20, 380) with heading 315 the finish at 45 is a raw -270, which
		// wraps to +90, so the stick goes right (1).
		AssertSteering(new float[,] { { -20, 380, 60, -1 }, { -20, 420, 60, 1 }, { -20, 380, 150, -1 },
			{ 20, 420, 240, -1 }, { -20, 380, 315, 1 } });
		// Below altitude 1 the steering is cut to a third.
		Put(-25, 1.5f, 375, 60);
		// From (-25, 375) the finish still lies at 45, as in the first case that gave -1; at this
		// height the output must be a third.
		Host.Frames(2);
		Assert.Equal(-1f / 3, Joystick_NGUI.Instance.PercentMovement.x, 0.001f);
	}

	[Fact]
	public void ControlHandlerMapsTheWidgetsInAnalogueAndDigitalMode() {
		StartLevel(2);
		// Half of each widget's travel (55 of 110 for the stick, 110 of 220 for the lever) gives
		// 0.5; direction goes into the flags and the amounts stay positive.
		Play("drag joystick -55 55\ndrag lever 0 110\nframes 1");
		Assert.True(ControlHandler.leftDown && !ControlHandler.rightDown && ControlHandler.upDown && !ControlHandler.downDown);
		Assert.Equal(0.5f, ControlHandler.horzAmount, 0.001f);
		Assert.Equal(0.5f, ControlHandler.vertAmount, 0.001f);
		Assert.Equal(0.5f, ControlHandler.throttleAmount, 0.001f);
		Assert.True(ControlHandler.throttleDown && !ControlHandler.brakeDown);
		Play("click gear\nframes 1");
		Assert.True(!ControlHandler.throttleDown && ControlHandler.brakeDown);
		Play("drag lever 0 -220\nframes 1");
		Assert.True(ControlHandler.throttleAmount == 0 && !ControlHandler.throttleDown && !ControlHandler.brakeDown);
		Play("click exit_ingame\nclick select_back");
		// In digital mode any stick offset gives full amounts of 1, here 30 right and 20 down.
		StartLevel(2, "digital_button");
		Play("drag joystick 30 -20\nframes 1");
		Assert.True(!ControlHandler.leftDown && ControlHandler.rightDown && !ControlHandler.upDown && ControlHandler.downDown);
		Assert.Equal(1f, ControlHandler.horzAmount);
		Assert.Equal(1f, ControlHandler.vertAmount);
		Play("release joystick\nframes 1");
		Assert.True(ControlHandler.horzAmount == 0 && ControlHandler.vertAmount == 0 && !ControlHandler.rightDown);
	}
}
