/*
 * Drives the game from launch through the menus into a level and back by sending newline-separated
 * commands (click, slider, key, touch, frames, show) through Play and checking the text it
 * returns, along with PlayerPrefs and the singletons the menus set. Tests that check state across
 * a restart call Start again, so anything asserted after that call must have been saved before it.
 * Tests that need a running level use StartLevel, and WaitForPlay is called after the loading
 * screen shows, before in-level checks.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The menus from launch to play, the in-level buttons and the back window.
/// </summary>
public class MenuTests : GameTest {
	/// <summary>
	/// Counters such as numLoads and numPlays appear in this text as name=value.
	/// </summary>
	string Prefs() {
		return Play("prefs");
	}

	[Fact]
	public void StartUpCountsLaunchesAndOpensGame() {
		Assert.Contains("numLoads=1", Prefs());
		// After launch the loaded scene index is 1 and the intro screen is up.
		Assert.Equal(1, Application.loadedLevel);
		Assert.Contains("screen: intro", Show());
		// Quitting saves the prefs.
		PlayerPrefs.Save();
		// The launch counter goes from 1 to 2 only if the first count was saved before the
		// restart.
		Start();
		Assert.Contains("numLoads=2", Prefs());
	}

	[Fact]
	public void IntroSetsControlsAndOpensLevelSelect() {
		// Ads are on: the intro and the level select each load their banner.
		Assert.Contains("Ads: loadBanner(TWO_HUNDRED_BY_TWENTY, TOP_CENTER", log.ToString());
		// Two frames let the screen switch and the level select load its own banner before show
		// runs.
		string output = Play("click digital_button\nframes 2\nshow");
		Assert.Contains("Ads: loadBanner(BANNER, BOTTOM_CENTER", output);
		Assert.False(Persistent.self.analogue);
		Assert.Contains("Toast: ", output);
		Assert.Contains("screen: level_select", output);
		Assert.DoesNotContain("screen: intro", output);
		// Going back and choosing analogue shows the choice can be changed and lands on the level
		// select again.
		output = Play("click select_back\nframes 1\nclick analogue_button\nframes 1\nshow");
		Assert.True(Persistent.self.analogue);
		Assert.Contains("screen: level_select", output);
	}

	[Fact]
	public void OptionsSwitchAndSurviveRestart() {
		// Both sliders at 1 turn on hint arrows and auto takeoff, and auto takeoff also enables
		// the autopilot component.
		string output = Play("click options_button\nframes 1\nslider hint_slider 1\nslider takeoff_slider 1\nshow");
		Assert.Contains("screen: options", output);
		Assert.Contains("label hint_on: ON", output);
		Assert.DoesNotContain("label hint_off", output);
		Assert.True(Persistent.self.hintArrowEnabled);
		Assert.True(Persistent.self.autoTakeoffEnabled);
		Assert.True(autoPilot.self.enabled);
		// Only exactly 1 counts as on.
		Play("slider hint_slider 0.9");
		Assert.False(Persistent.self.hintArrowEnabled);
		Play("slider hint_slider 1");

		// After the restart the options come back from saved prefs, down to the slider's own
		// value.
		Start();
		Assert.True(Persistent.self.hintArrowEnabled);
		Assert.True(Persistent.self.autoTakeoffEnabled);
		Assert.True(autoPilot.self.enabled);
		output = Play("click options_button\nframes 1\nshow");
		Assert.Contains("label hint_on: ON", output);
		Assert.Contains("label takeoff_on: ON", output);
		Assert.Equal(1f, GameObject.Find("takeoff_slider").GetComponent<UISlider>().value);
		output = Play("click options_back\nframes 1\nshow");
		Assert.Contains("screen: intro", output);
		Assert.DoesNotContain("screen: options", output);
	}

	[Fact]
	public void LevelSelectShowsSavedBadges() {
		// Slot 1 is open with no badge once levelMax is set; 6 holds an unknown value.
		PlayerPrefs.SetInt("levelMax", 5);
		// Level n reads badges_n: 0 and 1 show no badge, 2, 3 and 4 show one, two and full, and
		// levels past levelMax show the lock whatever is stored, as traced by the sprites below.
		int[] badges = { 0, 1, 2, 3, 4, 7 };
		for (int i = 0; i < badges.Length; i++) {
			PlayerPrefs.SetInt("badges_" + (i + 1), badges[i]);
		}
		string output = Play("click analogue_button\nframes 2\nshow");
		string[] sprites = { "none", "none", "tex_badge_one", "tex_badge_two", "tex_badge_full", "lock", "lock" };
		for (int i = 0; i < sprites.Length; i++) {
			// Carriage returns are stripped so the trailing newline matches whatever line ending
			// show uses.
			Assert.Contains("sprite level_" + (i + 1) + ": " + sprites[i] + "\n", output.Replace("\r", ""));
		}
		Assert.Contains("nothing to click: level_6", Play("click level_6"));
		Assert.Contains("nothing to click: level_7", Play("click level_7"));
		Assert.Contains("screen: level_select", Show());
		Assert.Contains("screen: brief", Play("click level_1\nframes 1\nshow"));
	}

	[Fact]
	public void BriefingTypesTitleAndDescription() {
		// A badge on level 3 is enough to open it with no levelMax set.
		PlayerPrefs.SetInt("badges_3", 1);
		string output = Play("click analogue_button\nframes 2\nclick level_3\nframes 1\nshow");
		Assert.Contains("screen: brief", output);
		Assert.DoesNotContain("screen: level_select", output);
		Assert.Contains("label mission_title: Mission 3", output);
		GameObject description = GameObject.Find("mission_description");
		UILabel label = description.GetComponent<UILabel>();
		string full = description.GetComponent<MissionDescription_NGUI>().DescriptionList[2];
		int last = label.text.Length;
		// Each frame adds at most one character, and the label is always a prefix of the full
		// description.
		for (int i = 0; i < 40; i++) {
			Host.Frame();
			Assert.StartsWith(label.text, full);
			Assert.InRange(label.text.Length - last, 0, 1);
			last = label.text.Length;
		}
		// After 40 frames at least 10 characters but not all are shown; 300 more frames finish it.
		Assert.InRange(last, 10, full.Length - 1);
		Host.Frames(300);
		Assert.Equal(full, label.text);
	}

	[Fact]
	public void BriefStartLoadsLevelAndPlays() {
		Play("click analogue_button\nframes 2\nclick level_1\nframes 2");
		// Right after start the loading screen is up and play has not begun.
		string output = Play("click brief_start\nframes 1\nshow");
		Assert.Contains("screen: loading_screen", output);
		Assert.False(Menu_LevelSelect_NGUI.Instance.playing);
		WaitForPlay();
		output = Show();
		Assert.DoesNotContain("screen: loading_screen", output);
		Assert.Contains("screen: controls", output);
		Assert.Contains("sprite joystick: joystick_bg", output);
		Assert.Contains("sprite lever: lever_bg", output);
		// Level 1 places the plane at (0, 1.5, 0).
		Assert.Contains("plane: level 1 pos (0.00, 1.50, 0.00)", output);
		Assert.Contains("numPlays=1", Prefs());
	}

	[Fact]
	public void LevelButtons() {
		PlayerPrefs.SetInt("badges_2", 1);
		StartLevel(1);
		// Restart reloads the level; only the fifth restart asks for an interstitial.
		for (int n = 1; n <= 5; n++) {
			string output = Play("click restart_ingame\nframes 1");
			Assert.False(Menu_LevelSelect_NGUI.Instance.playing);
			// Restarts one to four show no interstitial; the fifth shows one.
			Assert.Equal(n == 5, output.Contains("Ads: showInterstitial"));
			WaitForPlay();
			Assert.Equal(1, Menu_LevelSelect_NGUI.Instance.currentLevelID);
		}
		Assert.Contains("label seatbelt_label: Seatbelts ON", Play("frames 1\nclick seatbelt\nshow"));
		Assert.Contains("label seatbelt_label: Seatbelts OFF", Play("click seatbelt\nshow"));
		Assert.Contains("OpenURL: " + StaticBits.moreGamesURL, Play("click more_games"));

		string shown = Play("click exit_ingame\nframes 2\nshow");
		Assert.Contains("screen: level_select", shown);
		Assert.DoesNotContain("screen: controls", shown);
		// Leaving the level resets currentLevelID to 0.
		Assert.Equal(0, Menu_LevelSelect_NGUI.Instance.currentLevelID);
		// Another level's briefing asks for an interstitial.
		Assert.Contains("Ads: showInterstitial", Play("click level_2\nframes 1"));
	}

	[Fact]
	public void NextOpensNextBriefing() {
		StartLevel(4);
		// With these settings on level 4, the next button opens the briefing for mission 5.
		LoopScript.currentId = 3;
		Put(0f, 1.5f, 400f);
		Host.Frames(10);
		string output = Play("click next\nframes 2\nshow");
		Assert.Contains("screen: brief", output);
		Assert.Contains("label mission_title: Mission 5", output);
	}

	[Fact]
	public void BackWindowPausesAndResumes() {
		StartLevel(1);
		string output = Play("key escape\nframes 1\nshow");
		Assert.Contains("screen: back_window", output);
		// Escape pauses by setting timeScale to 0 and disabling the follow camera; the seatbelt
		// toggle still answers while the plane stays put for 20 frames.
		Assert.Equal(0f, Time.timeScale);
		Assert.False(CameraFollow2D.self.GetComponent<Camera>().enabled);
		Vector3 before = Motorcycle_Controller.Instance.body.transform.position;
		Assert.Contains("Seatbelts OFF", Play("click seatbelt\nframes 20\nshow"));
		Assert.Equal(before, Motorcycle_Controller.Instance.body.transform.position);
		// A second escape closes the window and restores both.
		output = Play("key escape\nframes 1\nshow");
		Assert.DoesNotContain("screen: back_window", output);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(CameraFollow2D.self.GetComponent<Camera>().enabled);
	}
}
