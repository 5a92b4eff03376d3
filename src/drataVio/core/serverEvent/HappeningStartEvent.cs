using System;
using prefabs;

namespace drataVio.core.serverEvent
{
	/// <summary>
	/// A happening started; it runs until dtEnd.
	/// </summary>
	public sealed class HappeningStartEvent : IServerEvent
	{
		public string type;
		public DateTime dtEnd;

		public void Fire()
		{
			App.instance.feedback.AddEvent(this);
			Feedback.Show();
		}
	}
}
