/*
 * Outcomes of showing an ad (finished, failed or skipped), with Finished as the default.
 */
namespace core.ads
{
    public enum ShowResult
    {
        Finished,
        Failed,
        Skipped,
    }
}
