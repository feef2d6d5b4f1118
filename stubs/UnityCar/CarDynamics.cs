// Plain stand-in for the car physics package's car dynamics settings: air density and the
// skidmarks object; no model runs on them here.
using UnityEngine;

public class CarDynamics : MonoBehaviour
{
	public float airDensity = 1.2f;
	public Skidmarks skidmarks;
}
