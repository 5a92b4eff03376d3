// Host program (Unity's part): builds the boot scene that the game's scene file would hold.
using drataVio;
using scene;
using UnityEngine;
using UnityEngine.EventSystems;

namespace player
{
    public static class Boot
    {
        /// <summary>
        /// A fresh engine on the given data folder, the boot scene's root objects created and wired,
        /// and one frame run so that every Start has run.
        /// </summary>
        public static void Scene(string dataPath)
        {
            EngineHost.Reset(dataPath);
            EngineHost.gameAssembly = typeof(App).Assembly;
            SceneLoader.Create<EventSystem>("EventSystem");
            SceneLoader.Create<App>("App");
            SceneLoader.Create<GameController>("GameController");
            SceneLoader.Create<Controllers>("Controllers");
            SceneLoader.Create<prefabs.Fullscreen>("Fullscreen");
            SceneLoader.Create<prefabs.Window>("Window");
            SceneLoader.Create<Dialog>("Dialog");
            SceneLoader.Create<scene.ui.ScreenBlocker>("ScreenBlocker").Hide();
            EngineHost.Frame();
        }
    }
}
