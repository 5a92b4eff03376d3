using scene;

namespace drataVio.map {
    /// <summary>
    /// The world map's camera; MapCameraStates says where it stands.
    /// </summary>
    public class MapCameraController : PanCameraController {
    }
}
