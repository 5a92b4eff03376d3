using System;
using System.Collections.Generic;
using prefabs;
using prefabs.chat;
using prefabs.dailyReward;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// J3: full-screen windows over one another with back and the escape rule, the blurred freeze
    /// behind them, and a dialog shows its texts and buttons on the screen, a tap on a button closes it and
    /// calls back, and a dialog asked for meanwhile waits its turn.
    /// </summary>
    public class WindowTests
    {
        private static T Page<T>() where T : Component
        {
            return player.Program.Find("Fullscreen").GetComponentInChildren<T>(true);
        }

        [Fact]
        public void SecondWindowOnTopBackReturnsAndEscapeIsRefusedWhereRequired()
        {
            StartTests.Boot();
            Fullscreen.Hide(); // the new player's name page

            Fullscreen.Show<AccountDeleted>();
            Assert.True(Fullscreen.IsShowing<AccountDeleted>());
            Assert.False(Fullscreen.IsEscapable());
            Assert.False(Fullscreen.IsBackAllowed());
            var frozen = scene.GameController.instance.switcher.renderTarget.gameObject;
            Assert.True(frozen.activeSelf);

            Fullscreen.Show<ChatPageController>();
            var chat = Page<ChatPageController>();
            var deleted = Page<AccountDeleted>();
            Assert.True(chat.gameObject.activeSelf);
            Assert.False(deleted.gameObject.activeSelf);
            Assert.True(Fullscreen.IsEscapable());
            Assert.False(frozen.activeSelf);
            Assert.True(SceneLoader.Create<BackButton>().button.interactable);

            player.Program.Run("key Escape");
            Assert.True(Fullscreen.IsShowing<AccountDeleted>());
            Assert.True(deleted.gameObject.activeSelf);
            Assert.False(chat.gameObject.activeSelf);
            player.Program.Run("key Escape");
            Assert.True(Fullscreen.IsShowing<AccountDeleted>());

            deleted.OnCloseClick();
            Assert.False(Fullscreen.IsVisible());
            Assert.True(Fullscreen.IsHistoryEmpty());
            Assert.False(frozen.activeSelf);

            // A dialog is answered by its buttons; a full-screen page over a window goes back first.
            Window.Show<prefabs.settings.SettingsPage>();
            Fullscreen.Show<ChatPageController>();
            Dialog.Ok("Bob", "Rank 1");
            player.Program.Run("key Escape");
            Assert.True(Dialog.IsVisible() && Fullscreen.IsVisible());
            player.Program.Run("tap Dialog/yesButton");
            player.Program.Run("key Escape");
            Assert.False(Fullscreen.IsVisible());
            Assert.True(Window.IsVisible());
        }

        [Fact]
        public void HistoryReplaysInitSkipsFailedRestoresAndBackOnEmptyHides()
        {
            player.Boot.Scene(StartTests.NewDataFolder());
            var inits = new List<string>();

            Fullscreen.Show<AccountDeleted>(w => inits.Add("deleted"));
            Fullscreen.Show<DailyRewardPage>(w => { if (inits.Contains("daily")) throw new InvalidOperationException("gone"); inits.Add("daily"); });
            Fullscreen.ShowIgnoringHistory<ChatPageController>();
            Fullscreen.Show<ChatPageController>();

            // Back from chat restores the daily page, whose replayed init throws: it is skipped.
            Fullscreen.Back();
            Assert.True(Fullscreen.IsShowing<AccountDeleted>());
            Assert.Equal(new[] { "deleted", "daily", "deleted" }, inits);

            // A stale hide from a window that is not on screen does nothing.
            Fullscreen.Hide(Page<ChatPageController>());
            Assert.True(Fullscreen.IsVisible());

            Fullscreen.Show<ChatPageController>();
            Fullscreen.HideKeepingHistory();
            Assert.False(Fullscreen.IsVisible());
            Fullscreen.Back();
            Assert.True(Fullscreen.IsShowing<AccountDeleted>());

            Fullscreen.Back();
            Assert.False(Fullscreen.IsVisible());
            Fullscreen.Back();
            Assert.False(Fullscreen.IsVisible());
        }

        [Fact]
        public void DialogButtonsCallBackAndTheNextDialogWaits()
        {
            StartTests.Boot();
            drataVio.models.Models.LoadCached(); // the texts, as the start loads them
            var answers = new List<string>();

            Dialog.YesNo("Delete clan", "Really delete it?", () => answers.Add("yes"));
            Dialog.Ok("Done", "The clan is gone.", () => answers.Add("ok"));
            var screen = player.Program.Run("screen");
            Assert.Contains("Dialog/titleText: \"Delete clan\"", screen);
            Assert.Contains("Dialog/messageText: \"Really delete it?\"", screen);
            Assert.Contains("Dialog/noButton: button", screen);

            player.Program.Run("tap Dialog/noButton");
            Assert.Empty(answers);
            screen = player.Program.Run("screen");
            Assert.Contains("Dialog/titleText: \"Done\"", screen);
            Assert.DoesNotContain("noButton", screen);

            player.Program.Run("tap Dialog/yesButton");
            Assert.Equal(new[] { "ok" }, answers);
            Assert.False(Dialog.IsVisible());

            Dialog.YesNo("Delete clan", "Really delete it?", () => Dialog.Error("Not allowed", () => answers.Add("error")));
            player.Program.Run("tap Dialog/yesButton");
            Assert.Contains("Dialog/messageText: \"Not allowed\"", player.Program.Run("screen"));
            player.Program.Run("tap Dialog/yesButton");
            Assert.Equal(new[] { "ok", "error" }, answers);
        }
    }
}
