/*
 * One colour layer of the logo editor. It keeps an index into Group.LOGO_COLOR and tints imgLogo
 * with that colour. Next and previous wrap around the palette and tell the parent editor to redraw
 * its preview. SetIndex only updates the tint and does not notify the parent.
 */
using drataVio.models;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.group
{
    public class LogoColorSelector : MonoBehaviour
    {
        public Image imgLogo;
        public GroupLogoEditor parent;
        
        /// <summary>
        /// Starts at 1 until SetIndex gives it a value from an image string.
        /// </summary>
        private int _index = 1;

        public int index => _index;

        public void SetIndex(int index)
        {
            _index = index;
            Refresh();
        }

        private void Refresh()
        {
            imgLogo.color = Group.LOGO_COLOR[_index];
        }

        public void OnShowNextClick()
        {
            // With 8 colours, next from 7 wraps to 0 and previous from 0 wraps to 7.
            _index = _index >= Group.LOGO_COLOR.Length - 1 ? 0 : _index + 1;
            Refresh();
            parent.OnLayerUpdated();
        }

        public void OnShowPreviousClick()
        {
            _index = _index <= 0 ? Group.LOGO_COLOR.Length - 1 : _index - 1;
            Refresh();
            parent.OnLayerUpdated();
        }
    }
}
