/*
 * Runs the car selection screen: it cycles through car models, shows each car's settings card, and
 * either starts a race with an unlocked car or buys a locked one with cash stored in PlayerPrefs.
 * Unlock state is kept under the key "car_locked" plus the car index, where 1 means unlocked; cars
 * 1 and 2 are unlocked on every Start. The chosen index is written to the static car_selected
 * before level2 loads.
 */
using UnityEngine;

public class car_selection : MonoBehaviour
{
	int car_index;
	int last_car_selected;
	int total_cash;

	// mobile resolution
	float native_width = 1280f;
	float native_height = 800f;

	/// <summary>
	/// Static, so the value survives loading level2.
	/// </summary>
	public static int car_selected;
	/// <summary>
	/// Cycling uses indices 1 to 6 only; index 0 of cars, car_settings and car_prices is never
	/// shown.
	/// </summary>
	int max_cars = 7;
	public int[] car_prices;
	public Rect car_pricesR;
	public GUISkin skin;
	public GameObject[] cars;
	public Texture2D[] car_settings;
	public Rect car_settingsR;
	public GUIStyle next_btn;
	public Rect next_btnR;
	public GUIStyle prev_btn;
	public Rect prev_btnR;
	public GUIStyle play_btn;
	public Rect play_btnR;
	public GUIStyle back;
	public Rect backR;
	public Texture2D lock_tex;
	public Rect lock_texR;
	public GUIStyle buy_btn;
	public Rect buy_btnR;
	public Rect cash_label_textR;
	public Texture2D money_label;
	public Rect money_labelR;

	GameObject ads_obj;

	void Awake()
	{
		ads_obj = GameObject.FindGameObjectWithTag("ad_manager");
	}

	void Start ()
	{
		car_index = 1;
		if(Application.platform!=RuntimePlatform.WindowsEditor)
		{
			ads_obj.SendMessage("ShowInterstitial");
		}
		PlayerPrefs.SetInt("car_locked1", 1);
		PlayerPrefs.SetInt("car_locked2", 1);
	}
	
	void Update ()
	{
		// Re-read every frame, so a purchase made in OnGUI shows up in the cash label.
		total_cash = PlayerPrefs.GetInt("user_cash");
	}

	void OnGUI()
	{
		// get device screen width
		// get our scale
		float rx = Screen.width/native_width;
		float ry = Screen.height/native_height;
		GUI.matrix = Matrix4x4.TRS(new Vector3(0,0,0), Quaternion.identity, new Vector3(rx,ry,1));
		if(GUI.Button(next_btnR,string.Empty, next_btn))
		{
			cars[car_index].SetActive(false);
			car_index++;
			// Moving past the last car wraps around: index 6 becomes 7, which resets to 1.
			if(car_index>=max_cars)
			{
				car_index = 1;
			}
			cars[car_index].SetActive(true);
		}

		if(GUI.Button(prev_btnR,string.Empty, prev_btn))
		{
			cars[car_index].SetActive(false);
			car_index--;
			// Moving back from 1 reaches 0, which wraps to max_cars-1, that is 6.
			if(car_index<=0)
			{
				car_index = max_cars-1;
			}
			cars[car_index].SetActive(true);
		}

		// draw texture
		GUI.DrawTexture(car_settingsR, car_settings[car_index]);
		GUI.DrawTexture(money_labelR, money_label);
		GUI.Label(cash_label_textR, total_cash.ToString(), skin.customStyles[5]);
		if(GUI.Button(backR, string.Empty, back))
		{
			Application.LoadLevel("main_menu2");
		}

		// check for locked or not
		if(PlayerPrefs.GetInt("car_locked"+car_index) == 1)
		{
			if(GUI.Button(play_btnR, string.Empty, play_btn))
			{
				car_selected = car_index;
				Application.LoadLevel("level2");
			}
		}
		else
		{
			// buy car
			if(GUI.Button(play_btnR, string.Empty, buy_btn))
			{
				// With too little cash the press does nothing. Otherwise the cash is deducted and
				// the car is unlocked, so the Play button appears on the next GUI pass.
				if(total_cash >= car_prices[car_index])
				{
					total_cash = total_cash - car_prices[car_index];
					PlayerPrefs.SetInt("user_cash", total_cash);
					PlayerPrefs.SetInt("car_locked"+car_index.ToString(), 1);
				}
			}
			GUI.DrawTexture(lock_texR, lock_tex);
			GUI.Label(car_pricesR, car_prices[car_index].ToString() ,skin.customStyles[6]);
		}
		
	}
}
