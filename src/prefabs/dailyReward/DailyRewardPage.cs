namespace prefabs.dailyReward
{
    /// <summary>
    /// Full-screen page of the daily reward; it must be dealt with, so escape does not close it.
    /// </summary>
    public class DailyRewardPage : FullscreenWindow
    {
    }
}
