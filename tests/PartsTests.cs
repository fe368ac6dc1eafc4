using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The instruments, camera, sound, scenery, legacy touch controls, win wings and EquipItems, and
/// BatteryIndicator's colour gradient.
/// </summary>
public class PartsTests : GameTest {
	static void Near(float expected, float actual, float within = 0.01f) {
		Assert.InRange(actual, expected - within, expected + within);
	}

	static float Signed(float degrees) {
		return degrees > 180f ? degrees - 360f : degrees;
	}

	[Fact]
	void InstrumentsAndCamera() {
		StartLevel(1);
		Motorcycle_Controller plane = Motorcycle_Controller.Instance;
		Transform needle = GameObject.Find("needle").transform;
		Transform cam = Camera.main.transform;
		Assert.Equal(0f, needle.localEulerAngles.z);
		// Lever up: the needle turns clockwise after the speed, easing behind it.
		Play("drag lever 0 300\nframes 150");
		float angle = Signed(needle.localEulerAngles.z);
		Assert.InRange(angle, -plane.forwardSpeed * 300f / 14f, -20f);
		// Beside ring 0 (x 0, z 150): its green dot lies right, near, at full size; the beacon
		// (x -40, z 300) is out of range, so its dot sits on the edge in its direction, smaller.
		Put(-50f, 1.5f, 150f);
		Host.Frames(90);
		Vector3 me = plane.body.position;
		Transform dot = MeshRadar.texes[MeshRadar.targetList.IndexOf(GameObject.Find("ring_0"))].transform;
		Assert.Equal("radar_green", dot.GetComponent<Renderer>().material.name);
		Vector2 rel = new Vector2(-me.x, 150f - me.z) / 100f;
		Vector2 at = rel * Mathf.Sin(rel.magnitude * Mathf.PI / 2f) * 0.48f;
		Near(at.x, dot.localPosition.x, 0.005f);
		Near(at.y, dot.localPosition.y, 0.005f);
		Near(0.05f, dot.localScale.x, 0.001f);
		dot = MeshRadar.texes[MeshRadar.targetList.IndexOf(GameObject.Find("beacon"))].transform;
		at = new Vector2(-40f - me.x, 300f - me.z).normalized * 0.48f;
		Near(at.x, dot.localPosition.x, 0.005f);
		Near(at.y, dot.localPosition.y, 0.005f);
		Near(0.04f, dot.localScale.x, 0.001f);
		// The camera has caught up with its place behind the plane and looks at it.
		Assert.True(Vector3.Distance(cam.position, CameraFollow2D.self.camPosTarget.transform.position) < 1.5f);
		Assert.True(Vector3.Angle(cam.forward, me - cam.position) < 3f);
		// Back to the menu parks it at its menu place, where it stays.
		Play("click exit_ingame\nframes 30");
		Assert.Equal(new Vector3(0f, 4f, -12f), cam.position);
		Assert.Equal(Quaternion.identity, cam.rotation);
	}

	static AudioSource Source(string clip) {
		foreach (AudioSource s in Object.FindObjectsOfType<AudioSource>()) {
			if (s.clip != null && s.clip.name == clip) {
				return s;
			}
		}
		return null;
	}

