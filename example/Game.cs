// The host: plays Unity's part for the game's scripts. It builds the menu level and the parking levels
// as their scenes would hold them, runs the frames and passes the commands read from standard input.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public class Game {
	/// <summary>
	/// Seconds per simulated frame: "wait 2.5" runs 2.5 / 0.05 = 50 frames.
	/// </summary>
	public const float frame = 0.05f;
	/// <summary>
	/// Layer of the menu icons; the menu's raycast mask is 1 &lt;&lt; 8 = 256, so only Icon objects
	/// can be hit.
	/// </summary>
	const int gui = 8;
	bool mouse;
	int[] stages;

	// stages: how many in each world, three and two unless given
	public Game(bool mouse, params int[] stages) {
		this.mouse = mouse;
		this.stages = stages.Length > 0 ? stages : new[] { 3, 2 };
		// Must be set before Engine.Start, which builds the first level through this delegate.
		Engine.build = Build;
		// Start marks every object from an earlier Game destroyed, so the new game_master's Awake,
		// run on the first Step, takes the old one's place.
		Engine.Start("menu");
	}

	public static void Main(string[] args) {
		var game = new Game(args.Contains("--mouse"));
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null) game.Run(line);
	}

	static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	/// <summary>
	/// Sets one command's input for the next frame, runs the frames, then prints the screens; Step
	/// clears input after one frame, so a tap is seen once.
	/// </summary>
	public void Run(string command) {
		var a = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0) return;
		switch (a[0]) {
			case "tap": Input.touches = new[] { new Touch { phase = TouchPhase.Ended, position = new Vector2(F(a[1]), F(a[2])) } }; break;
			case "click": Input.fire1 = true; Input.mousePosition = new Vector2(F(a[1]), F(a[2])); break;
			case "esc": Input.key = KeyCode.Escape; break;
			// The car's child sensors move with it, since the transform setter shifts the whole
			// tree.
			case "car": GameObject.FindWithTag("Car").transform.position = new Vector2(F(a[1]), F(a[2])); break;
			case "send": GameObject.Find(a[1]).SendMessage(a[2]); break;
		}
		// wait t runs Math.Round(t / 0.05) frames, so "wait 0" only prints and "wait 0.2" runs 4;
		// other commands run one frame.
		for (int i = a[0] == "wait" ? (int)Math.Round(F(a[1]) / frame) : 1; i > 0 && !Engine.quit; i--) Engine.Step(frame);
		Show();
	}

	// where a camera shows an object on the screen, or null
	public static string Screen(Camera camera, GameObject g) {
		// At 100 pixels a unit, ico_start at (10, 1) seen from home_camera at (10, 0) lands at
		// (400, 340); the bounds are inclusive.
		var p = camera.WorldToScreenPoint(g.transform.position);
		return p.x >= 0 && p.x <= 800 && p.y >= 0 && p.y <= 480 ? string.Format(CultureInfo.InvariantCulture, "{0:0} {1:0}", p.x, p.y) : null;
	}

	static void Show() {
		foreach (var camera in Engine.objects.Select(g => g.GetComponent<Camera>()).Where(c => c && c.enabled).ToList()) {
			Console.Write("[" + camera.gameObject.name + "]");
			foreach (var g in Engine.objects) {
				// TextMesh wins over GUIText; either gets the object listed without a renderer,
				// its text quoted.
				var text = g.GetComponent<TextMesh>()?.text ?? g.GetComponent<GUIText>()?.text;
				if ((g.renderer && g.renderer.enabled || text != null) && Screen(camera, g) is string p)
					Console.Write(" " + g.name + (text != null ? " \"" + text + "\"" : "") + " (" + p + ")");
			}
			Console.WriteLine();
		}
	}

	/// <summary>
	/// Positions are world coordinates: the parent is set after the position, and setting it does
	/// not move the child.
	/// </summary>
	static GameObject Make(string name, float x, float y, GameObject parent = null) {
		var g = new GameObject(name);
		g.transform.position = new Vector3(x, y, 0);
		if (parent) g.transform.parent = parent.transform;
		return g;
	}

	static Camera Screen_camera(string name, float x, float y, GameObject parent = null) {
		var c = Make(name, x, y, parent);
		// Ten units behind the z = 0 plane, so a ray cast along +z meets the icon boxes ahead.
		c.transform.position = new Vector3(x, y, -10);
		return c.AddComponent<Camera>();
	}

	static GameObject Sprite(string name, float x, float y, GameObject parent = null) {
		var g = Make(name, x, y, parent);
		g.AddComponent<Renderer>();
		return g;
	}

	/// <summary>
	/// The collider and layer let the menu's raycast hit it; the Animation lets tap animations play
	/// on it.
	/// </summary>
	static GameObject Icon(string name, float x, float y, GameObject parent = null) {
		var g = Sprite(name, x, y, parent);
		g.AddComponent<Collider>();
		g.AddComponent<Animation>();
		g.layer = gui;
		return g;
	}

	static TextMesh Text(string text, float x, float y, GameObject parent = null) {
		var t = Make("text", x, y, parent).AddComponent<TextMesh>();
		t.text = text;
		return t;
	}

	void Build(string level) {
		if (level == "menu") Menu(); else Stage();
	}

	void Menu() {
		// These fields are set before the first Step, because Awake copies them into the statics
		// then.
		var master = Make("game_master", 0, 0).AddComponent<game_master>();
		master.total_stages_in_world_n = stages;
		master.allow_ESC = true;
		master.tap_sfx = new AudioClip { name = "tap_sfx" };
		master.tap_error_sfx = new AudioClip { name = "tap_error_sfx" };
		master.music = new[] { new AudioClip { name = "menu_music" } };

		var menu = Make("manage_menu", 0, 0).AddComponent<manage_menu>();
		menu.simulate_tap_with_mouse = mouse;
		menu.GUI_Layer = 1 << gui;
		menu.screen_logo = Screen_camera("logo_camera", 0, 0);
		Sprite("logo", 0, 0);
		menu.screen_home = Screen_camera("home_camera", 10, 0);
		menu.ico_start = Icon("ico_start", 10, 1);
		menu.ico_credits = Icon("ico_credits", 8.2f, -1);
		Icon("ico_options", 9.4f, -1);
		Icon("ico_social", 10.6f, -1);
		menu.ico_sound_on_off = Icon("ico_sound", 11.8f, -1);
		menu.ico_sound_on_off.AddComponent<sound_on_off_c>();
		menu.home_background = Screen_camera("home_background_camera", 20, 0);
		Sprite("home_background", 20, 0);
		menu.screen_credits = Screen_camera("credits_camera", 30, 0);
		Text("Credits", 30, 1);
		Icon("ico_back", 33, -1.8f);
		menu.menu_background = Screen_camera("menu_background_camera", 40, 0);
		Sprite("menu_background", 40, 0);
		menu.screen_loading = Screen_camera("loading_camera", 50, 0);
		Text("Loading...", 50, 1);
		Icon("ico_back", 53, -1.8f);
		menu.screen_world_select = Screen_camera("world_select_camera", 60, 0);
		// One icon per world, 2 units apart from x 59: two worlds show at (300 240) and (500 240).
		for (int w = 0; w < stages.Length; w++) {
			var ico = Icon("world_icon", 59 + 2 * w, 0).AddComponent<world_icon>();
			ico.world_n = w;
			ico.manage_menu_obj = menu.gameObject;
			Text("World " + (w + 1), 59 + 2 * w, -0.8f, ico.gameObject);
		}
		Icon("ico_back", 63, -1.8f);
		// world 2 has no background of its own: the menu's stands in
		menu.world_background = new[] { Screen_camera("world_background_camera", 70, 0), null };
		menu.world_background[0].enabled = false;
		Sprite("world_background", 70, 0);
		menu.stage_screens_pivot = Make("stage_screens", 0, 20).transform;
		menu.select_screens_spacing = 10;

		var list = Make("select_stage", 0, 0).AddComponent<select_stage>();
		// A child of the list, so each copy from the prefab gets its own camera and Instantiate
		// points my_camera at it.
		list.my_camera = Screen_camera("stage_list_camera", 0, 0, list.gameObject);
		list.my_camera.enabled = false;
		Icon("ico_back", 3, -1.8f, list.gameObject);
		var stage = Icon("Ico_stage", 0, 0).AddComponent<stage_ico_c>();
		stage.number_text = Text("", 0, 0.2f, stage.gameObject).gameObject;
		stage.padlock_ico = Sprite("padlock", 0, 0, stage.gameObject);
		stage.star_on = new GameObject[3];
		stage.star_off = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			// Stars sit 0.3 apart, 0.3 below the icon: an icon at (160 340) has them at 130, 160,
			// 190 across, 310 down.
			stage.star_on[i] = Sprite("star_on", 0.3f * i - 0.3f, -0.3f, stage.gameObject);
			stage.star_off[i] = Sprite("star_off", 0.3f * i - 0.3f, -0.3f, stage.gameObject);
		}
		// Prefab takes the icon and its children out of Engine.objects, so only copies are
		// stepped, found or shown.
		list.ico_stage_obj = Engine.Prefab(stage.gameObject);
		menu.select_stage_obj = Engine.Prefab(list.gameObject);
	}

	// a parking stage: the car comes before the bay, so its speed is measured before the bay reads it
	void Stage() {
		Screen_camera("stage_camera", 0, 0);
		var cars = Make("CarCollection", 0, 0);
		var car = Sprite("car", -2, 0, cars);
		car.tag = "Car";
		car.AddComponent<UnityCar20_TouchDrivePro>();
		// Corner sensors: with the car at (2, 0) all lie in the bay box, x 1.2 to 2.8, y −0.5 to
		// 0.5; at (2, 0.2) the one at (1.4, 0.55) is out.
		foreach (var (x, y) in new[] { (0.6f, 0.25f), (0.6f, -0.25f), (-0.6f, 0.35f), (-0.6f, -0.35f) })
			Make("carsensor", x - 2, y, car).tag = "carsensor";
		Sprite("_TouchDriveProManager", 0, -2);
		Make("admobManager", 0, 0).AddComponent<admobManager>();
		var bay = Sprite("bay", 2, 0);
		bay.AddComponent<Collider>().size = new Vector3(1.6f, 1, 1);
		var park = bay.AddComponent<park>();
		park.unitypro20 = car;
		park.countDown = Make("countdown", 0, 2).AddComponent<GUIText>();
		park.stage_master_obj = Make("stage_master", 0, 0);
		park.stage_master_obj.AddComponent<stage_master>();
	}
}
