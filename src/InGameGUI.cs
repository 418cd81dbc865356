/*
 * Runs the in-race HUD, the pause menu and the end-of-run results screen, all drawn with
 * immediate-mode GUI in a fixed 1280x800 layout that is scaled to the real screen. Each frame,
 * Update copies live figures from the player's player_controls component and eases three bonus
 * trays in or out. OnGUI then draws one of three states, chosen by the showPause and game_end
 * flags. The public call_game_end freezes those figures, works out the cash payout, and stores the
 * best score and the accumulated cash in PlayerPrefs. Pausing sets Time.timeScale to 0, so every
 * button that leaves a paused or finished state sets it back to 1.
 */
using UnityEngine;

public class InGameGUI : MonoBehaviour
{
	/// <summary>
	/// Size the Rect fields are laid out in; rx and ry scale it to the actual screen.
	/// </summary>
	float native_width = 1280f;
	float native_height = 800f;
	public GUISkin skin;
	/// <summary>
	/// Static fields are shared by every instance and keep their values across scene loads, so
	/// Start clears is_paused and car_destroyed on each load.
	/// </summary>
	public static bool is_paused;
	/// <summary>
	/// Set to 1 in Awake only while it is still 0, so a value chosen earlier survives scene
	/// reloads.
	/// </summary>
	public static int control_modes;
	public static int car_destroyed;

	GameObject ads_obj;
	float timer;
	GameObject player;
	player_controls player_script;
	
	/// <summary>
	/// These fields and the temp_ fields below hold live values copied every frame. The plain
	/// counterparts (close_overtakes, hs_dis_travelled, op_dir_dis) are filled only by
	/// call_game_end, for the results screen.
	/// </summary>
	float distance_travelled;
	int close_overtakes;
	
	int temp_close_calls;
	
	float hs_dis_travelled;
	float temp_hs;

	float op_dir_dis;
	float temp_op_dir_dis;

	float speed_of_car;
	int final_cash;
	int score;
	int missile_count;
	int highest_score;
	bool flag_matrix_done;

	float rx;
	float ry;
	GameObject button_controller;

	bool flag = false;
	bool is_hs;
	/// <summary>
	/// Slide offset in layout pixels for a bonus tray: 0 means hidden and not drawn, 275 means
	/// fully on screen.
	/// </summary>
	float hs_threshold = 0f;
	
	bool is_opp_dir;
	float opd_threshold = 0;

	bool is_close_call;
	float close_call_threshold = 0;

	public GameObject gui_buttons;
	public Texture2D speed_tray;
	public Rect speed_trayR;
	public Rect speed_textR;
	public Texture2D distance_tray;
	public Rect distance_trayR;
	public Rect distance_textR;
	public Texture2D hs_tray;
	public Rect hs_trayR;
	public Rect hs_textR;
	public Texture2D score_tray;
	public Rect score_trayR;
	public Rect score_textR;

	public Texture2D op_dir_tray;
	public Rect op_dir_trayR;
	public Rect op_dir_textR;

	public Texture2D combo_tray;
	public Rect combo_trayR;
	public Rect combo_textR;

	public Texture2D best;
	public Rect bestR;
	public Rect best_textR;

	public Texture2D missile_tray;
	public Rect missile_trayR;
	public Rect missile_textR;
	public Rect missile_seconds_text;
	int missile_seconds;

	public Texture2D push_to_fire;
	public Rect push_to_fireR;

	public Texture2D pause_bg;
	public Rect pause_bgR;
	public GUIStyle pauseBtn;
	public Rect pauseBtnR;
	bool showPause;
	public GUIStyle Resume;
	public Rect ResumeR;
	public GUIStyle Restart;
	public Rect RestartR;
	public GUIStyle Menu;
	public Rect MenuR;
	bool game_end;
	public Texture fire_btn_green;
	public Texture fire_btn_red;
	public GUITexture fire_btn;

	/// <summary>
	/// Payout parts, in order: distance, close calls, high-speed distance, opposite-lane distance.
	/// The same index is used in final_distances and cashierR.
	/// </summary>
	int[] cashier = new int[4];
	public Texture2D final_bg;
	public Rect final_bgR;
	public Rect[] final_distances = new Rect[4];
	public Rect final_scoresR;
	public Rect[] cashierR = new Rect[4];
	public Rect final_cashR;
	public Rect final_restartR;
	public Rect final_main_menuR;

	public GoogleAnalyticsV3 googleAnalytics;

	void Awake()
	{
		if(control_modes == 0)
		{
			control_modes = 1;
		}
		button_controller = GameObject.FindGameObjectWithTag("button_controller");
	}

	void Start ()
	{
		is_paused = false;
		player = GameObject.FindGameObjectWithTag("Player");
		// Start runs after every Awake in the scene, so the Player object and its player_controls
		// component should exist by now.
		player_script = player.GetComponent("player_controls") as player_controls;
		highest_score = PlayerPrefs.GetInt("highest_score");
		ads_obj = GameObject.FindGameObjectWithTag("ad_manager");
		if(ads_obj != null)
		{
			ads_obj.SendMessage("HideBanner");
		}
		// The scale is computed once here, and OnGUI reuses it every frame.
		rx = Screen.width/native_width;
		ry = Screen.height/native_height;

		car_destroyed = 0;

		if(googleAnalytics!=null)
		{
			googleAnalytics.LogScreen("GamePlay");
		}
	}

