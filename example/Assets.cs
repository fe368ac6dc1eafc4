/*
 * Builds the game's scenes and prefabs in code and hands each builder to Host under a scene number
 * or a prefab name. Register runs first: it names layers 8 and 10 and registers scene 0, scene 1,
 * the plane and the twenty courses. Scene 0 sets the physics step and adds the loader. Scene 1
 * creates the camera, sound, HUD and NGUI menus and fills the components' fields with the objects
 * they drive. Small helpers make named objects, sprites, labels, buttons and colliders and return
 * the new component, so the builders can chain them and set fields at once.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The project's assets, built in code: user layers, scene 0 (the loader), scene 1 (the game) and
/// the prefabs the game loads by name. Art and sound are blank placeholders.
/// </summary>
public static class Assets {
	const int GroundLayer = 10;
	/// <summary>
	/// Scene 0 copies this into Time.fixedDeltaTime, which gives 1 / 0.025 = 40 physics steps a
	/// second.
	/// </summary>
	const float FixedTimeStep = 0.025f; // the project's physics time step, "0.025 at full speed" in BatteryIndicator
	
	/// <summary>
	/// Only builders are passed here. What each lambda makes is created whenever Host calls it, not
	/// when Register runs.
	/// </summary>
	public static void Register() {
		// Plane sets layer 8 by number on the body, the wheels and the trigger, so that number
		// must match the one named here.
		LayerMask.SetLayerName(8, "Motorcycle");
		LayerMask.SetLayerName(GroundLayer, "Ground");
		// The fixed step is set before the loader object exists, so it is already in place when
		// LoadingScript is added.
		Host.RegisterScene(0, () => {
			Time.fixedDeltaTime = FixedTimeStep;
			Make("loader", null).AddComponent<LoadingScript>();
		});
		Host.RegisterScene(1, Game);
		Host.RegisterPrefab("plane_707", Plane);
		// The radar dot gets a bare MeshRenderer with no material, unlike the objects made with
		// Mesh.
		Host.RegisterPrefab("radarsphere", () => {
			GameObject dot = Make("radarsphere", null);
			dot.AddComponent<MeshRenderer>();
			return dot;
		});
		for(int i = 1; i <= 20; i++) {
			// name is declared inside the loop body, so each lambda captures its own copy; the one
			// made when i is 3 builds Course("lev_3"). A lambda that read i directly would share
			// the loop's single variable, which is 21 once the loop ends.
			string name = "lev_" + i;
			Host.RegisterPrefab(name, () => Course(name));
		}
	}
	
	// Helpers -------------------------------------------
	static GameObject Make(string name, GameObject parent, float x = 0f, float y = 0f, float z = 0f) {
		// With a null parent the position below is a world position; otherwise it is relative to
		// the parent.
		GameObject go = new GameObject(name);
		if(parent != null) {
			// Passing false keeps the local transform as it is instead of preserving the world
			// position, so the localPosition set next is measured from the parent.
			go.transform.SetParent(parent.transform, false);
		}
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}
	
	/// <summary>
	/// Returns the same object so calls can nest, as in Hidden(Make(...)). Components on a hidden
	/// object don't wake until it is shown, which ControlHandler and Backscreen_Manager rely on.
	/// </summary>
	static GameObject Hidden(GameObject go) {
		go.SetActive(false);
		return go;
	}
	
	static UISprite Sprite(GameObject go, string spriteName) {
		// The sprite goes on go itself, not on a child, and only its sprite name is set.
		UISprite sprite = go.AddComponent<UISprite>();
		sprite.spriteName = spriteName;
		return sprite;
	}
	
	static UILabel Label(string name, GameObject parent, string text) {
		// The label is put on a new child of parent, so label.gameObject is that child and not
		// parent.
		UILabel label = Make(name, parent).AddComponent<UILabel>();
		label.text = text;
		return label;
	}
	
	static MenuButton_NGUI Button(string name, GameObject parent, string spriteName = "button") {
		// A sprite, a BoxCollider and MenuButton_NGUI on one child. The click command checks that
		// collider before sending OnClick, and the caller sets one flag on the returned component
		// to choose the button's role.
		GameObject go = Make(name, parent);
		Sprite(go, spriteName);
		go.AddComponent<BoxCollider>();
		return go.AddComponent<MenuButton_NGUI>();
	}
	
	static BoxCollider Box(GameObject go, Vector3 size, bool trigger, string tag = "Untagged") {
		// Box also overwrites the object's tag, with Untagged as the default. The courses tag
		// their trigger boxes with names such as HoopTrigger and LandingTrigger.
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		go.tag = tag;
		return box;
	}
	
	static GameObject Mesh(string name, GameObject parent, float x = 0f, float y = 0f, float z = 0f) {
		GameObject go = Make(name, parent, x, y, z);
		// Each call makes a new material named after the object, so no two renderers share one.
		go.AddComponent<MeshRenderer>().material = new Material(name);
		return go;
	}
	
	static ParticleSystem Particles(string name, GameObject parent, float x = 0f, float y = 0f, float z = 0f) {
		return Make(name, parent, x, y, z).AddComponent<ParticleSystem>();
	}
	
	static AudioClip Clip(string name) {
		// One sample, one channel, 44100 Hz, not streamed: a silent clip that carries only its
		// name.
		return AudioClip.Create(name, 1, 1, 44100, false);
	}
	
	// Scene 1: the game -------------------------------------------
	static void Game() {
		// Placed 4 up and 12 back with no parent. CameraFollow2D stores this as its menu position
		// and rotation in Awake.
		GameObject cam = Make("main_camera", null, 0f, 4f, -12f);
		cam.tag = "MainCamera";
		Camera camera = cam.AddComponent<Camera>();
		cam.AddComponent<CameraFollow2D>();
		
		SoundHandler sound = Make("sound", null).AddComponent<SoundHandler>();
		// Each SoundHandler field gets its own blank clip, and the chatter array holds two of
		// them.
		sound.chatterClips = new AudioClip[] { Clip("chatter_1"), Clip("chatter_2") };
		sound.clip_crash = Clip("crash");
		sound.clip_crash_2 = Clip("crash_2");
		sound.clip_button = Clip("button");
		sound.clip_typewriter = Clip("typewriter");
		sound.clip_gear_up = Clip("gear_up");
		sound.clip_gear_down = Clip("gear_down");
		sound.clip_stall = Clip("stall");
		sound.clip_touch = Clip("touch");
		sound.clip_pop = Clip("pop");
		sound.clip_alarm = Clip("alarm");
		sound.clip_seatbelt = Clip("seatbelt");
		
		LoopManager loops = Make("loop_manager", null).AddComponent<LoopManager>();
		loops.mat_loop_enabled = new Material("loop_enabled");
		loops.mat_loop_disabled = new Material("loop_disabled");
		loops.mat_loop_hidden = new Material("loop_hidden");
		
		GameObject persistentObject = Make("persistent", null);
		// The radar and speed quads are children of the persistent object, and both are given the
		// same main camera.
		Persistent persistent = persistentObject.AddComponent<Persistent>();
		persistent.radar_quad = Mesh("radar_quad", persistentObject);
		MeshRadar radar = persistent.radar_quad.AddComponent<MeshRadar>();
		radar.mainCam = camera;
		radar.mat_green = new Material("radar_green");
		radar.mat_white = new Material("radar_white");
		radar.mat_grey = new Material("radar_grey");
		persistent.velo_quad = Mesh("velo_quad", persistentObject);
		MeshVelo velo = persistent.velo_quad.AddComponent<MeshVelo>();
		velo.mainCam = camera;
		// The needle is a child of the speed quad, so it moves with it.
		velo.needleHolder = Mesh("needle", persistent.velo_quad);
		
		// Persistent's Start looks up autoPilot.self and sets its enabled state from the saved
		// assisted takeoff option.
		Make("autopilot", null).AddComponent<autoPilot>();
		ControlHandler controls = Make("control_handler", null).AddComponent<ControlHandler>();
		
		// The menus stand far below every course, out of the plane's way.
		GameObject ui = Make("ui_root", null, 0f, -1000f, 0f);
		// The window starts hidden, which matches Backscreen_Manager's initial false state, so the
		// first escape opens it.
		GameObject back = Make("back_manager", ui);
		GameObject window = Hidden(Make("back_window", back));
		back.AddComponent<Backscreen_Manager>().Window = window;
		Label("back_text", window, "Paused");
		
		GameObject ask = Make("ask_dialog", ui);
		AskDialog dialog = ask.AddComponent<AskDialog>();
		// The dialog starts hidden. ShowDialog sets the text and then shows it.
		dialog.Dialog = Hidden(Make("dialog", ask));
		dialog.DialogText = Label("dialog_text", dialog.Dialog, "");
		
		GameObject battery = Make("battery", ui);
		BatteryIndicator indicator = battery.AddComponent<BatteryIndicator>();
		indicator.topLabel = Label("top_label", battery, "");
		indicator.botLabel = Label("bot_label", battery, "");
		// Both labels are hidden after being assigned, so the indicator keeps references to the
		// inactive objects.
		Hidden(indicator.topLabel.gameObject);
		Hidden(indicator.botLabel.gameObject);
		for(int i = 0; i < 4; i++) {
			// Four hidden arrows sit at y = -200 and x = -300 + 200 * i, giving -300, -100, 100
			// and 300. The TweenPosition and the 40-up movement are added in the same order, so
			// arrows[i] and arrowMovement[i] refer to the same arrow.
			GameObject arrow = Hidden(Make("arrow_" + i, battery, -300f + 200f * i, -200f));
			Sprite(arrow, "arrow");
			indicator.arrows.Add(arrow.AddComponent<TweenPosition>());
			indicator.arrowMovement.Add(new Vector3(0f, 40f, 0f));
		}
		
		// Both start hidden, and the intro holds references to them so its buttons can show them.
		GameObject options = Hidden(Make("options", ui));
		GameObject levelSelect = Hidden(Make("level_select", ui));
		GameObject intro = Make("intro", ui);
		Menu_Intro menuIntro = intro.AddComponent<Menu_Intro>();
		menuIntro.levelSelect = levelSelect;
		menuIntro.optionsMenu = options;
		Button("analogue_button", intro).analogueButton = true;
		Button("digital_button", intro).digitalButton = true;
		Button("options_button", intro).optionsButton = true;
		
		// A slider's name must contain "slider", because Slider builds its label names by
		// replacing that word: hint_slider gets hint_on and hint_off.
		Slider("hint_slider", options).hintArrow = true;
		Slider("takeoff_slider", options).autoTakeoff = true;
		Button("options_back", options).introButton = true;
		
		Menu_LevelSelect_NGUI select = levelSelect.AddComponent<Menu_LevelSelect_NGUI>();
		// The loading screen belongs to the level select but is made directly under the UI root.
		select.loadingScreen = Hidden(Make("loading_screen", ui));
		Label("loading_text", select.loadingScreen, "Loading...");
		for(int i = 1; i <= 20; i++) {
			// Slots 1 to 20 match the prefabs lev_1 to lev_20. Each starts with the lock sprite
			// and a collider, and level i sits at list index i - 1.
			GameObject slot = Make("level_" + i, levelSelect);
			Sprite(slot, "lock");
			slot.AddComponent<BoxCollider>();
			slot.AddComponent<SelectLevel>().LevelID = i;
			select.LevelSelect_Levels.Add(slot);
		}
		Button("select_back", levelSelect).introButton = true;
		
		GameObject ingame = Make("ingame", ui);
		Menu_Ingame menuIngame = ingame.AddComponent<Menu_Ingame>();
		
		menuIngame.BriefScreen = Hidden(Make("brief", ingame));
		UILabel title = Label("mission_title", menuIngame.BriefScreen, "");
		title.gameObject.AddComponent<TweenPosition>();
		MissionTitle_NGUI titles = title.gameObject.AddComponent<MissionTitle_NGUI>();
		MissionDescription_NGUI descriptions = Label("mission_description", menuIngame.BriefScreen, "").gameObject.AddComponent<MissionDescription_NGUI>();
		for(int i = 1; i <= 20; i++) {
			// One title and one description are added per level, in level order, so level i's text
			// is at index i - 1.
			titles.TitleList.Add("Mission " + i);
			descriptions.DescriptionList.Add("Take off, fly through the rings in order, then land and stop in the landing area.");
		}
		Button("brief_start", menuIngame.BriefScreen).briefButton = true;
		
		menuIngame.WinScreen = Hidden(Make("win", ingame));
		// Both wing sprites start with the sprite name "none".
		menuIngame.LeftWing = Sprite(Make("left_wing", menuIngame.WinScreen), "none");
		menuIngame.RightWing = Sprite(Make("right_wing", menuIngame.WinScreen), "none");
		Button("next", menuIngame.WinScreen).nextButton = true;
		Button("restart", menuIngame.WinScreen).restartButton = true;
		Button("menu", menuIngame.WinScreen).menuButton = true;
		
		// This screen has restart and menu buttons but no next button.
		menuIngame.WinScreenLastLevel = Hidden(Make("win_last", ingame));
		Button("restart", menuIngame.WinScreenLastLevel).restartButton = true;
		Button("menu", menuIngame.WinScreenLastLevel).menuButton = true;
		
		menuIngame.FailScreen = Hidden(Make("fail", ingame));
		menuIngame.CrashReason = Label("crash_reason", menuIngame.FailScreen, "");
		Button("restart", menuIngame.FailScreen).restartButton = true;
		Button("menu", menuIngame.FailScreen).menuButton = true;
		
		// The in-level widgets: the overlay and each widget start hidden.
		GameObject overlay = menuIngame.ControlsOverlay = Hidden(Make("controls", ingame));
		// ScreenText belongs to the level select but lives in the overlay, so it hides with the
		// controls.
		select.ScreenText = Label("screen_text", overlay, "");
		GameObject lever = Hidden(Make("lever", overlay));
		UISprite leverBG = Sprite(lever, "lever_bg");
		// The lever background is fixed at 116 by 256.
		leverBG.width = 116;
		leverBG.height = 256;
		lever.AddComponent<BoxCollider>();
		GameObject knob = Make("lever_knob", lever);
		Sprite(knob, "lever");
		lever.AddComponent<Lever_NGUI>().LeverObject = knob;
		
		GameObject stick = Hidden(Make("joystick", overlay));
		Sprite(stick, "joystick_bg");
		stick.AddComponent<BoxCollider>();
		// knob is reused for the stick. Joystick_NGUI moves this child's local position up to
		// MoveDistance from the centre and reads its UISprite when it wakes.
		knob = Make("joystick_knob", stick);
		Sprite(knob, "joystick");
		stick.AddComponent<Joystick_NGUI>().JoystickObject = knob;
		
		MenuButton_NGUI gear = Button("gear", overlay, "gear_forwards");
		gear.toggleGearButton = true;
		// The level select keeps the gear button's sprite so it can change the sprite, which
		// starts as gear_forwards.
		select.GearButtonSprite = gear.GetComponent<UISprite>();
		menuIngame.GearTween = gear.gameObject.AddComponent<TweenPosition>();
		MenuButton_NGUI seatbelt = Button("seatbelt", overlay, "seatbelt_icon");
		seatbelt.seatbeltButton = true;
		// The seatbelt label starts red with the text OFF.
		Label("seatbelt_label", seatbelt.gameObject, "Seatbelts OFF").color = new Color(1, 0, 0);
		MenuButton_NGUI restartIngame = Button("restart_ingame", overlay);
		restartIngame.restartIngame = true;
		MenuButton_NGUI exitIngame = Button("exit_ingame", overlay);
		exitIngame.exitIngame = true;
		MenuButton_NGUI moreGames = Button("more_games", overlay);
		moreGames.moreGamesButton = true;
		
		// The order is stick, lever, gear. hideBottomControls toggles only this list, while
		// showControls and hideControls also toggle OtherControls.
		controls.BottomControls.Add(stick);
		controls.BottomControls.Add(lever);
		controls.BottomControls.Add(Hidden(gear.gameObject));
		// These buttons and the gear are hidden here, after their setup, while the stick and lever
		// were hidden when created.
		foreach(MenuButton_NGUI other in new MenuButton_NGUI[] { seatbelt, restartIngame, exitIngame, moreGames }) {
			controls.OtherControls.Add(Hidden(other.gameObject));
		}
		
		// The win animation sits outside the UI root. The left and right wings each have on and
		// off textures at x = -1 and 1, the middle one is at 0, and all are at y = 0.6.
		GameObject winObject = Make("winimation", null);
		Winimation win = winObject.AddComponent<Winimation>();
		win.win_wing_left_enabled = Make("wing_left_on", winObject, -1f, 0.6f).AddComponent<GUITexture>();
		win.win_wing_left_disabled = Make("wing_left_off", winObject, -1f, 0.6f).AddComponent<GUITexture>();
		win.win_wing_right_enabled = Make("wing_right_on", winObject, 1f, 0.6f).AddComponent<GUITexture>();
		win.win_wing_right_disabled = Make("wing_right_off", winObject, 1f, 0.6f).AddComponent<GUITexture>();
		win.win_wing_middle = Make("wing_middle", winObject, 0f, 0.6f).AddComponent<GUITexture>();
	}
	
	static SetSliderState Slider(string name, GameObject parent) {
		// The slider's OnState and OffState labels are children of the slider object.
		GameObject go = Make(name, parent);
		Sprite(go, "slider");
		go.AddComponent<BoxCollider>();
		SetSliderState state = go.AddComponent<SetSliderState>();
		state.Slider = go.AddComponent<UISlider>();
		state.OnState = Label(name.Replace("slider", "on"), go, "ON");
		state.OffState = Label(name.Replace("slider", "off"), go, "OFF");
		return state;
	}
	
	// Prefab "plane_707" -------------------------------------------
	// The body's origin is 1.5 above the wheels' bottom; it faces +z.
	static GameObject Plane() {
		// The root carries nothing. The body child holds the Rigidbody, the collider, the engine
		// sound and the controller.
		GameObject root = Make("plane_707", null);
		GameObject body = Make("body", root);
		body.layer = 8;
		body.AddComponent<Rigidbody>();
		Box(body, new Vector3(1.2f, 1f, 4f), false);
		body.AddComponent<AudioSource>().clip = Clip("engine");
		Motorcycle_Controller plane = body.AddComponent<Motorcycle_Controller>();
		plane.body = body.GetComponent<Rigidbody>();
		
		// The nose wheel is at z = 1.5 and the two main wheels at x = ±1, z = -0.8. A wheel box
		// 0.5 tall centred at y = -1.25 has its bottom at -1.5, which gives the 1.5 above.
		Vector3[] wheelSpots = { new Vector3(0f, -1.25f, 1.5f), new Vector3(-1f, -1.25f, -0.8f), new Vector3(1f, -1.25f, -0.8f) };
		for(int i = 0; i < 3; i++) {
			// Each fold point sits at y = -0.6 above its wheel and is added in the same order, so
			// wheelFolds[i] belongs to wheels[i].
			GameObject fold = Make("gear_fold_" + i, body, wheelSpots[i].x, -0.6f, wheelSpots[i].z);
			plane.wheelFolds.Add(fold);
			GameObject wheel = Mesh("wheel_" + i, body, wheelSpots[i].x, wheelSpots[i].y, wheelSpots[i].z);
			wheel.layer = 8;
			Box(wheel, new Vector3(0.4f, 0.5f, 0.5f), false);
			// Each wheel gets its own Rigidbody, separate from the body's.
			wheel.AddComponent<Rigidbody>();
			plane.wheels.Add(wheel);
		}
		
		GameObject trigger = Make("body_trigger", body, 0f, 0.1f, 0f);
		trigger.layer = 8;
		// This trigger box is 1.4 by 5 against the body's 1.2 by 4 and is raised 0.1, so it
		// reaches past the solid body.
		Box(trigger, new Vector3(1.4f, 0.8f, 5f), true);
		trigger.AddComponent<BodyTrigger>();
		
		// The camera targets sit behind the body: 12 back and 3 up, and a closer one 9 back and 2
		// up.
		plane.camTargPos = Make("cam_target", body, 0f, 3f, -12f);
		plane.camTargPosUp = Make("cam_target_up", body, 0f, 2f, -9f);
		plane.ExplosionEffect = Particles("explosion", body);
		// The fire and smoke sit at the nose (z = 2.5), the propeller just ahead of it (2.6), and
		// the trail at the tail (-2.5), against a body that runs from -2 to 2.
		plane.EngineFires.Add(Particles("engine_fire", body, 0f, 0f, 2.5f));
		plane.EngineSmoke.Add(Particles("engine_smoke", body, 0f, 0f, 2.5f));
		plane.trails.Add(Mesh("trail", body, 0f, 0f, -2.5f));
		plane.propellors.Add(Mesh("propeller", body, 0f, 0f, 2.6f));
		plane.clockwiseFlaps.Add(Mesh("flap_left", body, -2f, 0f, -0.5f));
		plane.anticlockwiseFlaps.Add(Mesh("flap_right", body, 2f, 0f, -0.5f));
		for(int i = 0; i < 4; i++) {
			// Ailerons 0 and 1 sit at x = -3 and 3 with z = -0.5; ailerons 2 and 3 sit at x = 0, z
			// = -2.4. Each gets a 0 in aileronCurrent, so both lists stay the same length.
			plane.ailerons.Add(Mesh("aileron_" + i, body, i < 2 ? -3f + 6f * i : 0f, 0f, i < 2 ? -0.5f : -2.4f));
			plane.aileronCurrent.Add(0f);
		}
		return root;
	}
	
	// Prefabs "lev_1" .. "lev_20": one course --------------------
	// The plane starts at z = 0 facing +z; the rings stand along x = 0 and the landing area follows
	// them; the obstacle and the trigger volumes stand beside the route.
	static GameObject Course(string name) {
		GameObject root = Make(name, null);
		// The box is 2 tall and centred at y = -1, so the ground's top is y = 0. It spans x from
		// -300 to 300 and z from -150 to 1050.
		GameObject ground = Mesh("ground", root, 0f, -1f, 450f);
		ground.layer = GroundLayer;
		Box(ground, new Vector3(600f, 2f, 1200f), false);
		
		// A start height of 1.5 matches the body's origin above the wheel bottoms, so the wheels
		// rest on y = 0.
		Make("start_point", root, 0f, 1.5f, 0f).AddComponent<StartPoint>();
		// The trigger spans y from 0 to 6 and z from -10 to 10 around the start point.
		Box(Make("start_trigger", root, 0f, 3f, 0f), new Vector3(10f, 6f, 20f), true, "StartTrigger");
		
		// The rings come lower as they near the landing area: y = 11 at z = 150, 8 at z = 250 and
		// 6 at z = 330.
		float[] ringZ = { 150f, 250f, 330f };
		float[] ringY = { 11f, 8f, 6f };
		for(int i = 0; i < 3; i++) {
			LoopScript ring = Ring("ring_" + i, root, 0f, ringY[i], ringZ[i]);
			ring.id = i;
			// Only ring 1 is flagged to stay hidden until the first ring.
			ring.hideUntilFirstRing = i == 1;
			Box(ring.gameObject, new Vector3(10f, 10f, 2f), true, "HoopTrigger");
		}
		// The beacon gets no trigger box and no id.
		LoopScript beacon = Ring("beacon", root, -40f, 30f, 300f);
		beacon.isBeacon = true;
		
		// Tall enough to hold the plane's BodyTrigger while it stands on the ground.
		Box(Make("landing_area", root, 0f, 2f, 400f), new Vector3(40f, 4f, 100f), true, "LandingTrigger");
		// The finish sits at the landing area's centre and takes id 3, after rings 0 to 2. It gets
		// no box of its own.
		LoopScript finish = Ring("loop_finish", root, 0f, 2f, 400f);
		finish.id = 3;
		finish.isLanding = true;
		finish.isLast = true;
		
		// Beside the route.
		Box(Mesh("obstacle", root, 45f, 40f, 150f), new Vector3(10f, 80f, 100f), false);
		// The obstacle covers x from 40 to 50 and y from 0 to 80 and is solid. The no-fly zone
		// covers x from 100 to 200, y from 0 to 100 and z from 200 to 400.
		Box(Make("no_fly_zone", root, 150f, 50f, 300f), new Vector3(100f, 100f, 200f), true, "OOBTrigger");
		// Each zone box is 30 by 40 by 30 centred at y = 20, so it reaches from the ground to y =
		// 40.
		actionEvent stall = Make("stall_zone", root, -80f, 20f, 200f).AddComponent<actionEvent>();
		stall.Action = actionEvent.Actions.stall;
		stall.actionTime = 3f;
		Box(stall.gameObject, new Vector3(30f, 40f, 30f), true, "IgnorePlane");
		sendMsg message = Make("message_zone", root, -80f, 20f, 120f).AddComponent<sendMsg>();
		message.Message = "Keep to the rings!";
		message.arrowID = 1;
		message.doPause = true;
		message.pauseTime = 1f;
		Box(message.gameObject, new Vector3(30f, 40f, 30f), true, "IgnorePlane");
		sendToast toast = Make("toast_zone", root, 80f, 20f, 120f).AddComponent<sendToast>();
		toast.toastMessage = "You left the route.";
		toast.toastMessageAutoPilotOverride = "";
		Box(toast.gameObject, new Vector3(30f, 40f, 30f), true, "IgnorePlane");
		// These two zones are at z = 480, past the landing area's far end at 400 + 50 = 450.
		Box(Make("auto_landing_zone", root, -80f, 20f, 480f), new Vector3(30f, 40f, 30f), true, "IgnorePlane").gameObject.AddComponent<autoLandingTrigger>();
		Box(Make("autopilot_stop_zone", root, 80f, 20f, 480f), new Vector3(30f, 40f, 30f), true, "IgnorePlane").gameObject.AddComponent<forceStopAutoPilot>();
		
		weatherConditions weather = Make("weather", root).AddComponent<weatherConditions>();
		// The snow is made 50 above the course at z = 300.
		weather.SnowEffect = Particles("snow", weather.gameObject, 0f, 50f, 300f);
		Mesh("sky", root).AddComponent<skySpin>().spinSpeed = 2f;
		GameObject trees = Make("trees", root);
		for(int i = 0; i < 4; i++) {
			// Trees 0 and 1 sit at x = -40 and trees 2 and 3 at x = 40, with z = 60, 180, 300 and
			// 420. All are made at y = 30 before snapChildrenToGround is added to their parent.
			Mesh("tree_" + i, trees, i < 2 ? -40f : 40f, 30f, 60f + 120f * i);
		}
		trees.AddComponent<snapChildrenToGround>();
		// Fire adds itself to a static list when it wakes, so Fire.clearList can later destroy
		// this object.
		Particles("fire", root, 40f, 0f, 460f).gameObject.AddComponent<Fire>();
		return root;
	}
	
	static LoopScript Ring(string name, GameObject parent, float x, float y, float z) {
		// A ring is a mesh with inner and outer child meshes and a hidden hint arrow 8 above it.
		// The arrow's hintArrowAnimate doesn't wake until the arrow is shown.
		GameObject go = Mesh(name, parent, x, y, z);
		LoopScript ring = go.AddComponent<LoopScript>();
		ring.innerRing = Mesh("inner_ring", go);
		ring.outerRing = Mesh("outer_ring", go);
		ring.arrow = Hidden(Mesh("hint_arrow", go, 0f, 8f, 0f));
		ring.arrow.AddComponent<hintArrowAnimate>();
		return ring;
	}
}
