// The menu's scenes: "MainMenu" (its panels, the level list and the fade-in) and "LoadGameplay".
using System.Reflection;
using UnityEngine;

public static class MenuScenes
{
	public static void Register()
	{
		Engine.RegisterScene("MainMenu", BuildMainMenu);
		Engine.RegisterScene("LoadGameplay", () => new GameObject("LoadGameplay").AddComponent<LoadGameplay>());
	}

	static void BuildMainMenu()
	{
		// MainMenu comes first: InitPosLevels wakes after it and fills its level arrays.
		MainMenu menu = new GameObject("MainMenu").AddComponent<MainMenu>();
		// Each public LevelButton[] field gets ten empty slots before Fill runs. Fill would
		// otherwise leave them as zero-length arrays.
		foreach (FieldInfo f in typeof(MainMenu).GetFields())
			if (f.FieldType == typeof(LevelButton[]))
				f.SetValue(menu, new LevelButton[10]);
		menu.transition = Placeholders.Add<UITexture>("transition", menu.transform);
		menu.transition_tween = menu.transition.gameObject.AddComponent<TweenAlpha>();
		menu.hanging = Placeholders.Add<Hanging>("hanging", menu.transform);
		menu.hanging.hang = true;
		Placeholders.Fill(menu);
		// Gamepad_Connected is read only after Fill, which makes a blank one if it was unset.
		menu.Gamepad_Connected.SetActive(false);
		// All CustomPanel fields but Panel_Main are deactivated, so of MainMenu's panels only
		// Panel_Main starts active.
		foreach (FieldInfo f in typeof(MainMenu).GetFields())
			if (f.FieldType == typeof(CustomPanel) && f.Name != "Panel_Main")
				((CustomPanel)f.GetValue(menu)).gameObject.SetActive(false);

		GameObject levels = new GameObject("levels");
		levels.transform.SetParent(menu.Panel_Level.transform, false);
		InitPosLevels init = levels.AddComponent<InitPosLevels>();
		init.btnPreb = Engine.Prefab(LevelButtonPrefab);
		init.mainMenu = menu;
		// modelId and mapId are ten long, matching the ten-slot button arrays.
		init.modelId = new int[10];
		init.mapId = new int[10];
		Placeholders.Fill(init);
	}

	/// <summary>
	/// The level button prefab has a label child whose UILocalize becomes text_level. Fill blanks
	/// the rest.
	/// </summary>
	static GameObject LevelButtonPrefab()
	{
		LevelButton button = new GameObject("level_button").AddComponent<LevelButton>();
		GameObject text = new GameObject("text_level");
		text.transform.SetParent(button.transform, false);
		text.AddComponent<UILabel>();
		button.text_level = text.AddComponent<UILocalize>();
		return Placeholders.Fill(button).gameObject;
	}
}
