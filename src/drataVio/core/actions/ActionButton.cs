using UnityEngine.UI;

namespace drataVio.core.actions
{
    /// <summary>
    /// The buttons a user action locks while its request runs; the answer makes them interactable
    /// again (a page that checks input while typing, e.g. LoginOrRegister, relies on that to turn its
    /// button on).
    /// </summary>
    public sealed class ActionButton
    {
        private readonly Button[] _buttons;
        private bool _locked;

        public ActionButton(params Button[] buttons)
        {
            _buttons = buttons ?? new Button[0];
        }

        public void Lock()
        {
            _locked = true;
            for (var i = 0; i < _buttons.Length; i++)
            {
                if (_buttons[i] != null)
                {
                    _buttons[i].interactable = false;
                }
            }
        }

        /// <summary>
        /// Does nothing unless locked, so a second answer path cannot restore twice.
        /// </summary>
        public void Release()
        {
            if (!_locked)
            {
                return;
            }
            for (var i = 0; i < _buttons.Length; i++)
            {
                if (_buttons[i] != null)
                {
                    _buttons[i].interactable = true;
                }
            }
            _locked = false;
        }
    }
}
