// Host program (Unity's part): builds the boot scene that the game's scene file would hold.
using System.Linq;
using drataVio;
using prefabs.ui.overlay.animated;
using scene;
using scene.audio;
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
            Overlay();
            BattleScene.Controllers();
            // SoundController keys its sources by object name in Awake, so they are made first.
            var audio = new GameObject("SoundController");
            audio.SetActive(false);
            var sound = audio.AddComponent<SoundController>();
            sound.soundSources = Sources(audio, "sounds", typeof(Sound).GetFields().Where(f => f.IsStatic).Select(f => ((Sound)f.GetValue(null)).name).ToArray());
            sound.ambientSources = Sources(audio, "ambience", AmbientSound.DEFAULT.name, AmbientSound.BATTLE.name);
            sound.musicSources = Sources(audio, "music", MusicTrack.DEFAULT.name, MusicTrack.BATTLE.name);
            SceneLoader.Wire(sound);
            audio.SetActive(true);
            SceneLoader.Create<prefabs.Fullscreen>("Fullscreen");
            SceneLoader.Create<prefabs.Window>("Window");
            AccountScene.Wire();
            TownScene.Build();
            BattleScene.Build();
            MapScene.Build();
            ClanScene.Build();
            ProfileScene.Build();
            ShopScene.Build();
            AccountScene.Settings();
            SceneLoader.Create<Dialog>("Dialog");
            SceneLoader.Create<scene.ui.ScreenBlocker>("ScreenBlocker").Hide();
            EngineHost.Frame();
        }

        /// <summary>
        /// The reward overlay starts hidden, its item a prefab outside it. It holds the spots its items fly
        /// to, each hidden until an item flies there; their counters are drawn when it shows, once logged in.
        /// A tap on it closes it at once.
        /// </summary>
        private static void Overlay()
        {
            var overlay = GameController.instance.animatedOverlay;
            overlay.gameObject.SetActive(false);
            SceneWiring.On(overlay, "", "OnClick");
            var prefabs = new GameObject("OverlayPrefabs");
            prefabs.SetActive(false);
            overlay.itemPrefab.transform.SetParent(prefabs.transform, false);
            var targets = new GameObject("targets");
            targets.transform.SetParent(overlay.transform, false);
            var target = targets.AddComponent<AnimatedOverlayTarget>();
            SceneLoader.Wire(target);
            foreach (var (spot, part) in new (Component, Component)[] { (target.rank, target.icon), (target.coin, target.coinText),
                (target.money, target.moneyText), (target.amber, target.amberText), (target.iron, target.ironText),
                (target.cloth, target.clothText), (target.silver, target.silverText), (target.avatar, target.avatarLogo) })
                part.transform.SetParent(spot.transform, false);
            foreach (var spot in new[] { target.shop, target.building, target.rank, target.offense, target.defense, target.coin,
                target.money, target.amber, target.iron, target.cloth, target.silver, target.avatar })
                spot.gameObject.SetActive(false);
        }

        /// <summary>
        /// AudioSources under owner/group, named as the game looks them up.
        /// </summary>
        private static AudioSource[] Sources(GameObject owner, string group, params string[] names)
        {
            var parent = new GameObject(group);
            parent.transform.SetParent(owner.transform, false);
            return names.Select(name =>
            {
                var source = new GameObject(name);
                source.transform.SetParent(parent.transform, false);
                return source.AddComponent<AudioSource>();
            }).ToArray();
        }
    }
}
