// Plain stand-in for UniStorm (desktop weather system): only named by the game.
using UnityEngine;

public class UniStormWeatherSystem_C : MonoBehaviour
{
}
