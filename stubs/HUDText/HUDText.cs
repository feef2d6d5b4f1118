// Plain stand-in for HUDText's HUDText (floating text above an object): only named.
using UnityEngine;

public class HUDText : MonoBehaviour
{
}
