/*
 * Draws editor gizmos for an action position: an icon showing whether a target is assigned and,
 * when the position is selected, camera, player and opponent markers, a cyan sphere and a yellow
 * line to the target.
 */
using UnityEngine;

namespace battle.play {
	public class PlayPositionController : PositionController {
		public Transform targetPosition;

		private void OnDrawGizmos() {
			Gizmos.DrawIcon(transform.position + Vector3.up * .04f, "Battlegrounds/" + (targetPosition ? "actionPosition" : "star"));
		}

		private void OnDrawGizmosSelected() {
			Gizmos.DrawIcon(transform.position + Vector3.up * .05f, "Battlegrounds/" + (targetPosition ? "player" : "star"));
			if (targetPosition) {
				var t = targetPosition.transform.position - transform.position;
				// The camera marker is the offset to the target rotated by -60 degrees around the
				// vertical axis.
				Gizmos.DrawIcon(transform.position + Vector3.up * .05f + Quaternion.Euler(0, -60, 0) * t, "Battlegrounds/camera");
				Gizmos.color = new Color(0, 1, 1, .3f);
				Gizmos.DrawWireSphere(transform.position + Vector3.up * .05f + Quaternion.Euler(0, -60, 0) * t, 3); // attack position
				Gizmos.color = Color.yellow;
				Gizmos.DrawLine(transform.position + Vector3.up * .05f, targetPosition.transform.position + Vector3.up * .05f); // line to target
				Gizmos.DrawIcon(targetPosition.transform.position + Vector3.up * .05f, "Battlegrounds/opponent");
			}
		}
	}
}
