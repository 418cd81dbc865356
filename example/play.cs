// The host's part of the engine: builds the scenes level2 and car_selection, runs frames, passes
// the typed input in and prints what OnGUI draws. Commands are listed in the README.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class play
{
	// The build's levels: Application.LoadLevel(int) and loadedLevel use these indexes.
	static string[] levels = { "main_menu2", "car_selection", "level2" };

	public static void Main()
	{
		// run takes any TextReader, so the tests feed it a StringReader of commands instead of
		// standard input.
		run(Console.In);
	}

	public static void run(TextReader input)
	{
		string line;
		while((line = input.ReadLine()) != null)
		{
			// Each line is one command. RemoveEmptyEntries keeps doubled spaces from shifting word
			// positions, and a blank line gives an empty array whose w[0] is reported as not
			// understood.
			string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			try
			{
				// Only malformed input is caught: a missing word, a bad number, or an unknown
				// command or level. Any other exception from a script ends the run.
				command(w);
			}
			catch(Exception e) when(e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
			{
				Console.WriteLine("not understood: " + line);
			}
		}
	}

	static void command(string[] w)
	{
		// Looked up before the command runs. Only an active object tagged Player counts, and only
		// level2 makes one.
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		switch(w[0])
		{
			case "load": load(w[1]); break;
			case "axis": Input.axes[w[1]] = float.Parse(w[2], CultureInfo.InvariantCulture); break;
			// Pressed buttons and the tap last one frame, because frame clears both at its end;
			// axis values stay until set again.
			case "press": Input.buttons_down.Add(w[1]); break;
			case "click": GUI.tap = new Vector3(int.Parse(w[1]), int.Parse(w[2]), 0); break;
			case "frames":
				// Each frame is 1/30 s, so frames 30 is one second at time scale 1. A level asked
				// for during a frame is taken and cleared after it, then loaded before the next
				// frame. A load that throws stops the remaining frames.
				for(int i = int.Parse(w[1]); i > 0; i--)
				{
					GameObject.frame(1f/30f);
					object level = Application.requested_level;
					Application.requested_level = null;
					if(level != null)
					{
						// A name is loaded as given and an int indexes levels, so LoadLevel(0)
						// loads main_menu2.
						load(level as string ?? levels[(int)level]);
					}
				}
				break;
			case "pass":
			case "crash":
				if(player == null)
				{
					Console.WriteLine("no player in this scene");
				}
				else if(w[0] == "pass")
				{
					player.SendMessage("OnTriggerExit", new Collider());
				}
				else
				{
					player.SendMessage("OnCollisionEnter", new Collision());
				}
				break;
			case "screen":
				GUI.drawn.ForEach(Console.WriteLine);
				Console.WriteLine("active: " + string.Join(" ", GameObject.scene.Where(o => o.active).Select(o => o.name)));
				break;
			case "prefs":
				foreach(string key in new[] { "user_cash", "highest_score" }.Concat(Enumerable.Range(1, 6).Select(i => "car_locked" + i)))
				{
					Console.WriteLine(key + " " + PlayerPrefs.GetInt(key));
				}
				break;
			default: throw new ArgumentException();
		}
	}

	static void load(string name)
	{
		// An unknown name throws before the scene is cleared, so the current objects stay.
		Application.loadedLevel = Array.IndexOf(levels, name);
		if(Application.loadedLevel < 0)
		{
			throw new ArgumentException();
		}
		// Only scene objects and draw records go; prefs, axes, time scale and other statics carry
		// over.
		GameObject.scene.Clear();
		GUI.drawn.Clear();
		Console.WriteLine("loaded " + name);
		if(name == "main_menu2")
		{
			Console.WriteLine("main_menu2 is not in this project: the scene is empty");
			return;
		}
		GameObject ads = new GameObject("ad_manager", "ad_manager");
		ads.AddComponent<chartboostImplementation>();
		ads.AddComponent<ad_plugin>();
		if(name == "level2")
		{
			// Creation order (ad_manager, player, car0 to car6, hud, gui_buttons) is the order
			// frames call scripts and screen lists them.
			GameObject car = new GameObject("player", "Player");
			player_controls player = car.AddComponent<player_controls>();
			player.cars = cars();
			InGameGUI hud = art(new GameObject("hud").AddComponent<InGameGUI>());
			hud.skin = new GUISkin { customStyles = new GUIStyle[5] };
			hud.gui_buttons = new GameObject("gui_buttons");
			hud.fire_btn = hud.gui_buttons.AddComponent<GUITexture>();
			hud.googleAnalytics = new GoogleAnalyticsV3();
			hud.pauseBtnR = new Rect(1180, 20, 80, 80);
			hud.ResumeR = new Rect(540, 250, 200, 80);
			hud.RestartR = new Rect(540, 350, 200, 80);
			hud.MenuR = new Rect(540, 450, 200, 80);
			hud.final_restartR = new Rect(340, 650, 200, 80);
			hud.final_main_menuR = new Rect(740, 650, 200, 80);
			player.in_game_gui = hud;
		}
		else
		{
			car_selection shop = art(new GameObject("car_selection").AddComponent<car_selection>());
			shop.cars = cars();
			// art skips array fields, so these textures are made here. car_prices is indexed by
			// car number: cars 0 to 2 are free and car 3 costs 500.
			shop.car_settings = Enumerable.Range(0, 7).Select(i => new Texture2D { name = "car_settings" + i }).ToArray();
			shop.car_prices = new[] { 0, 0, 0, 500, 1000, 1500, 2000 };
			shop.skin = new GUISkin { customStyles = new GUIStyle[7] };
			shop.prev_btnR = new Rect(40, 350, 120, 100);
			shop.next_btnR = new Rect(1120, 350, 120, 100);
			shop.play_btnR = new Rect(540, 650, 200, 100);
			shop.backR = new Rect(40, 40, 120, 80);
		}
	}

	// The scene's seven car models, car 1 shown.
	static GameObject[] cars()
	{
		return Enumerable.Range(0, 7).Select(i => new GameObject("car" + i) { active = i == 1 }).ToArray();
	}

	// Every texture and style of the script gets a blank one named after its field.
	static T art<T>(T script)
	{
		// Only public fields are set. A field of any Texture type gets a Texture2D, and a GUIStyle
		// field gets an empty style.
		foreach(var field in typeof(T).GetFields())
		{
			if(typeof(Texture).IsAssignableFrom(field.FieldType))
			{
				field.SetValue(script, new Texture2D { name = field.Name });
			}
			else if(field.FieldType == typeof(GUIStyle))
			{
				field.SetValue(script, new GUIStyle { name = field.Name });
			}
		}
		return script;
	}
}
