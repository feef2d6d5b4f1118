/*
 * Loading-screen step that frees unused assets, forces a garbage collection, then starts loading
 * Gameplay or MainMenu asynchronously depending on Level.loadGame.
 */
using UnityEngine;
using System.Collections;

public class LoadGameplay : MonoBehaviour {

	private AsyncOperation async;

	// Use this for initialization
	void Start () {

		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		
		// Only loadGame 1 goes to Gameplay, with showads cleared; any other value returns to
		// MainMenu with showads set.
		if (Level.loadGame == 1)
		{
			Level.showads = 0;
			async = Application.LoadLevelAsync ("Gameplay");
		}
		else
		{
			Level.showads = 1;
			async = Application.LoadLevelAsync ("MainMenu");
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	IEnumerator LoadALevel(string levelName) 
	{
		
		
		async = Application.LoadLevelAsync (levelName);
		
		yield return async;
		
	}
	
	
	
}
