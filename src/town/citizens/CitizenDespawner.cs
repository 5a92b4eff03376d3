namespace town.citizens {
	/// <summary>
	/// The end of a walk: a citizen reaching it is removed.
	/// </summary>
	public class CitizenDespawner : ACitizenWayPoint {
	}
}
