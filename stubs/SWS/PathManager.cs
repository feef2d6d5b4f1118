// Plain stand-in for Simple Waypoint System (SWS): a path given by its waypoints.
using UnityEngine;

namespace SWS
{
	public class PathManager : MonoBehaviour
	{
		public Transform[] waypoints;

		void Awake()
		{
			if (waypoints == null || waypoints.Length == 0)
			{
				waypoints = new Transform[transform.childCount];
				int i = 0;
				foreach (Transform child in transform)
				{
					waypoints[i++] = child;
				}
			}
		}
	}
}
