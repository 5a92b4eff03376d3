using drataVio.core.actions;
using drataVio.models;
using scene.audio;
using UnityEngine.UI;

namespace prefabs
{
	/// <summary>
	/// Takes the PIN that SendDevicePin mailed; a right one moves this device to that account, which
	/// then goes on with its name or, if it has none yet, to the name page.
	/// </summary>
	public class EnterPin : FullscreenWindow
	{
		public InputField pinInput;
		public Button submitButton;

		public void OnSubmitPinClick()
		{
			Sound.BUTTON.Play();
			var pin = pinInput.text.Trim();
			if (pin.Length == 0) return;

			new AddDeviceWithPin(new ActionButton(submitButton), pin).Run(a =>
			{
				if (string.IsNullOrEmpty(Models.user.name))
				{
					Fullscreen.Show<NameOrLogin>();
				}
				else
				{
					Hide();
				}
			});
		}
	}
}
