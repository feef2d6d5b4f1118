/*
 * Once at start, sets the global shader float _LayerStrength to 0.6 if this object sits higher
 * than 375 units.
 */
using UnityEngine;

public class DynamicSnow_Height_C : MonoBehaviour {

	private GameObject uniStormSystem;
	public UniStormWeatherSystem_C uniStormSystemScript;

	
	public float snowAmount;
	
	void Start () {
		if(transform.position.y > 375)
		{
			Shader.SetGlobalFloat ("_LayerStrength", 0.6f);	
		}
	}
	// Update is called once per frame
	void Update () {
		
	}
}
