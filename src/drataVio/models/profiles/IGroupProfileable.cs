/*
 * Extends a group profile with settable detail data: rank points, a member dictionary keyed by
 * int, profile text, motd, applying and searching flags, achievements, and counts of group wars
 * and happening wins.
 */
namespace drataVio.models.profiles {
	public interface IGroupProfileable : IGroupProfile, IProfile {
		int rankPoints { get; set; }

		System.Collections.Generic.Dictionary<int, Group.Member> members { get; set; }

		string profileText { get; set; }

		string motd { get; set; }

		bool applying { get; set; }

		bool searching { get; set; }

		types.Achievement[] achievements { get; set; }

		int groupWarsTotal { get; set; }

		int groupWarsWon { get; set; }

		int happeningWins { get; set; }
	}
}
