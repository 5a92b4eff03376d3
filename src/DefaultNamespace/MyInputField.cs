/*
 * Extends Unity's InputField so that clicking into the field switches its background and text to
 * light highlight colors, and leaving it with the text unchanged restores the darker, translucent
 * normal colors. The text seen at the first focusing click is the baseline for that check.
 * ResetValues clears the baseline and restores the colors, and can also be called from outside.
 * Update polls the open touch keyboard and exposes its latest status through keyboardStatus.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace DefaultNamespace
{
    public class MyInputField : InputField
    {
        private static readonly Color HIGHLIGHT_COLOR = new Color32(0xeb, 0xeb, 0xeb, 0xff);
        private static readonly Color HIGHLIGHT_FONT_COLOR = new Color32(50, 50, 50, 0xff);

        private static readonly Color NORMAL_COLOR = new Color32(0x00, 0x00, 0x00, 100);
        private static readonly Color NORMAL_FONT_COLOR = new Color32(0xeb, 0xeb, 0xeb, 0xff);

        /// <summary>
        /// Stays null until a click focuses the field, then keeps that first text until
        /// ResetValues, so later clicks never overwrite it.
        /// </summary>
        private string _originalText;
        private TouchScreenKeyboard.Status _prevStatus = TouchScreenKeyboard.Status.Done;
        private TouchScreenKeyboard.Status _currStatus = TouchScreenKeyboard.Status.Done;

        public TouchScreenKeyboard.Status keyboardStatus
        {
            get { return _currStatus; }
        }


        private void Update()
        {
            if (m_Keyboard == null)
            {
                return;
            }

            if (m_Keyboard.status != _prevStatus)
            {
                _prevStatus = m_Keyboard.status;
                _currStatus = _prevStatus;
            }
        }


        public override void OnSelect(BaseEventData eventData)
        {
            //do not set the highlight color on SELECT
        }

        public override void OnDeselect(BaseEventData eventData)
        {
            base.OnDeselect(eventData);
            // When the text was edited, the highlight and the baseline both remain after
            // deselection.
            if (text == _originalText)
            {
                ResetValues();
            }
        }

        public override void OnPointerClick(PointerEventData eventData)
        {
            if (!isFocused)
            {
                Highlight();
                if (_originalText == null)
                {
                    _originalText = text;
                }
            }
            base.OnPointerClick(eventData);
        }

        public void ResetValues()
        {
            _originalText = null;
            image.color = NORMAL_COLOR;
            textComponent.color = NORMAL_FONT_COLOR;
        }

        private void Highlight()
        {
            image.color = HIGHLIGHT_COLOR;
            textComponent.color = HIGHLIGHT_FONT_COLOR;
        }
    }
}
