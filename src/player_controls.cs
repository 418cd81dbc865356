using UnityEngine;

/// <summary>
/// The player's car. Speed and lane come from the input axes; the distances, streaks and missile
/// state are kept here for InGameGUI to show. player_speed*2 is the speed in KmH.
/// </summary>
public class player_controls : MonoBehaviour
{
	public float top_speed = 100f;
	public float acceleration = 20f;
	public float high_speed = 60f;
	public float side_speed = 3f;
	public float road_edge = 1f;
	public float combo_seconds = 3f;
	public int missiles_avail = 3;
	public GameObject[] cars;
	public InGameGUI in_game_gui;

	public float player_speed;
	// Across the road; left of the centre, below 0, is the opposite lane.
	public float lane_position = 0.5f;
	public float total_distance;
	public int total_score;
	public float show_hs;
	public float keep_above_hs;
	public float show_op_lane_dis;
	public float opposit_lane_dis;
	public int show_close_calls;
	public int close_calls;
	public bool flag_missile_fired;
	public float missile_time;
	float combo_timer;

	void Start ()
	{
		// Zero means level2 was loaded without car selection, so the first car is shown.
		int shown = car_selection.car_selected > 0 ? car_selection.car_selected : 1;
		for(int i=0;i<cars.Length;i++)
		{
			cars[i].SetActive(i == shown);
		}
	}

	void Update ()
	{
		if(InGameGUI.is_paused)
		{
			return;
		}
		player_speed = Mathf.Clamp(player_speed + Input.GetAxis("Vertical")*acceleration*Time.deltaTime, 0f, top_speed);
		lane_position = Mathf.Clamp(lane_position + Input.GetAxis("Horizontal")*side_speed*Time.deltaTime, -road_edge, road_edge);

		float km = player_speed*2f*Time.deltaTime/3600f;
		total_distance += km;
		total_score = (int)(total_distance*1000f);

		// show_* is the streak now and drops to 0 when it ends; the others are the run's totals.
		if(player_speed >= high_speed)
		{
			show_hs += km;
			keep_above_hs += km;
		}
		else
		{
			show_hs = 0f;
		}
		if(lane_position < 0f)
		{
			show_op_lane_dis += km;
			opposit_lane_dis += km;
		}
		else
		{
			show_op_lane_dis = 0f;
		}
		combo_timer += Time.deltaTime;
		if(combo_timer >= combo_seconds)
		{
			show_close_calls = 0;
		}

		if(flag_missile_fired)
		{
			missile_time += Time.deltaTime;
			if(missile_time >= 10f)
			{
				flag_missile_fired = false;
			}
		}
		else if(Input.GetButtonDown("Fire1") && missiles_avail > 0)
		{
			missiles_avail--;
			flag_missile_fired = true;
			missile_time = 0f;
		}
	}

	// A traffic car has passed close.
	void OnTriggerExit(Collider other)
	{
		show_close_calls++;
		close_calls++;
		combo_timer = 0f;
	}

	void OnCollisionEnter(Collision collision)
	{
		in_game_gui.call_game_end();
	}
}
