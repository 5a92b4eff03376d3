using prefabs;
using UnityEngine;

namespace drataVio.map {
    /// <summary>
    /// Hands a touch on the map to MapController.ProcessTouch: what the map camera's ray hits when
    /// a finger goes down, unless a window or fullscreen page covers the map. Sits on the map view's
    /// object, so it only listens while the map is shown.
    /// </summary>
    [RequireComponent(typeof(MapController))]
    public class MapTouch : MonoBehaviour {
        private MapController _map;

        void Awake() {
            _map = GetComponent<MapController>();
        }

        void Update() {
            if (!Input.GetMouseButtonDown(0) || Window.IsVisible() || Fullscreen.IsVisible())
                return;

            RaycastHit hit;
            if (Physics.Raycast(_map.camera.camera.ScreenPointToRay(Input.mousePosition), out hit))
                _map.ProcessTouch(hit.transform);
        }
    }
}
