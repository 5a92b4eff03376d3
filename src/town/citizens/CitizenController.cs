using UnityEngine;

namespace town.citizens {
	/// <summary>
	/// A citizen walking from its spawn point along randomly picked next way points until it
	/// reaches a despawner or a point with no way on.
	/// </summary>
	public class CitizenController : MonoBehaviour {
		public float speed = 1.5f;

		private ACitizenWayPoint _target;

		public void Init(ACitizenWayPoint spawnPoint) {
			transform.position = spawnPoint.Position;
			WalkOn(spawnPoint);
		}

		private void Update() {
			if (_target == null) { return; }

			Vector3 way = _target.Position - transform.position;
			float step = speed * Time.deltaTime;
			transform.position = way.magnitude <= step ? _target.Position : transform.position + way.normalized * step;
			if (transform.position == _target.Position) {
				WalkOn(_target);
			}
		}

		private void WalkOn(ACitizenWayPoint reached) {
			if (reached is CitizenDespawner || reached.nextWayPoints.Length == 0) {
				_target = null;
				Destroy(gameObject);
				return;
			}

			_target = reached.nextWayPoints[Random.Range(0, reached.nextWayPoints.Length)];
			transform.LookAt(_target.Position);
		}
	}
}
