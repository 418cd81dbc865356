/*
 * Plays command strings through play.run and checks the printed draw lists, active objects, ad and
 * analytics lines, PlayerPrefs and the player's fields. The constructor resets the statics that
 * outlive a scene load, since every test shares them. run swaps Console.Out for each call, and
 * tests that call it more than once act on the scene the earlier call left.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// Each test plays the game through example/'s scenes and command loop, as a fresh start would.
public class play_tests
{
	public play_tests()
	{
		PlayerPrefs.DeleteAll();
		Time.timeScale = 1f;
		AudioListener.pause = false;
		Input.axes.Clear();
		car_selection.car_selected = 0;
	}

	// Commands are separated by '; '; returns what the run printed.
	static string run(string commands)
	{
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		play.run(new StringReader(commands.Replace("; ", "\n")));
		return output.ToString();
	}

	static player_controls player()
	{
		return GameObject.FindGameObjectWithTag("Player").GetComponent("player_controls") as player_controls;
	}

	[Fact]
	public void race_hud_shows_the_run_its_streak_trays_and_the_missile()
	{
		// Vertical 1 adds 20/30 speed a frame: 80 after 120 frames and 90 after 15 more, shown as
		// 180 KmH. Speed passes 60 at frame 90, so the high-speed streak runs. Horizontal -1 moves
		// the lane from 0.5 below 0 within six frames, starting the opposite-lane streak.
		string racing = run("load level2; axis Vertical 1; frames 120; pass; axis Horizontal -1; frames 15; screen");
		Assert.Contains("label 180 KmH", racing);
		Assert.Contains("label x3", racing);
		Assert.Matches(@"label 0\.\d\d km", racing);
		Assert.Contains("texture hs_tray (1019", racing);
		Assert.Contains("texture op_dir_tray (28", racing);
		Assert.Contains("label x1 (64", racing);
		// Within 90 frames speed falls to 30, the lane climbs back above 0, and over 3 s pass
		// since the close call, so all three streaks end.
		string calm = run("axis Vertical -1; axis Horizontal 1; frames 90; screen");
		Assert.DoesNotContain("hs_tray", calm);
		Assert.DoesNotContain("op_dir_tray", calm);
		Assert.DoesNotContain("combo_tray", calm);
		// x2 is the missile count after one launch.
		string fired = run("press Fire1; frames 1; screen");
		Assert.Contains("label x2", fired);
		Assert.Contains("label 10s", fired);
		Assert.Contains("gui texture fire_btn_green", fired);
	}

	[Fact]
	public void streaks_reset_while_totals_stay_and_missiles_wait_for_the_one_in_flight()
	{
		// Over 95 frames, speed 80 falls by 2/3 a frame to about 17, and more than 3 s pass, so
		// both streaks reset while the totals keep their counts.
		run("load level2; axis Vertical 1; frames 120; pass; pass; axis Vertical -1; frames 95");
		player_controls car = player();
		Assert.Equal(0f, car.show_hs);
		Assert.True(car.keep_above_hs > 0f);
		Assert.Equal(0, car.show_close_calls);
		Assert.Equal(2, car.close_calls);
		run("press Fire1; frames 1; press Fire1; frames 1");
		Assert.Equal(2, car.missiles_avail);
		Assert.True(car.flag_missile_fired);
		// The frame after launch plus these 299 make 300 frames, which is 10 s.
		run("frames 299");
		Assert.False(car.flag_missile_fired);
		car.missiles_avail = 0;
		run("press Fire1; frames 1");
		Assert.False(car.flag_missile_fired);
	}

	[Fact]
	public void pause_stops_time_and_sound_and_each_exit_undoes_both()
	{
		// Clicks are in screen pixels inside the rects play.cs sets: 1200,50 hits pause, and x 600
		// with y 290, 390 or 490 hits Resume, Restart or Menu.
		foreach(var (y, loaded) in new[] { (290, "active: ad_manager player car1 hud gui_buttons"), (390, "loaded level2"), (490, "loaded main_menu2") })
		{
			// While paused, Update returns early, so Fire1 launches nothing.
			string paused = run("load level2; frames 1; click 1200 50; frames 1; press Fire1; frames 1; screen");
			Assert.Contains("chartboost: interstitial shown", paused);
			Assert.EndsWith("active: ad_manager player car1 hud" + Environment.NewLine, paused);
			Assert.Equal(3, player().missiles_avail);
			Assert.Equal(0f, Time.timeScale);
			Assert.True(AudioListener.pause);
			Assert.Contains(loaded, run($"click 600 {y}; frames 1; screen"));
			Assert.Equal(1f, Time.timeScale);
			Assert.False(AudioListener.pause);
		}
	}

	[Fact]
	public void a_crash_pays_once_and_keeps_the_best_score()
	{
		PlayerPrefs.SetInt("user_cash", 100);
		// The second crash checks that cash rises by 10 only once, from 100 to 110.
		string ended = run("load level2; axis Vertical 1; frames 60; pass; pass; crash; frames 1; screen; crash");
		Assert.Contains("ads: interstitial shown", ended);
		Assert.Contains("analytics: event StageStatus GameOver", ended);
		Assert.Contains("texture final_bg", ended);
		Assert.Contains("label 10 (", ended);
		Assert.Equal(110, PlayerPrefs.GetInt("user_cash"));
		int best = PlayerPrefs.GetInt("highest_score");
		Assert.Contains($"label {best} (", ended);
		Assert.True(best > 0);
		// Vertical 1 is still held, but two frames barely move the car, so the new score stays
		// under the stored best.
		Assert.Contains("loaded level2", run("click 440 690; frames 2; crash; frames 1"));
		Assert.Equal(best, PlayerPrefs.GetInt("highest_score"));
		Assert.Contains("loaded main_menu2", run("click 840 690; frames 1"));
	}

	[Fact]
	public void car_shop_wraps_buys_at_the_price_and_plays_the_car()
	{
		PlayerPrefs.SetInt("user_cash", 499);
		// Prev wraps to car 6. Three nexts then reach car 3, whose price of 500 is over the 499
		// cash, so the click at 600,700 buys nothing.
		Assert.Contains("active: ad_manager car_selection car6", run("load car_selection; click 100 400; frames 1; screen"));
		string locked = run("click 1150 400; frames 1; click 1150 400; frames 1; click 1150 400; frames 1; click 600 700; frames 1; screen");
		Assert.Contains("label 499", locked);
		Assert.Contains("label 500", locked);
		Assert.Contains("button buy_btn", locked);
		Assert.Equal(0, PlayerPrefs.GetInt("car_locked3"));
		PlayerPrefs.SetInt("user_cash", 500);
		run("click 600 700; frames 1");
		Assert.Equal(1, PlayerPrefs.GetInt("car_locked3"));
		Assert.Equal(0, PlayerPrefs.GetInt("user_cash"));
		// The bought car reaches level2 through car_selection.car_selected, so car3 is the one
		// shown.
		Assert.Contains("active: ad_manager player car3 hud gui_buttons", run("click 600 700; frames 2; screen"));
		Assert.Contains("loaded main_menu2", run("load car_selection; click 100 80; frames 1"));
	}

	[Fact]
	public void a_race_start_caches_the_interstitial_hides_the_banner_and_logs_the_screen()
	{
		string started = run("load level2; frames 1");
		Assert.Contains("chartboost: interstitial cached at Default", started);
		Assert.Contains("ads: banner hidden", started);
		Assert.Contains("analytics: screen GamePlay", started);
	}

	[Fact]
	public void unknown_commands_and_a_crash_without_a_player_are_answered()
	{
		string answers = run("load main_menu2; bogus; frames x; crash");
		Assert.Contains("not understood: bogus", answers);
		Assert.Contains("not understood: frames x", answers);
		Assert.Contains("no player in this scene", answers);
	}
}
