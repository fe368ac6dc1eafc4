/*
 * Each test fakes a level's end state, setting the ring counter and time left directly, teleports
 * the plane into the landing area and reads saved PlayerPrefs and the screen through the prefs and
 * show commands; the crash-reason test calls the restart screen once for each reason code.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The rules at a level's end: the badge score and the crash-reason text.
/// </summary>
public class LevelEndTests : GameTest {
	// Stops the plane in the landing area, with the rings passed or not, and the time left or not.
	string Land(bool allRings, bool timeLeft) {
		// A currentId of 3 counts as all three rings passed; a timeLeft of 0 as out of time.
		LoopScript.currentId = allRings ? 3 : 0;
		if (!timeLeft) {
			Motorcycle_Controller.Instance.timeLeft = 0f;
		}
		Put(0f, 1.5f, 400f);
		Host.Frames(10);
		Assert.True(BodyTrigger.finish);
		return Play("prefs\nshow");
	}

	void Restart() {
		Play("click restart\nframes 1");
		WaitForPlay();
	}

	[Fact]
	public void BadgeScoreKeepsBest() {
		// With levelMax already 4, winning level 2 must not lower it, while level 3 still gets its
		// first badge.
		PlayerPrefs.SetInt("levelMax", 4);
		StartLevel(2);
		string output = Land(true, false);
		Assert.Contains("badges_2=3", output);
		Assert.Contains("badges_3=1", output);
		Assert.Contains("levelMax=4", output);
		Assert.Contains("screen: win", output);

		// A lower score leaves the badge.
		Restart();
		Assert.Contains("badges_2=3", Land(false, false));

		Restart();
		// Time left without the rings also gives only 3; both together give 4.
		output = Land(false, true);
		Assert.Contains("badges_2=3", output);
		Restart();
		output = Land(true, true);
		Assert.Contains("badges_2=4", output);
		Assert.Contains("levelMax=4", output);
	}

	[Fact]
	public void LevelMaxAdvancesAndStopsAt20() {
		StartLevel(1);
		Assert.Contains("levelMax=2", Land(true, true));
		PlayerPrefs.SetInt("levelMax", 20);
		Play("click menu\nframes 2\nclick select_back\nframes 1");
		StartLevel(20);
		string output = Land(true, true);
		Assert.Contains("levelMax=20", output);
		Assert.Contains("badges_20=4", output);
		Assert.Contains("screen: win_last", output);
		Assert.DoesNotContain("badges_21", output);
	}

	[Fact]
	public void CrashReasonText() {
		StartLevel(1);
		Persistent p = Persistent.self;
		int[] reasons = { p.CRASH_REASON_TOOCLOSE, p.CRASH_REASON_CRASH, p.CRASH_REASON_ROUGH_LANDING,
			p.CRAASH_REASON_OUT_OF_MISSILES, p.CRAASH_REASON_OOB, 9 };
		string[] texts = { "Blew yourself up!", "Crashed!", "Crash Landing!", "Out of missiles!", "Shot down!", "Crashed!" };
		for (int i = 0; i < reasons.Length; i++) {
			p.crash_reason = reasons[i];
			Menu_Ingame.Instance.showRestartScreen();
			string output = Show();
			Assert.Contains("screen: fail", output);
			Assert.Contains("label crash_reason: " + texts[i], output);
		}
	}
}
