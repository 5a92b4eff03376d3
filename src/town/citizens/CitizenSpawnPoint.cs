/*
 * Draws editor gizmos for a citizen spawn point: a sphere one unit above it and a line to each
 * next waypoint. Semi-transparent green is used normally, solid green with white lines when
 * selected.
 */
using models;

using UnityEngine;

namespace town.citizens {

	public class CitizenSpawnPoint : ACitizenWayPoint {

		private void OnDrawGizmos() {
			Gizmos.color = VikColor.GREEN_A64;
			// Radius 0.5 is double the 0.25 used by CitizenWayPoint.
			Gizmos.DrawSphere(transform.position + Vector3.up, 0.5f);

			foreach (var next in nextWayPoints) {
				Gizmos.color = VikColor.GREEN_A64;
				Gizmos.DrawLine(transform.position + Vector3.up, next.Position + Vector3.up);
			}
		}

		/// <summary>
		/// When selected, the lines turn white and the sphere opaque.
		/// </summary>
		private void OnDrawGizmosSelected() {
			Gizmos.color = VikColor.GREEN;
			Gizmos.DrawSphere(transform.position + Vector3.up, 0.5f);

			foreach (var next in nextWayPoints) {
				Gizmos.color = VikColor.WHITE;
				Gizmos.DrawLine(transform.position + Vector3.up, next.Position + Vector3.up);
			}
		}
	}
}
