using prefabs;
using UnityEngine;

namespace drataVio.models.types.SpecialEventReward
{
	/// <summary>
	/// A reward of a seasonal event: its kind, type (a name or an item id) and number; eventType
	/// is the event's text key prefix (e.g. "easterEvent"), set by the event that brings it.
	/// </summary>
	public sealed class EventReward
	{
		public Clazz clazz;
		public string type;
		public int num;
		public string eventType;

		public Sprite GetSprite()
		{
			return RewardFeedbackHelper.GetSprite(clazz, type);
		}

		public string GetFeedbackText()
		{
			return RewardFeedbackHelper.GetText(eventType, clazz, type, num);
		}
	}
}
