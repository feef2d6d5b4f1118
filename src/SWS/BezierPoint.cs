/*
 * Serializable pairing of a waypoint transform with an array of two control-point transforms.
 */
using UnityEngine;

namespace SWS {
	[System.Serializable]
	public class BezierPoint {
		public Transform wp;
		public Transform[] cp = new Transform[2];
		
		public BezierPoint() { }
	}
}
