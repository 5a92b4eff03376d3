using drataVio.core.actions;

namespace drataVio.core
{
	/// <summary>
	/// An action started by the player: its buttons stay locked from Run until the answer, and are
	/// released before the callbacks run, so a callback may set them itself.
	/// </summary>
	public abstract class AbstractUserAction<T> : AbstractAction<T> where T : AResult
	{
		private readonly ActionButton _button;

		protected AbstractUserAction(string actionName, ActionButton button) : base(actionName)
		{
			_button = button ?? new ActionButton();
		}

		public override void Run()
		{
			_button.Lock();
			base.Run();
		}

		public override void OnSuccess(Response<T> response)
		{
			_button.Release();
			base.OnSuccess(response);
		}

		public override void OnError(Response<T> response)
		{
			_button.Release();
			base.OnError(response);
		}
	}
}
