/*
 * Level-select button that reads a level's saved state from Level and shows it as a lock, a check
 * mark and three star slots, each slot being an "off" and an "on" object. Refresh runs at Start
 * and sets the playable flag that OnClick checks. A playable click writes the chosen map, level
 * and mode into Level and mapIndex, updates the main menu and highlights this button. A locked
 * click only plays a sound.
 */
using UnityEngine;

public class LevelButton : MonoBehaviour {

	public UISprite bg;

	public GameObject locked;
	
	public UILocalize text_level;

	public GameObject check;

	public GameObject star_off_0;
	public GameObject star_off_1;
	public GameObject star_off_2;

	public GameObject star_on_0;
	public GameObject star_on_1;
	public GameObject star_on_2;
	
	public int mode_id = 0;
	public int map_id = 0;
	public int level_id = 0;
	/// <summary>
	/// Set only by Refresh and LockLevel; while false, OnClick plays the locked sound and changes
	/// nothing else.
	/// </summary>
	private bool can_play = false;

	public MainMenu mainMenu;
	
	public AudioSource sound_canplay;
	
	/// <summary>
	/// Static, so it keeps the map_id of the last playable button clicked, shared by every button.
	/// </summary>
	public static int mapIndex = 0;
	
	public AudioSource sound_locked;

	// Use this for initialization
	void Start () {
		Refresh ();
	}
	
	// Update is called once per frame
	void Update () {


	}

	/// <summary>
	/// Puts the button in the same playable, no-stars state that Refresh gives for info value 1.
	/// </summary>
	public void LockLevel()
	{
		locked.SetActive (false);
		check.SetActive (false);
		can_play = true;
		
		star_off_0.SetActive (true);
		star_off_1.SetActive (true);
		star_off_2.SetActive (true);
		
		star_on_0.SetActive (false);
		star_on_1.SetActive (false);
		star_on_2.SetActive (false);
	}

	public void Refresh()
	{
		// Info 0 shows the lock and hides all stars, 1 shows three empty stars, 2 adds the check
		// and filled stars; any other value leaves every object and can_play unchanged.
		if (Level.GetLevelInfo (mode_id, level_id) == 0)
		{
			locked.SetActive (true);
			check.SetActive (false);
			can_play = false;
			
			star_off_0.SetActive (false);
			star_off_1.SetActive (false);
			star_off_2.SetActive (false);
			
			star_on_0.SetActive (false);
			star_on_1.SetActive (false);
			star_on_2.SetActive (false);
		}

		else if (Level.GetLevelInfo (mode_id, level_id) == 1)
		{
			locked.SetActive (false);
			check.SetActive (false);
			can_play = true;
			
			star_off_0.SetActive (true);
			star_off_1.SetActive (true);
			star_off_2.SetActive (true);
			
			star_on_0.SetActive (false);
			star_on_1.SetActive (false);
			star_on_2.SetActive (false);
		}

		else if (Level.GetLevelInfo (mode_id, level_id) == 2)
		{
			locked.SetActive (false);
			check.SetActive (true);
			can_play = true;

	

			// A star count n turns on the first n filled stars and the empty ones after them; a
			// count outside 1 to 3 leaves the stars as they were.
			if (Level.GetLevelStars(mode_id, level_id) == 1)
			{
				star_off_0.SetActive (false);
				star_off_1.SetActive (true);
				star_off_2.SetActive (true);
				
				star_on_0.SetActive (true);
				star_on_1.SetActive (false);
				star_on_2.SetActive (false);
			}
			else if (Level.GetLevelStars(mode_id, level_id) == 2)
			{
				star_off_0.SetActive (false);
				star_off_1.SetActive (false);
				star_off_2.SetActive (true);
				
				star_on_0.SetActive (true);
				star_on_1.SetActive (true);
				star_on_2.SetActive (false);
			}
			else if (Level.GetLevelStars(mode_id, level_id) == 3)
			{
				star_off_0.SetActive (false);
				star_off_1.SetActive (false);
				star_off_2.SetActive (false);
				
				star_on_0.SetActive (true);
				star_on_1.SetActive (true);
				star_on_2.SetActive (true);
			}
		}
	}
	
	void OnClick()
	{
		if (can_play)
		{
			Level.map = 0;
			
			mapIndex = map_id;
			
			Level.map_level = level_id;
			
			Level.SetGameMode(mode_id);
			
			sound_canplay.Play();

			mainMenu.btn_startgame.SetActive(true);
			// The shown number is one-based, so level_id 0 reads "LEVEL 1".
			mainMenu.val_selected_level.text = "LEVEL " + (level_id+1).ToString();
			mainMenu.UnselectLevelButtons();
			
			// The tint is applied after UnselectLevelButtons, so this button's highlight is the
			// last colour set here.
			bg.color = new Color(0.573f, 0.443f, 0.357f);
		}
		else
		{
			sound_locked.Play ();
		}
	}
	
	public void Unselect()
	{
		bg.color = Color.white;
	}
}
