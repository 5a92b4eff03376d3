// Stand-in for UnityEngine's Social API: no platform's achievements UI opens here; the call is logged.
namespace UnityEngine
{
    public static class Social
    {
        public static void ShowAchievementsUI()
        {
            Debug.Log("social: achievements UI");
        }
    }
}
