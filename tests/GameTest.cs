using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game afresh from scene 0 with empty PlayerPrefs in a temporary file, and
/// plays it through the example's commands, as a player would.
/// </summary>
public abstract class GameTest : IDisposable {
	protected readonly string prefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
	protected readonly StringWriter log = new StringWriter();
	readonly TextWriter console = Console.Out;

	protected GameTest() {
		Console.SetOut(log);
		Assets.Register();
		Start();
	}

	// Starts the game again from scene 0, as a new launch does, keeping the saved PlayerPrefs.
	protected void Start() {
		Host.Reset();
		PlayerPrefs.Open(prefsFile);
		UnityEngine.Random.InitState(1);
		Host.LoadScene(0);
		Host.Frames(3);
	}

	// Runs the commands, one a line, and returns what they printed (the stand-ins' lines included).
	protected string Play(string commands) {
		// The engine logs a script's exception and goes on, as Unity does: none may have happened.
		Assert.DoesNotContain("ERROR:", log.ToString());
		log.GetStringBuilder().Clear();
		foreach (string line in commands.Split('\n')) {
			Commands.Run(line, log);
		}
		return log.ToString();
	}

	// From the intro: the controls, the level's briefing and its start, then frames until play starts.
	protected void StartLevel(int level, string controls = "analogue_button") {
		PlayerPrefs.SetInt("badges_" + level, Math.Max(1, PlayerPrefs.GetInt("badges_" + level)));
		Play("click " + controls + "\nframes 2\nclick level_" + level + "\nframes 2\nclick brief_start");
		WaitForPlay();
	}

	// Frames until the loading level plays; the controls just shown start before a click reaches them.
	protected void WaitForPlay() {
		for (int i = 0; i < 300 && !Menu_LevelSelect_NGUI.Instance.playing; i++) {
			Host.Frame();
		}
		Assert.True(Menu_LevelSelect_NGUI.Instance.playing);
		Host.Frame();
	}

	// The 40 frames the plane stays locked at the start pass with time stopped (no physics steps).
	protected void Unlock() {
		Time.timeScale = 0;
		while (Motorcycle_Controller.Instance.frameCount < 40) {
			Host.Frame();
		}
		Time.timeScale = 1;
		Host.Frames(2);
		Assert.True(Motorcycle_Controller.Instance.isControllable);
	}

	// Puts the plane there with the game's own teleport.
	protected static void Put(float x, float y, float z, float yaw = 0) {
		Motorcycle_Controller.Instance.setPlanePosition(new Vector3(x, y, z), Quaternion.Euler(0, yaw, 0));
	}

	protected string Show() {
		return Play("show");
	}

	public void Dispose() {
		Console.SetOut(console);
		File.Delete(prefsFile);
		Assert.DoesNotContain("ERROR:", log.ToString());
	}
}
