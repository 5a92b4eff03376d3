/*
 * Turns the battle info in a battle report event into a report entry seen from the current user's
 * side, then plays a victory or defeat sound.
 */
using prefabs.battleReports;
using drataVio.models;
using drataVio.models.types;
using Reports = drataVio.models.types.Reports;
using drataVio.models.profiles;
using drataVio.core.serverEvent;
using drataVio.core;
using drataVio.core.actions;
using scene.audio;

namespace prefabs {
	public sealed class BattleReportFeedback : AbstractFeedback<BattleReportEvent> {
		public ReportsEntry report;


		public override AbstractFeedback InitFromEvent(BattleReportEvent e) {
			this.SetData(e.battle);
			return this;
		}


		private void SetData(GetBattleInfo.Result bi) {

			// The user counts as attacker only when the attacker's ID matches the current user's
			// ID; any other case is treated as defender.
			var isAttacker = ((IUserProfile)bi.attacker).userID == Models.user.userID;
			// A win means the winner string names the user's own role, for example a defender with
			// winner "defender"; any other winner value counts as a loss.
			var hasWon = (isAttacker && bi.winner == "attacker") || (!isAttacker && bi.winner == "defender");

			// Opponent, loot and rank points come from the opposite or own side, so the entry
			// reads from the user's view.
			var model = new GetBattles.Entry {
				battleID = bi.battleID,
				opponent = isAttacker ? bi.defender : bi.attacker,
				loot = isAttacker ? bi.battle.attacker.loot : bi.battle.defender.loot,
				sectorID = bi.sectorID,
				role = isAttacker ? Reports.BattleRole.ATTACKER : Reports.BattleRole.DEFENDER,
				result = hasWon ? Reports.BattleResult.WON : Reports.BattleResult.LOST,
				rankPoints = isAttacker ? bi.battle.attacker.rankPoints : bi.battle.defender.rankPoints,
				dtEnd = bi.dtEnd,
				revengeID = bi.revengeID
			};
			this.report.SetData(model);

			if (hasWon) {
				Sound.VICTORY.Play();
			} else {
				Sound.DEFEAT.Play();
			}
		}


		/// <summary>
		/// Calls Feedback.Next when the player clicks through to details or a profile.
		/// </summary>
		public void OnDetailsOrProfileClick() {
			Feedback.Next();
		}
	}
}
