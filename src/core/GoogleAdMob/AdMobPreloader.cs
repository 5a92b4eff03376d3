/*
 * Offers a Changed event with empty accessors, so subscribers are never stored or called.
 */
namespace core.GoogleAdMob
{
    using System;

    public static class AdMobPreloader
    {
        public static event Action Changed
        {
            add
            {
            }

            remove
            {
            }
        }
    }
}
