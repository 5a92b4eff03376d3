// Game server stand-in: the action table and the account, tutorial, quest and clan actions.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace server
{
    public sealed partial class Handlers
    {
        private readonly ServerWorld w;
        private Handlers(ServerWorld world) { w = world; }

        public static Dictionary<string, Action<Call>> All(ServerWorld world)
        {
            var h = new Handlers(world);
            world.Ticks += h.FreeSectors;
            world.Ticks += h.Robberies;
            world.Ticks += h.Police;
            world.Ticks += h.GroupWars;
            var schedule = world.all["groupWarSchedule"];
            if (schedule?["start"] != null) schedule["dt"] = world.At(schedule["start"]);
            world.Ticks += h.Seasons;
            world.Ticks += h.ReportBattles;
            return new Dictionary<string, Action<Call>>
            {
                ["login"] = h.Login,
                ["modifyUserSystem"] = h.ModifyUserSystem,
                ["setTutorialStepRead"] = h.SetTutorialStepRead,
                ["trackQuest"] = h.TrackQuest,
                ["submitReviewFeedback"] = h.SubmitReviewFeedback,
                ["setDevicePush"] = h.SetDevicePush,
                ["unregisterFromGroupWar"] = h.UnregisterFromGroupWar,
                ["registerForGroupWar"] = h.RegisterForGroupWar,
                ["getTransports"] = h.GetTransports,
                ["getRanking"] = h.GetRanking,
                ["upgradeBuilding"] = h.UpgradeBuilding,
                ["buyAndStartBuilding"] = h.BuyAndStartBuilding,
                ["finishNext"] = h.FinishNext,
                ["transferWares"] = h.TransferWares,
                ["transferAllWares"] = h.TransferAllWares,
                ["startTransport"] = h.StartTransport,
                ["unloadTransport"] = h.UnloadTransport,
                ["setTraining"] = h.SetTraining,
                ["startBattle"] = h.StartBattle,
                ["setTownDefense"] = h.SetTownDefense,
                ["getBattleInfo"] = h.GetBattleInfo,
                ["buyBooster"] = h.BuyBooster,
                ["consumeInventoryItem"] = h.ConsumeInventoryItem,
                ["buyAndFinishUnits"] = h.BuyAndFinishUnits,
                ["getRandomName"] = h.GetRandomName,
                ["checkNameExists"] = h.CheckNameExists,
                ["modifyUser"] = h.ModifyUser,
                ["reportTutorialFinished"] = h.ReportTutorialFinished,
                ["acceptTerms"] = h.AcceptTerms,
                ["checkEmailExists"] = h.CheckEmailExists,
                ["addCredentials"] = h.AddCredentials,
                ["resendEmailVerification"] = h.ResendEmailVerification,
                ["sendDevicePin"] = h.SendDevicePin,
                ["addDeviceWithPin"] = h.AddDeviceWithPin,
                ["addCredentialsFacebook"] = h.AddCredentialsFacebook,
                ["addDeviceWithFacebook"] = h.AddDeviceWithFacebook,
                ["requestSupport"] = h.RequestSupport,
                ["verifyEmail"] = h.VerifyEmail,
                ["createGroup"] = h.CreateGroup,
                ["modifyGroup"] = h.ModifyGroup,
                ["deleteGroup"] = h.DeleteGroup,
                ["searchGroup"] = h.SearchGroup,
                ["markAchievementsRead"] = h.MarkAchievementsRead,
                ["setAvatarItems"] = h.SetAvatarItems,
                ["getRankingHof"] = h.GetRankingHof,
                ["getNews"] = h.GetNews,
                ["markNewsRead"] = h.MarkNewsRead,
                ["getGroupWars"] = h.GetGroupWars,
                ["getGroupWarInfo"] = h.GetGroupWarInfo,
                ["claimEasterReward"] = c => h.ClaimEventReward(c, "easterEvent"),
                ["claimXmasReward"] = c => h.ClaimEventReward(c, "xmasEvent"),
                ["claimHalloweenReward"] = c => h.ClaimEventReward(c, "halloweenEvent"),
                ["getBattles"] = h.GetBattles,
                ["getDuelOpponent"] = h.GetDuelOpponent,
            };
        }

        private static void Check(bool ok, string error) { if (!ok) throw new ServerError(error); }

        /// <summary>A known token logs its player in; otherwise a new player with no name is made. With no
        /// state file the world isn't kept between runs, so a returning device's token gets its player made anew.</summary>
        private void Login(Call c)
        {
            Check(c.F("deviceID") != "", "errInvalidDevice");
            c.player = w.ByToken(c.F("token")) ?? w.NewPlayer(c.F("token"));
            c.player.user["deviceID"] = c.F("deviceID");
            c.result["token"] = c.player.token;
            c.result["userID"] = c.player.user["userID"];
        }

        /// <summary>System keys the client sets on the user; tutorialComplete records a finished hint,
        /// clientObjective completes an objective the client saw done.</summary>
        private void ModifyUserSystem(Call c)
        {
            Check(c.F("key") == "tutorialComplete" || c.F("key") == "clientObjective", "errInvalidKey");
            if (c.F("key") == "tutorialComplete")
                SetTutorialStep(c, c.F("value"));
            else
                CompleteObjective(c, c.I("value"));
        }

        private void CompleteObjective(Call c, int objectiveID)
        {
            var objective = OpenObjective(c.player, objectiveID);
            Check(objective != null, "errQuestNotFound");
            objective["completed"] = true;
            c.Changed("user");
        }

        /// <summary>The objective of that id where an open quest of the player is at it (its first not done), or null.</summary>
        private static JToken OpenObjective(Player p, int objectiveID) => p.user["quests"].Where(q => !(bool)q["completed"])
            .Select(q => q["objectives"].FirstOrDefault(o => !(bool)o["completed"])).FirstOrDefault(o => (int?)o?["objectiveID"] == objectiveID);

        private void SetTutorialStepRead(Call c) => SetTutorialStep(c, c.F("name"));

        private void SetTutorialStep(Call c, string name)
        {
            Check(name != "", "errInvalidValue");
            var tutorial = (JArray)c.player.user["tutorial"];
            if (tutorial.Any(t => (string)t == name)) return;
            tutorial.Add(name);
            c.Changed("user");
        }

        /// <summary>Marks one of the user's open quests as the tracked one.</summary>
        private void TrackQuest(Call c)
        {
            var quests = (JArray)c.player.user["quests"];
            var quest = quests.FirstOrDefault(q => (int)q["questID"] == c.I("questID"));
            Check(quest != null && !(bool)quest["completed"], "errQuestNotFound");
            foreach (var q in quests) q["tracked"] = q == quest;
            c.Changed("user");
        }

        private void SubmitReviewFeedback(Call c)
        {
            Check(c.F("feedback").Trim() != "", "errFeedbackEmpty");
            c.player.user["reviewed"] = true;
            c.Changed("user");
        }

        private void SetDevicePush(Call c)
        {
            Check(c.F("providerName") != "" && c.F("registrationId") != "", "errInvalidValue");
            c.player.user["pushProvider"] = c.F("providerName");
        }

        /// <summary>Only a member with the war right may take the clan's registration back.</summary>
        private void UnregisterFromGroupWar(Call c)
        {
            var group = w.Group(c.player);
            Check(group != null, "errNoGroup");
            Check((w.Rights(c.player) & 0x02) != 0, "groupWar.errNoRight");
            Check(group["groupWarRegistration"]?.Type == JTokenType.Object, "errNotRegistered");
            group["groupWarRegistration"] = null;
            c.Changed("group");
        }
    }
}
