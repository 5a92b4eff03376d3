/*
 * Colors a region mesh through a MaterialPropertyBlock and brightens it while the mouse hovers
 * over it. SetColor stores both the normal and the hover color, so hover events only swap between
 * them, and disabling the object ends the hover.
 */
using UnityEngine;

namespace drataVio.map {
    public sealed class Region : MonoBehaviour {
        private static readonly int colorID = Shader.PropertyToID("_Color");
        /// <summary>
        /// Added on hover: each RGB channel rises by 51/255 (0.2) and alpha stays the same.
        /// </summary>
        private static readonly Color brightenColor = new Color32(51, 51, 51, 0);

        public MeshRenderer mesh;
        private MaterialPropertyBlock _colorBlock;
        private Color _normalColor;
        private Color _hoverColor;
        private bool _hovered;

        private void DoSetColor(Color color) {
            // Created on first use and reused for every later color change.
            if (_colorBlock == null)
                _colorBlock = new MaterialPropertyBlock();
            _colorBlock.SetColor(colorID, color);
            mesh.SetPropertyBlock(_colorBlock);
        }

        public void SetColor(Color color) {
            _normalColor = color;
            _hoverColor = color + brightenColor;
            // A color set during hover keeps the brightened look until the mouse leaves.
            DoSetColor(_hovered ? _hoverColor : _normalColor);
        }

        void OnDisable() {
            // Ends the hover so the region comes back at its normal color when re-enabled.
            OnMouseExit();
        }

        void OnMouseEnter() {
            if (_hovered)
                return;

            DoSetColor(_hoverColor);
            _hovered = true;
        }

        void OnMouseExit() {
            if (!_hovered)
                return;

            DoSetColor(_normalColor);
            _hovered = false;
        }
    }
}
