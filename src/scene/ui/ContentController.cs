/*
 * Holds a Window reference that other code reaches through UiController.content.
 */
using prefabs;
using UnityEngine;
using drataVio.models;

namespace scene.ui
{
    public class ContentController : MonoBehaviour
    {
        public Window window;
    }
}
