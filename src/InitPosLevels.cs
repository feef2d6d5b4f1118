/*
 * Builds the level-select row. Awake creates one button per level, wires it to the menu, sounds
 * and map/mode tables, and stores it in MainMenu's per-mode button arrays. Start then moves the
 * row's x to the left anchor.
 */
using System;
using UnityEngine;

public class InitPosLevels : MonoBehaviour
{
	public GameObject btnPreb;

	public int BTN_INTERVAL = 330;

	private const int Lv_cnt = 9;

	public AudioSource complay;

	public AudioSource locked;

	public MainMenu mainMenu;

	public int[] modelId;

	public int[] mapId;

	public Transform anchor_left_point;

	public bool need_local = true;

	private void Awake()
	{
		// This replaces whatever BTN_INTERVAL was set to, so buttons always sit 300 units apart.
		this.BTN_INTERVAL = 300;
		this.InitAllLevels();
	}

	private void Start()
	{
		this.MoveToInitPos();
	}

	private void InitAllLevels()
	{
		// The inclusive bound makes ten buttons, with indices 0 to 9. mapId, modelId and every
		// mode array therefore need at least ten entries.
		for (int i = 0; i <= Lv_cnt; i++)
		{
			GameObject button = UnityEngine.Object.Instantiate<GameObject>(this.btnPreb);
			button.transform.parent = base.transform;
			// Button i sits at x = 300·i, so button 3 is at 900.
			button.transform.localPosition = new Vector3(this.BTN_INTERVAL * i, 0f, 0f);
			button.transform.localScale = new Vector3(1f, 1f, 1f);
			// All nine mode arrays get the same LevelButton instance at index i.
			MainMenu.Instance.mode0_level_buttons[i] = button.transform.GetComponent<LevelButton>();
			MainMenu.Instance.mode1_level_buttons[i] = button.transform.GetComponent<LevelButton>();
			MainMenu.Instance.mode2_level_buttons[i] = button.transform.GetComponent<LevelButton>();
			MainMenu.Instance.mode3_level_buttons[i] = button.transform.GetComponent<LevelButton>();
			MainMenu.Instance.mode4_level_buttons[i] = button.transform.GetComponent<LevelButton>();
			MainMenu.Instance.mode5_level_buttons[i] = button.transform.GetComponent<LevelButton>();
			MainMenu.Instance.mode6_level_buttons[i] = button.transform.GetComponent<LevelButton>();
			MainMenu.Instance.mode7_level_buttons[i] = button.transform.GetComponent<LevelButton>();
			MainMenu.Instance.mode8_level_buttons[i] = button.transform.GetComponent<LevelButton>();
			LevelButton levelButton = button.transform.GetComponent<LevelButton>();
			levelButton.mainMenu = this.mainMenu;
			levelButton.sound_canplay = this.complay;
			levelButton.sound_locked = this.locked;
			levelButton.level_id = i;
			levelButton.map_id = this.mapId[i];
			levelButton.mode_id = this.modelId[i];
			// The text key is one-based, so button 0 shows "level1".
			levelButton.text_level.key = "level" + (i + 1);
		}
	}

	public void MoveToInitPos()
	{
		// need_local chooses whether the anchor's x is copied in parent space or in world space. y
		// is kept and z is set to 0.
		if (this.need_local)
		{
			base.transform.localPosition = new Vector3(this.anchor_left_point.localPosition.x, base.transform.localPosition.y, 0f);
		}
		else
		{
			base.transform.position = new Vector3(this.anchor_left_point.position.x, base.transform.position.y, 0f);
		}
	}
}
