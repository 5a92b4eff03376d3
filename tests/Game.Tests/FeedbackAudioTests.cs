using System;
using System.Collections.Generic;
using System.Linq;
using drataVio;
using drataVio.core;
using drataVio.core.serverEvent;
using drataVio.models;
using prefabs;
using scene.audio;
using scene.ui;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// J4/J5: the feedback queue and the sound controller of the boot scene, with the timers.
	/// </summary>
	public class FeedbackAudioTests
	{
		private class TestEvent : IServerEvent
		{
			public string text;
			public void Fire() { }
		}

		private class TestFeedback : AbstractFeedback<TestEvent>
		{
			public Text text;
			public override AbstractFeedback InitFromEvent(TestEvent e) { text.text = e.text; return this; }
		}

		/// <summary>
		/// The text of the popup on screen, or null when none shows.
		/// </summary>
		private static string Shown()
		{
			var feedback = App.instance.feedback;
			if (!feedback.gameObject.activeInHierarchy) return null;
			return feedback.GetComponentsInChildren<AbstractFeedback>().Single().GetComponentInChildren<Text>().text;
		}

		private static void Close()
		{
			player.Program.Tap(App.instance.feedback.closeButton.gameObject);
		}

		private static AudioSource Source(string path)
		{
			return player.Program.Find("SoundController/" + path).GetComponent<AudioSource>();
		}

		[Fact]
		public void QueuedMessagesShowOneAfterTheOtherAsEachCloses()
		{
			StartTests.Boot();
			// The new player's name page holds popups back.
			Fullscreen.Hide();
			Feedback.AddFeedbackMessage("first", Sound.FEEDBACK);
			Feedback.AddFeedbackMessage("second", Sound.NEW_MESSAGE);
			Assert.Null(Shown());

			Feedback.Show();
			Assert.Equal("first", Shown());
			Assert.True(Source("sounds/feedback").isPlaying);

			Close();
			Assert.Equal("second", Shown());
			Close();
			Assert.Null(Shown());

			// The coin shop for low coins queues its hint and shows it at once.
			UiController.overlay.ShowCoinShop(true);
			Assert.Equal(Models.i18n.Get("tutorial.step.shopView"), Shown());
		}

		[Fact]
		public void QueueKeepsItsOrderAndDropsDiscardedBattleReports()
		{
			StartTests.Boot();
			Fullscreen.Hide();
			var feedback = App.instance.feedback;
			var prefab = new GameObject("TestFeedback");
			prefab.SetActive(false);
			var popup = prefab.AddComponent<TestFeedback>();
			SceneLoader.Wire(popup);
			feedback.popups = feedback.popups.Append(popup).ToArray();

			Feedback.DiscardBattleReport(3);
			feedback.AddEvent(new TestEvent { text = "report 1" }, 1);
			Feedback.AddFeedbackMessage("message", Sound.FEEDBACK);
			feedback.AddEvent(new TestEvent { text = "report 2" }, 2);
			feedback.AddEvent(new TestEvent { text = "report 3" }, 3);
			feedback.AddEvent(new TestEvent { text = "event" });

			var shown = new List<string>();
			Feedback.Show();
			// A second Show keeps the popup on screen; the queued report 2 is discarded meanwhile.
			Feedback.Show();
			Feedback.DiscardBattleReport(2);
			while (Shown() != null)
			{
				shown.Add(Shown());
				Feedback.Next();
			}
			Assert.Equal(new[] { "report 1", "message", "event" }, shown);
		}

		[Fact]
		public void TimersTickUntilTheirEndAndStopWhenDeregistered()
		{
			StartTests.Boot();
			// The start's answers set the server clock; the timers count on it afterwards.
			EngineHost.Wait(1);
			var ticks = new List<double>();
			var done = 0;
			TimerController.RegisterTimer(App.ServerNow.AddSeconds(3), ticks.Add, 1, () => done++);
			var up = new List<double>();
			var upTimer = TimerController.RegisterUpTimer(App.ServerNow.AddSeconds(-10), up.Add);

			EngineHost.Wait(2.5f);
			TimerController.DeregisterTimer(upTimer);
			EngineHost.Wait(3);

			Assert.Equal(new double[] { 2, 1, 0 }, ticks.Select(t => Math.Round(t)));
			Assert.Equal(1, done);
			Assert.Equal(new double[] { 11, 12 }, up.Select(t => Math.Round(t)));
		}

		[Fact]
		public void AButtonClickPlaysItsSoundAndTheSettingsPageTurnsChannelsOffAndOnAndSetsTheirVolume()
		{
			StartTests.Boot();
			Assert.True(Source("music/default").isPlaying);
			Assert.True(Source("ambience/default").isPlaying);

			// The new player takes the name the page offers (which holds popups back till then); then
			// the HUD's settings button opens the page.
			player.Program.Run("tap _usernameSubmit");
			player.Program.Run("tap acceptButton");
			Feedback.AddFeedbackMessage("hello", Sound.FEEDBACK);
			Feedback.Show();
			Close();
			Assert.True(Source("sounds/buttonClick").isPlaying);
			player.Program.Run("tap settingsButton");
			foreach (var toggle in new[] { "soundToggle", "musicToggle", "ambienceToggle" })
				player.Program.Run("tap " + toggle);
			Assert.False(Source("sounds/buttonClick").isPlaying);
			Assert.False(Source("music/default").isPlaying);
			Assert.False(Source("ambience/default").isPlaying);

			// Turned off, a sound no longer plays; turned on again, the default music returns.
			Sound.BUTTON.Play();
			Assert.False(Source("sounds/buttonClick").isPlaying);
			AmbientSound.BATTLE.Play();
			Assert.False(Source("ambience/battle").isPlaying);
			player.Program.Run("tap musicToggle");
			Assert.True(Source("music/default").isPlaying);

			// The volume, 0..10, goes to the mixer on a log curve from -80 to 0 dB, and is kept.
			var master = UnityEngine.Object.FindObjectOfType<SoundController>().master;
			var db = new List<float>();
			foreach (var volume in new[] { 5, 1, 0 })
			{
				player.Program.Run("select musicVolume " + volume);
				master.GetFloat("musicVol", out var value);
				db.Add(value);
			}
			Assert.Equal(new[] { -12f, -39f, -80f }, db.Select(d => (float)Math.Round(d)));
			Assert.Equal(0, prefabs.settings.MusicSetting.GetVolume());
		}
	}
}
