/*
 * Orbits this object around the target at speed degrees per second about the world vertical axis.
 * LEFT uses up and RIGHT uses down, which reverses the orbit. Start faces the target once, and
 * RotateAround keeps that facing because it also turns the object.
 */
using UnityEngine;

namespace scene {
	public class RotateCamAroundObject : MonoBehaviour {
		public GameObject target;
		public float      speed;

		public RotationDirection direction;

		private Vector3 _pivot;
		private Vector3 _direction;

		private void Start() {
			_pivot     = target.transform.position;
			_direction = direction == RotationDirection.LEFT ? Vector3.up : Vector3.down;
			transform.LookAt(_pivot);
		}

		private void Update() {
			// This uses the target's live position, so a moving target is followed; the _pivot
			// cached in Start is not used here.
			transform.RotateAround(target.transform.position, _direction, speed * Time.deltaTime);
		}

		public enum RotationDirection {
			LEFT,
			RIGHT
		}
	}
}
