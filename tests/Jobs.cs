// One test a job of the game, driven through the example's levels and commands, then the rules they rest on.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// xUnit builds a new Jobs for each test, so each gets its own Game and output; parallel runs are
/// off because engine and scripts keep static state.
/// </summary>
public class Jobs {
	StringWriter output = new StringWriter();
	Game game;

	public Jobs() {
		Console.SetOut(output);
		// statics outlive a test's game, as they would not outlive the app
		game_master.go_to_stage_screen = game_master.go_to_home_screen = false;
		// The new master's Awake, on the first frame, makes fresh progress arrays with only world
		// 1 stage 1 playable.
		game = new Game(false);
	}

	// what the commands printed
	string Run(params string[] commands) {
		// Cleared first so the result holds only this call's printing.
		output.GetStringBuilder().Clear();
		foreach (var c in commands) game.Run(c);
		return output.ToString();
	}

	// the screen now
	string Shown() { return Run("wait 0"); }

	// the n-th object of that name shown on the screen
	static string Point(string name, int n = 0) {
		// n counts matches over every object of the name and every enabled camera, in
		// Engine.objects order; ElementAt throws when there are fewer.
		var cameras = Engine.objects.Select(g => g.GetComponent<Camera>()).Where(c => c && c.enabled).ToList();
		return Engine.objects.Where(g => g.name == name).SelectMany(g => cameras.Select(c => Game.Screen(c, g))).Where(p => p != null).ElementAt(n);
	}

	/// <summary>
	/// Taps the point, then waits 1 s, 20 frames, returning all that was printed.
	/// </summary>
	string Tap(string name, int n = 0) { return Run("tap " + Point(name, n), "wait 1"); }

	// from the home screen into a stage of world 1
	void Play(int stage) {
		// 2.5 s takes the menu past the logo to the home screen, as the first test checks.
		Run("wait 2.5");
		Tap("ico_start");
		Tap("world_icon");
		Tap("Ico_stage", stage);
	}

	// parks the car in the bay when that many seconds are left
	string Park(float left) {
		// Places the car once about 60.45 − left seconds have passed since the level loaded; left
		// 40 at 1.2 s in gives wait 19.25, or 385 frames, then 4 more frames.
		float wait = 60.45f - left - Time.timeSinceLevelLoad;
		return Run("wait " + wait.ToString(CultureInfo.InvariantCulture), "car 2 0", "wait 0.2");
	}

	[Fact]
	public void Menu_start_shows_the_logo_then_home_with_music_banner_and_ad() {
		// The logo camera is shown 1 s in; by 2.5 s home has replaced it.
		Assert.Contains("[logo_camera]", Run("wait 1"));
		var run = Run("wait 1.5");
		Assert.Contains("[home_camera]", run);
		Assert.Contains("[home_background_camera]", run);
		Assert.Contains("game_master plays menu_music, looping", run);
		Assert.True(AdMob.banner);
		Assert.Contains("AdMob interstitial shown", run);

		// without a logo camera, home comes at once
		game = new Game(false);
		((manage_menu)GameObject.Find("manage_menu").GetComponent("manage_menu")).screen_logo = null;
		Assert.Contains("[home_camera]", Run("wait 0.1"));
	}

	[Fact]
	public void Touch_navigation_opens_screens_and_goes_back() {
		Run("wait 2.5");
		var run = Tap("ico_start");
		Assert.Contains("manage_menu plays tap_sfx", run);
		Assert.Contains("ico_start animates tap_icon", run);
		Assert.Contains("[world_select_camera]", Shown());
		Tap("ico_back");
		Assert.Contains("[home_camera]", Shown());
		// options opens the home background on the menu's, and has no back button
		foreach (var (icon, screen) in new[] { ("ico_credits", "[credits_camera]"), ("ico_options", "[home_background_camera]"), ("ico_social", "[loading_camera]") }) {
			Tap(icon);
			Assert.Contains(screen, Shown());
			Assert.Contains("[menu_background_camera]", Shown());
			Run(icon == "ico_options" ? "esc" : "tap " + Point("ico_back"), "wait 1");
			Assert.Contains("[home_camera]", Shown());
		}
		// a second tap while a change is pending is not read
		Run("tap " + Point("ico_start"), "tap " + Point("ico_credits"), "wait 1");
		Assert.DoesNotContain("[credits_camera]", Shown());
		Assert.Contains("[world_select_camera]", Shown());
	}

