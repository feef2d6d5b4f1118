// Plain stand-in for the car physics package's engine sound controller: whether it plays.
using UnityEngine;

public class SoundController : MonoBehaviour
{
	public bool playsounds = true;
}
