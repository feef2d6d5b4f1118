// Plain stand-in for the car physics package's skidmarks renderer (nothing is drawn).
using UnityEngine;

public class Skidmarks : MonoBehaviour
{
}