	[Fact]
	public void Mouse_navigation_in_test_mode() {
		game = new Game(true);
		Run("wait 2.5");
		Assert.Contains("[world_select_camera]", Run("click " + Point("ico_start"), "wait 1"));
	}

	[Fact]
	public void Escape_goes_back_quits_from_home_and_waits_when_not_allowed() {
		Run("wait 2.5");
		Tap("ico_credits");
		Run("esc");
		Assert.Contains("[home_camera]", Shown());
		Assert.False(Engine.quit);
		game_master._allow_ESC = false;
		Run("esc");
		Assert.False(Engine.quit);
		game_master._allow_ESC = true;
		Run("esc");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void Worlds_open_when_playable_and_refuse_when_locked() {
		Run("wait 2.5");
		Tap("ico_start");
		// Index 1 is world 2, locked while only world 1's first stage is playable.
		var run = Tap("world_icon", 1);
		Assert.Contains("manage_menu plays tap_error_sfx", run);
		Assert.Contains("world_icon animates tap_icon_error", run);
		Assert.DoesNotContain("[stage_list_camera]", Shown());
		// a tap elsewhere while the world opens is not read
		Run("tap " + Point("world_icon", 0), "tap 10 10", "wait 1");
		// ico_back at (3, −1.8) from the list's centre shows at (700 60), stage 1 at (160 340).
		Assert.Contains("[stage_list_camera] ico_back (700 60) Ico_stage (160 340) text \"1\"", Shown());
	}

	[Fact]
	public void Stage_lists_show_numbers_padlocks_stars_and_backgrounds() {
		// One frame runs the master's Awake, so the progress arrays exist before the test writes
		// into them.
		Run("wait 0.05");
		game_master.stage_solved[0, 0] = true;
		game_master.stage_stars_score[0, 0] = 2;
		game_master.stage_playable[1, 0] = true;
		// Unlinked so the kept master does not die with its camera; the reload's new master
		// destroys itself in Awake and the edited progress survives.
		game_master.Unlink_me_to_camera();
		Application.LoadLevel("menu");
		Run("wait 2.5");
		Tap("ico_start");
		Tap("world_icon");
		var list = Shown();
		Assert.Contains("[world_background_camera]", list);
		// Score 2 is expected as two star_on and one star_off, and the locked stage 2 with its
		// padlock.
		Assert.Contains("Ico_stage (160 340) text \"1\" (160 360) star_on (130 310) star_on (160 310) star_off (190 310) Ico_stage (280 340) text \"2\" (280 360) padlock", list);
		Tap("ico_back");
		Tap("world_icon", 1);
		// world 2 has no background of its own
		Assert.Contains("[menu_background_camera] menu_background (400 240)\n[stage_list_camera] ico_back (700 60) Ico_stage (160 340) text \"1\" (160 360) star_off", Shown());

		// with one world the world picker is skipped
		game = new Game(false, 2);
		Run("wait 2.5");
		Tap("ico_start");
		Assert.Contains("[stage_list_camera]", Shown());
	}

	[Fact]
	public void Tapping_a_stage_loads_it_unless_locked() {
		Run("wait 2.5");
		Tap("ico_start");
		Tap("world_icon");
		var run = Tap("Ico_stage", 1);
		Assert.Contains("manage_menu plays tap_error_sfx", run);
		Assert.Contains("Ico_stage animates tap_icon_error", run);
		Assert.Equal("menu", Application.loadedLevelName);
		run = Tap("Ico_stage", 0);
		Assert.Contains("Ico_stage animates tap_icon_stage", run);
		// Stage 1 of world 1 loads as W1_Stage_1, the name stage_master parses back.
		Assert.Equal("W1_Stage_1", Application.loadedLevelName);
		Assert.False(AdMob.banner);
		Assert.True(game_master.game_master_obj);
	}

	[Fact]
	public void Sound_toggles_music_and_tap_sounds() {
		Run("wait 2.5");
		Assert.Contains("game_master stops", Tap("ico_sound"));
		Assert.DoesNotContain("tap_sfx", Tap("ico_credits"));
		Tap("ico_back");
		Assert.Contains("game_master plays menu_music", Tap("ico_sound"));
	}

	[Fact]
	public void Parking_wins_with_stars_or_fails_when_time_runs_out() {
		Play(0);
		var run = Park(40);
		Assert.Equal(3, stage_master.star_number);
		Assert.False(GameObject.Find("CarCollection"));
		Assert.False(GameObject.Find("_TouchDriveProManager"));
		run += Run("wait 1");
		Assert.True(run.Contains("AdMob interstitial shown"), run);
		Run("wait 3.5");
		Tap("Ico_stage", 0);
		run = Run("wait 62");
		Assert.Contains("countdown \"Level Failed!\"", run);
		Assert.Equal(0, stage_master.star_number);
		Assert.False(GameObject.Find("CarCollection"));
		Assert.Contains("AdMob interstitial shown", run);
	}

	[Fact]
	public void Stars_change_at_30_and_15_seconds_left() {
		Play(0);
		// Each pair brackets a boundary: 30.2 and 29.9 left around 30, 15.2 and 14.9 around 15.
		foreach (var (left, stars) in new[] { (30.2f, 3), (29.9f, 2), (15.2f, 2), (14.9f, 1) }) {
			Park(left);
			Assert.Equal(stars, stage_master.star_number);
			// 3.5 s passes stage_master's 3 s exit delay, back to the stage list.
			Run("wait 3.5");
			Tap("Ico_stage", 0);
		}
	}

	[Fact]
	public void No_win_with_three_sensors_in_the_bay_or_a_moving_car() {
		Play(0);
		// car 2 0.2 leaves the sensor at (1.4, 0.55) outside the bay; then each command moves the
		// car in its frame, the last by 0.05 in 0.05 s, a VehicleSpeed of 1.
		Run("car 2 0.2", "wait 1", "car 2 0", "car 2.05 0");
		Assert.True(GameObject.Find("CarCollection"));
		// Two frames without a move bring VehicleSpeed to 0, and the win follows.
		Run("wait 0.1");
		Assert.False(GameObject.Find("CarCollection"));
	}

	[Fact]
	public void A_win_opens_the_next_stage_and_the_stage_list_a_loss_home() {
		Play(0);
		Park(40);
		Run("wait 3.5");
		Assert.Contains("[stage_list_camera] ico_back (700 60) Ico_stage (160 340) text \"1\" (160 360) star_on (130 310) star_on (160 310) star_on (190 310) Ico_stage (280 340) text \"2\" (280 360) star_off", Shown());
		// a worse replay keeps the best stars
		Tap("Ico_stage", 0);
		// Parking with 10 s left is expected to score fewer stars than the 3 kept.
		Park(10);
		Run("wait 3.5");
		Assert.Equal(3, game_master.stage_stars_score[0, 0]);
		Tap("Ico_stage", 0);
		// After 64 s unparked the test expects the loss path, which opens the menu on home.
		Run("wait 64");
		Assert.Contains("[home_camera]", Shown());
		Assert.False(game_master.stage_solved[0, 2]);
	}

	[Fact]
	public void The_last_stage_of_a_world_opens_the_next_world() {
		Run("wait 0.1");
		game_master.stage_playable[0, 2] = true;
		Play(2);
		Park(40);
		Run("wait 3.5");
		// Winning the last of world 1's three stages unlocks world 2's first.
		Assert.True(game_master.stage_playable[1, 0]);
		Tap("ico_back");
		Tap("world_icon", 1);
		Assert.Contains("[stage_list_camera] ico_back (700 60) Ico_stage (160 340) text \"1\" (160 360) star_off", Shown());
	}

	[Fact]
	public void Admob_manager_puts_the_banner_up_and_down() {
		Play(0);
		// send calls the named method on every script of admobManager, as a UI event would.
		Run("send admobManager rklmalt");
		Assert.True(AdMob.banner);
		Run("send admobManager rklmdestroy");
		Assert.False(AdMob.banner);
	}
}
