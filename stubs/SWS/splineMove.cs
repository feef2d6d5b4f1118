// Plain stand-in for Simple Waypoint System (SWS): moves its object along a PathManager's waypoints at speed, straight from one to the next.
using UnityEngine;
using DG.Tweening;

namespace SWS
{
	public class splineMove : MonoBehaviour
	{
		public enum LoopType
		{
			none,
			loop
		}

		public PathManager pathContainer;
		public LoopType loopType = LoopType.none;
		public bool closeLoop;
		public PathMode pathMode = PathMode.Full3D;
		public PathType pathType = PathType.CatmullRom;
		public float speed = 5f;
		public AxisConstraint lockRotation = AxisConstraint.None;
		public int startPoint;

		private bool moving;
		private bool paused;
		private int next;

		public void StartMove()
		{
			transform.position = pathContainer.waypoints[startPoint].position;
			next = startPoint + 1;
			moving = true;
			paused = false;
		}

		public void Stop()
		{
			moving = false;
			paused = false;
		}

		public void Pause()
		{
			paused = true;
		}

		public void Resume()
		{
			paused = false;
		}

		void Update()
		{
			if (!moving || paused)
			{
				return;
			}

			Transform[] wp = pathContainer.waypoints;
			float step = speed * Time.deltaTime;
			// Bounded so that a path whose waypoints all lie on one point cannot spin forever.
			for (int i = 0; moving && i <= wp.Length; i++)
			{
				if (next >= wp.Length)
				{
					Arrived(wp);
					continue;
				}

				Vector3 to = wp[next].position - transform.position;
				float dist = to.magnitude;
				Face(to);
				if (dist > step)
				{
					transform.position += to * (step / dist);
					return;
				}

				transform.position = wp[next].position;
				step -= dist;
				Arrived(wp);
			}
		}

		// Picks the waypoint after wp[next], which has just been reached.
		void Arrived(Transform[] wp)
		{
			if (next == 0)
			{
				next = 1;
			}
			else if (next < wp.Length - 1)
			{
				next++;
			}
			else if (loopType == LoopType.none)
			{
				moving = false;
			}
			else if (closeLoop)
			{
				next = 0;
			}
			else
			{
				transform.position = wp[0].position;
				next = 1;
			}
		}

		void Face(Vector3 dir)
		{
			if (lockRotation == AxisConstraint.X)
			{
				dir.y = 0f;
			}
			if (dir.sqrMagnitude > 0f)
			{
				transform.rotation = Quaternion.LookRotation(dir);
			}
		}
	}
}
