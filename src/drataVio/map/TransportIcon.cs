using UnityEngine;

namespace drataVio.map {
    /// <summary>
    /// A transport's icon on the map, named after its ware type; its sprite shows how it travels.
    /// </summary>
    public class TransportIcon : MonoBehaviour {
        public SpriteRenderer icon;
        public Sprite transporting;
        public Sprite returning;
        public Sprite blocked;

        public void SetTransporting() {
            icon.sprite = transporting;
        }

        public void SetReturning() {
            icon.sprite = returning;
        }

        public void SetBlocked() {
            icon.sprite = blocked;
        }
    }
}
