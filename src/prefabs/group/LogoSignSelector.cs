/*
 * The sign layer of the logo editor. Its index runs from 1 to logoGroupSignsNamed.Count and picks
 * the sprite shown in imgLogo, which matches the 1..Count range GroupCreatePage draws from. Next
 * and previous wrap within that range and notify the parent editor. SetIndex only redraws the
 * sprite without notifying.
 */
using drataVio.models;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.group
{
    public class LogoSignSelector : MonoBehaviour
    {
        public Image imgLogo;
        public GroupLogoEditor parent;
        
        private int _index = 1;

        public int index => _index;

        public void SetIndex(int index)
        {
            _index = index;
            Refresh();
        }

        private void Refresh()
        {
            // The index is used directly as the key into logoGroupSignsNamed.
            imgLogo.sprite = scene.ResourceHolder.logoGroupSignsNamed[_index];
        }

        public void OnShowNextClick()
        {
            // With 20 signs, next from 20 wraps to 1 and previous from 1 wraps to 20, so index 0
            // is never reached by stepping.
            _index = _index >= scene.ResourceHolder.logoGroupSignsNamed.Count ? 1 : _index + 1;
            Refresh();
            parent.OnLayerUpdated();
        }

        public void OnShowPreviousClick()
        {
            _index = _index <= 1 ? scene.ResourceHolder.logoGroupSignsNamed.Count : _index - 1;
            Refresh();
            parent.OnLayerUpdated();
        }
    }
}
