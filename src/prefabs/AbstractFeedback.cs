using drataVio.core.serverEvent;
using UnityEngine;

namespace prefabs
{
	/// <summary>
	/// A popup that FeedbackController shows, one at a time; the next shows when it closes.
	/// </summary>
	public abstract class AbstractFeedback : MonoBehaviour
	{
	}

	/// <summary>
	/// The popup for one kind of server event; InitFromEvent fills it and returns the popup to
	/// show.
	/// </summary>
	public abstract class AbstractFeedback<TEvent> : AbstractFeedback where TEvent : IServerEvent
	{
		public abstract AbstractFeedback InitFromEvent(TEvent e);
	}
}
