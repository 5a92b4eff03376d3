/*
 * Moves a Rigidbody around Waypoints in a loop, starting at curWaypoint. Velocity is aimed at a
 * waypoint once, and when the body comes within one unit, the next waypoint is chosen, wrapping to
 * 0 after the last.
 */
using UnityEngine;

namespace drataVio.town {
	public class Walk : MonoBehaviour {

		public Transform[] Waypoints;
		public float Speed;
		public int curWaypoint;

		Rigidbody _rigidBody;
		int _waypoint;
		Vector3 _target;

		// Use this for initialization
		void Start () {
			_rigidBody = GetComponent<Rigidbody> ();
			_waypoint = curWaypoint;
			NextWaypoint ();
		}

		void NextWaypoint() {
			_target = Waypoints [_waypoint].position;
			var direction = (_target - transform.position);
			_rigidBody.velocity = direction.normalized * Speed;
			transform.LookAt (_target);
		}
		// Update is called once per frame
		void Update () {
			// sqrMagnitude < 1 means a distance under one unit. Waypoints must be non-empty.
			if ((_target - transform.position).sqrMagnitude < 1.0f) {
				_waypoint++;
				if (_waypoint >= Waypoints.Length) {
					_waypoint = 0;
				}

				NextWaypoint ();
			}
		}
	}
}
