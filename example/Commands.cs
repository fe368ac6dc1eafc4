/*
 * Turns one line of text into a simulated player action or a report on the game, writing any
 * message to the given writer. Run splits the line into words, skips blank lines and those that
 * start with #, and dispatches on the first word. A wrong word count, or a number that doesn't
 * parse, ends in the same unknown command message. Actions reach the game through SendMessage on
 * objects found by name, or through Input's touch and key calls, while show and prefs only read
 * state.
 */
using UnityEngine;
using System.IO;
using System.Globalization;

/// <summary>
/// One typed command: NGUI's or the phone's part of a player's action, or a look at the game.
/// </summary>
public static class Commands {
	// The screens that show lists, by object name.
	static readonly string[] screens = { "intro", "options", "level_select", "loading_screen", "brief", "win",
		"win_last", "fail", "dialog", "back_window", "controls" };
	
	// The keys the game stores ("best" is a float).
	static readonly string[] keys = { "numLoads", "numPlays", "levelMax", "hintArrowEnabled", "autoTakeoffEnabled",
		"shownRateScreen", "medal", "best" };
	
	public static void Run(string line, TextWriter output) {
		// RemoveEmptyEntries lets runs of spaces or tabs separate words, so "click   gear" gives
		// two words.
		string[] w = line.Trim().Split(new char[] { ' ', '\t' }, System.StringSplitOptions.RemoveEmptyEntries);
		// A first word that starts with # makes the whole line a comment.
		if(w.Length == 0 || w[0].StartsWith("#")) {
			return;
		}
		try {
			// Each handled case returns. A break leaves the switch and falls through to the
			// unknown command message.
			switch(w[0]) {
			case "frames":
				if(w.Length != 2) break;
				// int.Parse rejects "10.5" with a FormatException, which is caught below.
				Host.Frames(int.Parse(w[1], CultureInfo.InvariantCulture));
				return;
			case "click":
				if(w.Length != 2) break;
				// GameObject.Find returns only active objects, so a button on a hidden screen
				// reports nothing to click.
				GameObject button = GameObject.Find(w[1]);
				// NGUI only clicks what it can hit: an active object whose collider is on.
				if(button == null || (button.collider != null && !button.collider.enabled)) {
					output.WriteLine("nothing to click: " + w[1]);
				}
				else {
					button.SendMessage("OnClick");
				}
				return;
			case "drag":
				if(w.Length != 4) break;
				// For example, "drag joystick 20 -5" sends (20, -5). Joystick_NGUI adds each drag
				// to its position, so drags build up until release sends OnDragEnd.
				Send(w[1], "OnDrag", new Vector2(Num(w[2]), Num(w[3])), output);
				return;
			case "release":
				if(w.Length != 2) break;
				Send(w[1], "OnDragEnd", null, output);
				return;
			case "slider":
				if(w.Length != 3) break;
				GameObject slider = GameObject.Find(w[1]);
				if(slider == null || slider.GetComponent<UISlider>() == null) {
					output.WriteLine("no slider: " + w[1]);
				}
				else {
					// As NGUI's onChange would: the value, then the widget's handler.
					slider.GetComponent<UISlider>().value = Num(w[2]);
					slider.SendMessage("SwitchState");
				}
				return;
			case "send":
				if(w.Length != 3) break;
				// send calls any named method on the object with no argument.
				Send(w[1], w[2], null, output);
				return;
			case "touch":
				if(w.Length != 3) break;
				Input.HoldTouch(new Vector2(Num(w[1]), Num(w[2])));
				return;
			case "untouch":
				if(w.Length != 1) break;
				Input.ReleaseTouch();
				return;
			case "key":
				// Only escape is accepted; any other key name falls through to the unknown command
				// message.
				if(w.Length != 2 || w[1] != "escape") break;
				Input.PressKey(KeyCode.Escape);
				return;
			case "show":
				if(w.Length != 1) break;
				Show(output);
				return;
			case "prefs":
				if(w.Length != 1) break;
				Prefs(output);
				return;
			}
		}
		catch(System.FormatException) {
		}
		// A FormatException also lands here, so a bad number prints the same message as an unknown
		// word.
		output.WriteLine("unknown command: " + line.Trim());
	}
	
	static float Num(string s) {
		return float.Parse(s, CultureInfo.InvariantCulture);
	}
	
	static string Num2(float f) {
		// Always two decimals with a point, whatever the culture: 3.14159 prints as 3.14.
		return f.ToString("0.00", CultureInfo.InvariantCulture);
	}
	
	/// <summary>
	/// A null value sends the message with no argument.
	/// </summary>
	static void Send(string name, string message, object value, TextWriter output) {
		GameObject go = GameObject.Find(name);
		if(go == null) {
			output.WriteLine("no active object: " + name);
		}
		else if(value == null) {
			go.SendMessage(message);
		}
		else {
			go.SendMessage(message, value);
		}
	}
	
	static void Show(TextWriter output) {
		foreach(string screen in screens) {
			if(GameObject.Find(screen) != null) {
				output.WriteLine("screen: " + screen);
			}
		}
		foreach(UILabel label in Object.FindObjectsOfType<UILabel>()) {
			if(label.enabled) {
				// Newlines are written as \n so each label stays on one output line.
				output.WriteLine("label " + label.name + ": " + label.text.Replace("\n", "\\n"));
			}
		}
		foreach(UISprite sprite in Object.FindObjectsOfType<UISprite>()) {
			if(sprite.enabled) {
				output.WriteLine("sprite " + sprite.name + ": " + sprite.spriteName);
			}
		}
		Motorcycle_Controller plane = Motorcycle_Controller.Instance;
		// The plane line is printed only when both a plane and the level select exist.
		if(plane != null && Menu_LevelSelect_NGUI.Instance != null) {
			Vector3 p = plane.body.transform.position;
			output.WriteLine("plane: level " + Menu_LevelSelect_NGUI.Instance.currentLevelID
				+ " pos (" + Num2(p.x) + ", " + Num2(p.y) + ", " + Num2(p.z) + ")"
				+ " altitude " + Num2(plane.altitude) + " speed " + Num2(plane.forwardSpeed)
				+ " engine " + Num2(plane.enginePercent) + " onGround " + plane.onGround
				+ " points " + LoopScript.currentId + "/" + LoopScript.highestId
				+ " timeLeft " + Num2(plane.timeLeft) + " crash " + plane.crash + " finish " + BodyTrigger.finish);
		}
	}
	
	static void Prefs(TextWriter output) {
		foreach(string key in keys) {
			if(PlayerPrefs.HasKey(key)) {
				// Only keys that are present are listed. "best" is read as a float and every other
				// key as an int.
				output.WriteLine(key + "=" + (key == "best" ? PlayerPrefs.GetFloat(key).ToString(CultureInfo.InvariantCulture) : PlayerPrefs.GetInt(key).ToString()));
			}
		}
		// The badge keys run from badges_1 to badges_20, one per level.
		for(int i = 1; i <= 20; i++) {
			if(PlayerPrefs.HasKey("badges_" + i)) {
				output.WriteLine("badges_" + i + "=" + PlayerPrefs.GetInt("badges_" + i));
			}
		}
	}
}
