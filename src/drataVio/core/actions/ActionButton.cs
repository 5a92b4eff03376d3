using UnityEngine.UI;

namespace drataVio.core.actions
{
    /// <summary>
    /// The buttons a user action locks while its request runs; each gets back the interactable
    /// state it had before.
    /// </summary>
    public sealed class ActionButton
    {
        private readonly Button[] _buttons;
        private bool[] _before;

        public ActionButton(params Button[] buttons)
        {
            _buttons = buttons ?? new Button[0];
        }

        public void Lock()
        {
            _before = new bool[_buttons.Length];
            for (var i = 0; i < _buttons.Length; i++)
            {
                if (_buttons[i] != null)
                {
                    _before[i] = _buttons[i].interactable;
                    _buttons[i].interactable = false;
                }
            }
        }

        /// <summary>
        /// Does nothing unless locked, so a second answer path cannot restore twice.
        /// </summary>
        public void Release()
        {
            if (_before == null)
            {
                return;
            }
            for (var i = 0; i < _buttons.Length; i++)
            {
                if (_buttons[i] != null)
                {
                    _buttons[i].interactable = _before[i];
                }
            }
            _before = null;
        }
    }
}
