using System.Collections.Generic;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// J3: a dialog shows its texts and buttons on the screen, a tap on a button closes it and
    /// calls back, and a dialog asked for meanwhile waits its turn.
    /// </summary>
    public class WindowTests
    {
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
