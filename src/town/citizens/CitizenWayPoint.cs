/*
 * Draws editor gizmos for an ordinary citizen waypoint: a small blue sphere one unit up and lines
 * to each next waypoint. Links to despawners are red. Selection switches to opaque blue with white
 * lines.
 */
using models;

using UnityEngine;

namespace town.citizens {
	public class CitizenWayPoint : ACitizenWayPoint {

		private void OnDrawGizmos() {
			Gizmos.color = VikColor.BLUE_A64;
			Gizmos.DrawSphere(transform.position + Vector3.up, 0.25f);

			foreach (var next in nextWayPoints)
			{
				// Red marks a link whose target is a CitizenDespawner; other links stay blue.
				Gizmos.color = next is CitizenDespawner ? VikColor.RED_A64 : VikColor.BLUE_A64;
				Gizmos.DrawLine(transform.position + Vector3.up, next.Position + Vector3.up);
			}
		}

		private void OnDrawGizmosSelected() {
			Gizmos.color = VikColor.BLUE;
			Gizmos.DrawSphere(transform.position + Vector3.up, 0.25f);

			foreach (var next in nextWayPoints)
			{
				// Selected: all links white regardless of target type.
				Gizmos.color = VikColor.WHITE;
				Gizmos.DrawLine(transform.position + Vector3.up, next.Position + Vector3.up);
			}
		}
	}
}
