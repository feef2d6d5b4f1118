// Plain stand-in for Unity Standard Assets' SunShafts image effect: nothing is rendered, it keeps its sun.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class SunShafts : MonoBehaviour
	{
		public Transform sunTransform;
	}
}