	[Fact]
	void Sound() {
		// SoundHandler keeps its sources in static lists, which outlive the scenes of earlier tests
		// (the game loads its scene once): drop the dead ones.
		foreach (string list in new string[] { "sources", "chatterSources" }) {
			((List<AudioSource>)typeof(SoundHandler).GetField(list, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).RemoveAll(s => s == null);
		}
		SoundHandler sound = SoundHandler.self;
		AudioSource crash = Source("crash");
		SoundHandler.playClip(sound.clip_crash, true, true, 0.8f);
		Assert.True(crash.isPlaying);
		Assert.True(crash.loop);
		Assert.Equal(0.8f, crash.pitch);
		Assert.False(Source("crash_2").isPlaying);
		// Stopping leaves the loop on.
		SoundHandler.playClip(sound.clip_crash, false);
		Assert.False(crash.isPlaying);
		Assert.True(crash.loop);
		SoundHandler.playChatter();
		Assert.True(Source("chatter_1").isPlaying ^ Source("chatter_2").isPlaying);
	}

	[Fact]
	void Scenery() {
		StartLevel(18);
		// 18 * 100 + 300 is capped at 2000.
		Assert.Equal(2000, GameObject.Find("snow").GetComponent<ParticleSystem>().maxParticles);
		// The trees stood at y 30 over the ground, whose top is at y 0.
		foreach (Transform tree in GameObject.Find("trees").transform) {
			Near(0f, tree.position.y);
		}
		// 60 frames: 1 s at 2 to 2.2 degrees a second.
		Transform sky = GameObject.Find("sky").transform;
		float yaw = sky.eulerAngles.y;
		Host.Frames(60);
		Assert.InRange(sky.eulerAngles.y - yaw, 2f, 2.2f);
		PlayerPrefs.SetInt("badges_3", 1);
		Play("click exit_ingame\nframes 2\nclick level_3\nframes 2\nclick brief_start\nframes 60");
		Assert.Equal(600, GameObject.Find("snow").GetComponent<ParticleSystem>().maxParticles);
		// The font size is the shorter side over fontSize; without a GUIText it warns.
		GUIText text = new GameObject("text").AddComponent<GUIText>();
		text.gameObject.AddComponent<guiTextScaling>();
		new GameObject("bare").AddComponent<guiTextScaling>();
		Screen.SetResolution(1920, 1080, true);
		try {
			Assert.Contains("WARNING: Failed to find GUI Text to scale!", Play("frames 2"));
			Assert.Equal(34, text.fontSize);
		}
		finally {
			Screen.SetResolution(960, 640, true);
		}
	}

	static GUITexture Texture(string name, Rect inset, float x = 0f) {
		GameObject go = new GameObject(name);
		go.transform.position = new Vector3(x, 0f, 0f);
		GUITexture gui = go.AddComponent<GUITexture>();
		gui.pixelInset = inset;
		return gui;
	}

	[Fact]
	void LegacyLever() {
		// The steering lever's graphic rests with y at 70 and may go up to 130 (-1 to 1).
		Lever steer = Texture("steer", new Rect(100, 100, 60, 60)).gameObject.AddComponent<Lever>();
		// The throttle sits 0.5 of the screen (480 px) further right.
		Lever accel = Texture("accel", new Rect(100, 100, 60, 60), 0.5f).gameObject.AddComponent<Lever>();
		accel.isAccel = true;
		GUITexture bg = Texture("accel_bg", new Rect(100, 100, 60, 60), 0.5f);
		bg.gameObject.AddComponent<Lever_BG>();
		Play("frames 2");
		Assert.Equal(new Vector2(0f, -1f), Lever.staticPosition);
		Near(580f, bg.pixelInset.x);
		// A finger drags the graphic up, one step at a time, and it stops at its top.
		Play("touch 130 100\nframes 1\ntouch 130 129\nframes 1\ntouch 130 145\nframes 1");
		Near(0.5f, Lever.staticPosition.y);
		Play("touch 130 170\nframes 1");
		Assert.Equal(new Vector2(0f, 1f), Lever.staticPosition);
		Assert.Equal(130f, steer.GetComponent<GUITexture>().pixelInset.y);
		// Let go, the steering lever springs back.
		Play("untouch\nframes 2");
		Assert.Equal(-1f, Lever.staticPosition.y);
		// The throttle publishes the other position and keeps it when let go.
		Play("touch 610 100\nframes 1\ntouch 610 129\nframes 1\ntouch 610 145\nframes 1\nuntouch\nframes 2");
		Near(0.5f, Lever.otherStaticPosition.y);
		Assert.Equal(-1f, Lever.staticPosition.y);
		// Set from code, the throttle's graphic goes where a finger would put it.
		accel.SetSpeed(-0.5f);
		Play("frames 1");
		Near(-0.5f, Lever.otherStaticPosition.y);
		// The autopilot hides it and its background; a finger then does nothing.
		accel.ToggleAutoPilot(true);
		Assert.False(accel.GetComponent<GUITexture>().enabled);
		Assert.False(bg.enabled);
		Play("touch 610 100\nframes 1\ntouch 610 129\nframes 1");
		Assert.Equal(0f, accel.position.y);
		Assert.Equal(70f, accel.GetComponent<GUITexture>().pixelInset.y);
		accel.ToggleAutoPilot(false);
		Assert.True(accel.GetComponent<GUITexture>().enabled);
		Assert.True(bg.enabled);
	}

	static void Inset(GUITexture gui, float x, float y, float w, float h) {
		Rect r = gui.pixelInset;
		Assert.Equal(new float[] { x, y, w, h }, new float[] { r.x, r.y, r.width, r.height }, (a, b) => Mathf.Abs(a - b) < 0.01f);
	}

	[Fact]
	void MobileControls() {
		Dictionary<string, GUITexture> buttons = new Dictionary<string, GUITexture>();
		foreach (string name in new string[] { "brake", "throttle", "left", "right", "undo", "jump", "esc" }) {
			buttons[name] = Texture(name, new Rect());
		}
		new GameObject("mobile").AddComponent<mobileControlsCS>();
		// Twice the 1024 x 768 design: everything doubles but the exit's x.
		Screen.SetResolution(2048, 1536, true);
		try {
			Play("frames 1");
		}
		finally {
			Screen.SetResolution(960, 640, true);
		}
		Inset(buttons["brake"], 1757.2f, 300f, 220f, 240f);
		Inset(buttons["left"], 30f, 44f, 240f, 240f);
		Inset(buttons["right"], 340f, 44f, 240f, 240f);
		Inset(buttons["jump"], 180f, 300f, 240f, 240f);
		Inset(buttons["undo"], 1817.2f, 1341.8f, 190f, 190f);
		Inset(buttons["esc"], 20f, 1341.8f, 190f, 190f);
		// y 20 of 768 scales by the height like the others.
		Inset(buttons["throttle"], 1757.2f, 40f, 220f, 240f);
	}

	[Fact]
	void WinWings() {
		StartLevel(1);
		GUITexture leftOn = GameObject.Find("wing_left_on").GetComponent<GUITexture>();
		GUITexture leftOff = GameObject.Find("wing_left_off").GetComponent<GUITexture>();
		GUITexture rightOn = GameObject.Find("wing_right_on").GetComponent<GUITexture>();
		GUITexture rightOff = GameObject.Find("wing_right_off").GetComponent<GUITexture>();
		// Late, with all rings: the left wing is the disabled one. The wings jump out to x 3 and
		// slide back a tenth of the way each frame.
		Motorcycle_Controller.Instance.timeLeft = 0f;
		LoopScript.did_get_all_loops = true;
		Menu_LevelSelect_NGUI.Instance.LevelComplete();
		Play("frames 1");
		Assert.True(leftOff.enabled && !leftOn.enabled && rightOn.enabled && !rightOff.enabled);
		Near(-2.8f, leftOn.transform.position.x);
		Near(2.8f, rightOff.transform.position.x);
		Near(0.6f, rightOn.transform.position.y);
		Play("frames 120");
		Near(1f, rightOn.transform.position.x);
		// In time but a ring missed: the right one.
		Motorcycle_Controller.Instance.timeLeft = 10f;
		LoopScript.did_get_all_loops = false;
		Menu_LevelSelect_NGUI.Instance.LevelComplete();
		Play("frames 1");
		Assert.True(leftOn.enabled && !leftOff.enabled && rightOff.enabled && !rightOn.enabled);
		Near(2.8f, rightOn.transform.position.x);
	}

	[Fact]
	void EquipItemsEquipsKnownItems() {
		InvDatabase db = new GameObject("db").AddComponent<InvDatabase>();
		InvBaseItem sword = new InvBaseItem { id = 1, minItemLevel = 5, maxItemLevel = 8 };
		InvBaseItem shield = new InvBaseItem { id = 2, minItemLevel = 3, maxItemLevel = 3 };
		db.items.Add(sword);
		db.items.Add(shield);
		GameObject hero = new GameObject("hero");
		hero.AddComponent<EquipItems>().itemIDs = new int[] { 1, 7, 2 };
		Assert.Contains("WARNING: Can't resolve the item ID of 7", Play("frames 1"));
		List<InvGameItem> items = hero.GetComponent<InvEquipment>().equippedItems;
		Assert.Equal(2, items.Count);
		Assert.Same(sword, items[0].baseItem);
		Assert.InRange(items[0].itemLevel, 5, 8);
		Assert.Same(shield, items[1].baseItem);
		Assert.Equal(3, items[1].itemLevel);
		Assert.Null(hero.GetComponent<EquipItems>());
	}

	[Fact]
	void BatteryColourGradient() {
		StartLevel(1);
		BatteryIndicator battery = BatteryIndicator.Instance;
		UILabel bot = battery.botLabel;
		// Green toward yellow up to half the scale, then toward red.
		battery.FlashArrowMsg("a", -1, false, 0f, false, 10f, 2f);
		Assert.Equal(new Color(0.4f, 1f, 0f), bot.color);
		Assert.False(bot.applyGradient);
		battery.FlashArrowMsg("b", -1, false, 0f, false, 10f, 5f);
		Assert.Equal(new Color(1f, 1f, 0f), bot.color);
		battery.FlashArrowMsg("c", -1, false, 0f, false, 10f, 10f);
		Assert.Equal(new Color(1f, 0.5f, 0f), bot.color);
		Assert.Equal("c", bot.text);
		// A plain message afterwards has the label's own colour and gradient back.
		battery.FlashArrowMsg("d");
		Assert.Equal(Color.white, bot.color);
		Assert.True(bot.applyGradient);
	}
}
