// Plain stand-in for UniStorm (mobile weather system): only its clock, which runs a day in dayLengthMinutes.
using UnityEngine;

public class UniStormMobileWeatherSystem_C : MonoBehaviour
{
	public float Hour;
	public int weatherForecaster;
	public int monthCounter;
	public bool hour16;
	public float dayLengthMinutes = 24f;

	private float startHour;

	public float startTimeHour
	{
		get { return startHour; }
		set
		{
			startHour = value;
			Hour = value;
		}
	}

	void Update()
	{
		Hour = (Hour + 24f * Time.deltaTime / (dayLengthMinutes * 60f)) % 24f;
	}
}
