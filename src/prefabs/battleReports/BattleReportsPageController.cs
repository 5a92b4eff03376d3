namespace prefabs.battleReports
{
    /// <summary>
    /// The player's battle reports, opened from a battle report notification.
    /// </summary>
    public class BattleReportsPageController : FullscreenWindow
    {
    }
}