	void Update ()
	{
		// Once game_end is set, none of the figures update, so the results screen keeps the values
		// captured by call_game_end.
		if(!game_end)
		{
			distance_travelled = player_script.total_distance;
			temp_hs = player_script.show_hs;
			temp_op_dir_dis = player_script.show_op_lane_dis;
			temp_close_calls = player_script.show_close_calls;
			missile_count = player_script.missiles_avail;
			// A tray is visible while player_controls reports a value above zero for that bonus.
			if(temp_hs>0)
			{
				is_hs = true;
			}
			else
			{
				is_hs = false;
			}
			if(temp_op_dir_dis>0)
			{
				is_opp_dir = true;
			}
			else
			{
				is_opp_dir = false;
			}
			if(temp_close_calls > 0)
			{
				is_close_call = true;
			}
			else
			{
				is_close_call = false;
			}


		speed_of_car = player_script.player_speed*2f;

		// The countdown is 10 minus the whole seconds elapsed; for example, missile_time 3.7 gives
		// 3, which shows as 7s.
		missile_seconds = (int)player_script.missile_time;
		missile_seconds = 10-missile_seconds;
		
		score = player_script.total_score;

		if(is_hs)
		{
			// The offset moves 900 units per second toward 275, so a tray slides fully in or out
			// in about 0.3 s. While paused, deltaTime is 0 and the slide freezes.
			if(hs_threshold<275)
			{
				hs_threshold = Mathf.MoveTowards (hs_threshold,275f, 900f*Time.deltaTime);
			}
		}
		else
		{
			if(hs_threshold>0)
			{
				hs_threshold = Mathf.MoveTowards (hs_threshold,0f, 900f*Time.deltaTime);
			}
		}

		if(is_close_call)
		{
			if(close_call_threshold<275)
			{
				close_call_threshold = Mathf.MoveTowards (close_call_threshold,275f, 900f*Time.deltaTime);
			}
		}
		else
		{
			if(close_call_threshold>0)
			{
				close_call_threshold = Mathf.MoveTowards (close_call_threshold,0f, 900f*Time.deltaTime);
			}
		}

		if(is_opp_dir)
		{
			if(opd_threshold<275)
			{
				opd_threshold = Mathf.MoveTowards (opd_threshold,275f, 900f*Time.deltaTime);
			}
		}
		else
		{
			if(opd_threshold>0)
			{
				opd_threshold = Mathf.MoveTowards (opd_threshold,0f, 900f*Time.deltaTime);
			}
		}
		}
	}

