/*
 * Runs rewarded video flows. Each PlayFor method pairs a reward type with its claim action, shows
 * an ad behind a screen blocker, then shows an error dialog, shows a skip dialog, or runs the
 * claim. Analytics fire on a finished view, and the blocker is hidden whatever happens.
 * Availability needs a positive rewarded video token and an available ad helper, and for coin
 * rewards also needs the payment model's aPayer flag to be unset.
 */
namespace core.ads
{
    using drataVio.core;
    using drataVio.core.actions;

    using drataVio.models;

    using scene.ui;

    public static class VideoReward
    {
        /// <summary>
        /// Uses the same unit as the remaining value passed in; a remaining of exactly 60 is not
        /// enough, while 61 is.
        /// </summary>
        private const double MIN_REMAINING_TIME = 60;

        public static bool IsAvailableInTime(Type type, double remaining)
        {
            return IsAvailable(type) && remaining > MIN_REMAINING_TIME;
        }

        public static bool IsAvailable(Type type)
        {
            return !(type == Type.Coin && Models.payment.aPayer) && Models.user.rewardedVideoToken > 0 && AdHelper.IsAvailable();
        }

        public static bool IsAdPlaying()
        {
            return AdHelper.IsAdPlaying();
        }

        private static System.Action<ShowResult> Track(Type type)
        {
            return showResult =>
                {
                    if (showResult != ShowResult.Finished)
                    {
                        return;
                    }

                    FacebookHelper.FireRewardedAdView(type);
                    FirebaseHelper.FireRewardedAdView(type);
                };
        }

        private static void ProcessClaim<T>(Type type, AbstractAction<T> claimRequest)
            where T : AResult
        {
            // Only this overload checks availability. The overload with a success callback, called
            // directly by the double loot and PvP opponent methods, shows the ad without that
            // check.
            if (!IsAvailable(type))
            {
                return;
            }

            // An empty callback lets reward types that ignore the result share the callback
            // overload.
            ProcessClaim(type, claimRequest, result => { });
        }

        private static void ProcessClaim<T>(Type type, AbstractAction<T> claimRequest, System.Action<T> onSuccess)
            where T : AResult
        {
            ScreenBlocker.instance.Show();
            // The first Then hands the show result on unchanged so Track still receives it.
            // Finally hides the blocker whether the chain resolves or rejects.
            core.ads.AdHelper.ShowAd()
                .Then(showResult => { HandleShowAdResult(showResult, claimRequest, onSuccess); return showResult; })
                .Then(Track(type))
                .Finally(
                    () =>
                        {
                            ScreenBlocker.instance.Hide();
                        })
                .Done();
        }

        private static void HandleShowAdResult<T>(ShowResult showResult, AbstractAction<T> claimRequest, System.Action<T> onSuccess)
            where T : AResult
        {
            if (showResult == ShowResult.Failed)
            {
                Dialog.Error(Models.i18n.Get("errAdFailedToLoad"));
            }
            else if (showResult == ShowResult.Skipped)
            {
                Dialog.Ok(string.Empty, Models.i18n.Get("adSkipped"));
            }
            else
            {
                // Any result other than failed or skipped runs the claim; onSuccess may be null
                // when a caller passes no callback.
                claimRequest.Run(onSuccess);
            }
        }

        public static void PlayForCoin()
        {
            ProcessClaim(Type.Coin, new ClaimVideoRewardCoin());
        }

        public static void PlayForConstruction(int nextID)
        {
            ProcessClaim(Type.Construction, new ClaimVideoRewardConstruction(nextID));
        }

        public static void PlayForFinishTransport(string wareType)
        {
            ProcessClaim(Type.FinishTransport, new ClaimVideoRewardFinishTransport(wareType));
        }

        public static void PlayForPveOpponent(int sectorID)
        {
            ProcessClaim(Type.PveOpponent, new ClaimVideoRewardPveOpponent(sectorID));
        }

        public static void PlayForRankBoost()
        {
            ProcessClaim(Type.RankBoost, new ClaimVideoRewardRankBoost());
        }

        public static void PlayForSalesBoost()
        {
            ProcessClaim(Type.SalesBoost, new ClaimVideoRewardSalesBoost());
        }

        public static void PlayForDoubleLoot(int battleID, System.Action<ClaimVideoRewardDoubleLoot.Result> onSuccess = null)
        {
            ProcessClaim(Type.DoubleLoot, new ClaimVideoRewardDoubleLoot(battleID), onSuccess);
        }

        public static void PlayForPvpOpponent(System.Action<GetDuelOpponent.Result> onSuccess = null)
        {
            ProcessClaim(Type.PvpOpponent, new ClaimVideoRewardPvpOpponent(), onSuccess);
        }

        public enum Type
        {
            Coin = 0,
            Construction = 1,
            DoubleLoot = 2,
            FinishTransport = 3,
            PveOpponent = 4,
            PvpOpponent = 5,
            RankBoost = 6,
            SalesBoost = 7
        }
    }
}
