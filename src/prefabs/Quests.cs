/*
 * Rebuilds the quest list from Models.user.quests each time User.Changed fires while the window is
 * enabled. Each rebuild clones one hidden template entry per quest.
 */
using System.Collections.Generic;
using System.Linq;
using drataVio.core.actions;
using drataVio.models;
using scene.audio;
using UnityEngine;

namespace prefabs
{
	/// <summary>
	/// The full-screen quest book: each of the player's quests with its objectives; the track
	/// button of an untracked quest tracks it.
	/// </summary>
	public class Quests : FullscreenWindow
	{
		public QuestEntry prefab;

		private readonly List<QuestEntry> _entries = new List<QuestEntry>();

		private void OnEnable()
		{
			User.Changed += Refresh;
		}

		private void OnDisable()
		{
			User.Changed -= Refresh;
		}

		private void Refresh()
		{
			// The template stays inactive as the clone source. Earlier clones are destroyed so
			// entries never pile up across refreshes.
			prefab.gameObject.SetActive(false);
			foreach (var old in _entries)
				Destroy(old.gameObject);
			_entries.Clear();
			foreach (var quest in Models.user.quests)
			{
				var entry = Instantiate(prefab, prefab.transform.parent, false);
				entry.name = "quest" + quest.questID;
				entry.title.text = quest.GetCon().GetTitle();
				entry.objectives.text = string.Join("\n", quest.objectives.Select(o => (o.completed ? "[x] " : "[ ] ") + o.description));
				// Only quests that are neither tracked nor completed get a track button.
				entry.trackButton.gameObject.SetActive(!quest.tracked && !quest.completed);
				// Each listener captures its own questID and entry, so a click tracks the quest of
				// that row.
				var questID = quest.questID;
				entry.trackButton.onClick.AddListener(() =>
				{
					Sound.BUTTON.Play();
					new TrackQuest(new ActionButton(entry.trackButton), questID).Run();
				});
				entry.gameObject.SetActive(true);
				_entries.Add(entry);
			}
		}
	}
}
