using prefabs;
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

        /// <summary>
        /// Opens the outposts page on the icon's ware.
        /// </summary>
        public void OnClick() {
            Fullscreen.Show<OutpostsPageController>(p => p.SetType(name));
        }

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