	void OnGUI()
	{
		// Scales all Rects from the 1280x800 layout to the screen, so positions below are in
		// layout pixels.
		GUI.matrix = Matrix4x4.TRS(new Vector3(0,0,0), Quaternion.identity, new Vector3(rx,ry,1));
		// The HUD shows only while the run is neither paused nor ended. Otherwise the results
		// screen takes priority over the pause menu.
		if(!showPause && !game_end)
		{
		if(GUI.Button (pauseBtnR, string.Empty, pauseBtn))
		{
			if(ads_obj!=null)
			{
				ads_obj.SendMessage("show_cb_ads");
			}
			gui_buttons.SetActive(false);
			showPause = true;
			is_paused = true;
			// A time scale of 0 stops every deltaTime-driven motion until Resume, Restart or Menu
			// sets it back to 1.
			Time.timeScale = 0f;
			AudioListener.pause = true;
		}

		// highest_score

		GUI.DrawTexture(bestR, best);
		GUI.Label(best_textR, highest_score.ToString(), skin.customStyles[1]);

		// score texts
		GUI.DrawTexture(score_trayR, score_tray);
		GUI.Label(score_textR, score.ToString(), skin.customStyles[0]);

		// speed texts
		GUI.DrawTexture(speed_trayR, speed_tray);
		GUI.Label(speed_textR, speed_of_car.ToString("0") + " KmH", skin.customStyles[2]);

		// distance texts
		GUI.DrawTexture(distance_trayR, distance_tray);
		GUI.Label(distance_textR, distance_travelled.ToString("0.00") + " km", skin.customStyles[3]);

		GUI.DrawTexture(missile_trayR, missile_tray);
		GUI.Label(missile_textR, "x"+missile_count.ToString(), skin.customStyles[2]);


		// The fire button turns green and shows the countdown while flag_missile_fired is set, and
		// it is red otherwise. With no missiles, its texture is left as it was.
		if(missile_count > 0)
		{
			if(player_script.flag_missile_fired)
			{
				GUI.Label(missile_seconds_text, missile_seconds.ToString()+"s", skin.customStyles[0]);
				fire_btn.texture = fire_btn_green;
			}
			else
			{
				fire_btn.texture = fire_btn_red;
			}
		}

		// keep_above_hs
		if(hs_threshold!=0)
		{
		// At offset 0 the tray sits at x 1294, just past the 1280 right edge; at 275 it reaches x
		// 1019.
		hs_trayR.x = 1294 - hs_threshold;
		hs_textR.x = 1491 - hs_threshold;

		GUI.DrawTexture(hs_trayR, hs_tray);
		GUI.Label(hs_textR, temp_hs.ToString("0.00"), skin.customStyles[0]);
		}
		// opposite_direction
		if(opd_threshold!=0)
		{
		// The left-side trays start at x -247, off screen, and slide right to x 28 at offset 275.
		op_dir_trayR.x = -247+opd_threshold;
		op_dir_textR.x = -196+opd_threshold;
		GUI.DrawTexture(op_dir_trayR, op_dir_tray);
		GUI.Label(op_dir_textR, temp_op_dir_dis.ToString("0.00"), skin.customStyles[0]);
		}

		// close_calls
		if(close_call_threshold!=0)
		{
		combo_trayR.x = -247+close_call_threshold;
		combo_textR.x = -211+close_call_threshold;
		GUI.DrawTexture(combo_trayR, combo_tray);
		GUI.Label(combo_textR, ("x"+temp_close_calls.ToString()), skin.customStyles[0]);
		}
		}
		else if(game_end)
		{
		// final_overlay

		GUI.DrawTexture(final_bgR, final_bg);

		GUI.Label(final_distances[0], distance_travelled.ToString("0.00"), skin.customStyles[0]);
		GUI.Label(final_distances[1], close_overtakes.ToString(), skin.customStyles[0]);
		GUI.Label(final_distances[2], hs_dis_travelled.ToString("0.00"), skin.customStyles[0]);
		GUI.Label(final_distances[3], op_dir_dis.ToString("0.00"), skin.customStyles[0]);
		for(int i=0;i<4;i++)
		{
		// Labels are paired by index with cashier, so the four Rects must follow the payout order.
		GUI.Label(cashierR[i], cashier[i].ToString(), skin.customStyles[0]);
		}
		GUI.Label(final_cashR, final_cash.ToString(), skin.customStyles[4]);

		GUI.Label(final_scoresR, score.ToString(), skin.customStyles[4]);
		
		if(GUI.Button (final_restartR, string.Empty, Restart))
		{
			gui_buttons.SetActive(false);
			Time.timeScale = 1f;
			// Time.timeScale is global and survives the reload, so it is reset to 1 first.
			Application.LoadLevel(Application.loadedLevel);
		}
		if(GUI.Button(final_main_menuR, string.Empty, Menu))
		{
			gui_buttons.SetActive(false);
			Time.timeScale = 1f;
			Application.LoadLevel("main_menu2");
		}



		}
		else
		{
		// pause_overlay
		GUI.DrawTexture(pause_bgR, pause_bg);
		if(GUI.Button(ResumeR, string.Empty, Resume))
		{
			gui_buttons.SetActive(true);
			showPause = false;
			is_paused = false;
			Time.timeScale = 1f;

			AudioListener.pause = false;
		}
		if(GUI.Button(RestartR, string.Empty, Restart))
		{
			gui_buttons.SetActive(false);
			showPause = false;
			is_paused = false;
			Time.timeScale = 1f;
			AudioListener.pause = false;
			Application.LoadLevel(Application.loadedLevel);
		}
		if(GUI.Button(MenuR, string.Empty, Menu))
		{
			gui_buttons.SetActive(false);
			showPause = false;
			is_paused = false;
			Time.timeScale = 1f;
			AudioListener.pause = false;
			Application.LoadLevel("main_menu2");
		}
		}
	}

	/// <summary>
	/// The game_end guard makes the payout and the PlayerPrefs writes happen once per run, even if
	/// this is called again.
	/// </summary>
	public void call_game_end()
	{
		if(!game_end)
		{
			gui_buttons.SetActive(false);
		game_end = true;

		if(score > highest_score)
		{
			PlayerPrefs.SetInt("highest_score", score);
		}

		// get player distance
		distance_travelled = player_script.total_distance;
		close_overtakes = player_script.close_calls;
		hs_dis_travelled = player_script.keep_above_hs;
		op_dir_dis = player_script.opposit_lane_dis;

		// payout
		cashier[0] = (int)distance_travelled/2;
		cashier[1] =close_overtakes*5;
		cashier[2] =(int)hs_dis_travelled;
		cashier[3] = (int)op_dir_dis;

		final_cash = cashier[0] + cashier[1] + cashier[2] + cashier[3];

		// Earnings are added to the stored cash total rather than replacing it; car_selection
		// spends from the same key.
		int temp = PlayerPrefs.GetInt("user_cash");
		temp+=final_cash;
		PlayerPrefs.SetInt("user_cash", temp);
		if(ads_obj!=null)
		{
			ads_obj.SendMessage("ShowInterstitial");
		}

		if(googleAnalytics!=null)
		{
			googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("StageStatus").SetEventAction("GameOver"));
		}



		}
	}
}
