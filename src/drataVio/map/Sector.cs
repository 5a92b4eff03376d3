using UnityEngine;

namespace drataVio.map {
    /// <summary>
    /// One tappable sector of a region, coloured through a property block like Region.
    /// </summary>
    public sealed class Sector : MonoBehaviour {
        private static readonly int colorID = Shader.PropertyToID("_Color");

        public MeshRenderer mesh;
        private MaterialPropertyBlock _colorBlock;

        public void SetColor(Color color) {
            if (_colorBlock == null)
                _colorBlock = new MaterialPropertyBlock();
            _colorBlock.SetColor(colorID, color);
            mesh.SetPropertyBlock(_colorBlock);
        }
    }
}
