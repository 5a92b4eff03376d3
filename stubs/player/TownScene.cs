// Host program (Unity's part): what the town's scene holds beyond the fields the loader fills: one
// object per building type, named after it, with its stage, construction and sign handlers, the
// shared signs prefab, and which method each town button calls.
using System.Linq;
using prefabs;
using prefabs.ui;
using scene;
using scene.ui;
using town.building;
using UnityEngine;
using static player.SceneWiring;

namespace player
{
    public static class TownScene
    {
        private static readonly string[] Buildings = {
            "main", "moneyDepot", "energy", "barracks", "defense", "hideout", "wall", "clanTent", "trainingGrounds",
            "farmer", "baker", "blacksmith", "fisherman", "pigFarmer", "butcher", "shipbuilder", "carpenter",
            "amber", "iron", "cloth", "silver"
        };
        private static readonly string[] Producers = { "farmer", "baker", "blacksmith", "fisherman", "pigFarmer", "butcher", "shipbuilder", "carpenter" };
        private static readonly string[] Shops = { "amber", "iron", "cloth", "silver" };

        /// <summary>
        /// The town stays hidden until the start enters it, so the buildings wake with the models loaded.
        /// </summary>
        public static void Build()
        {
            var town = Controllers.town;
            // The battle views are shown by their controllers when a battle starts.
            foreach (var battle in town.transform.parent.GetComponentsInChildren<battle.ABattleController>(true))
                battle.HideViews();
            town.gameObject.SetActive(false);
            town.cameraController.camera.gameObject.AddComponent<UnityStandardAssets.Cameras.HandHeldCam>().enabled = false;
            var prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);
            var signs = SceneLoader.Create<BuildingSignsHandler>("BuildingSigns");
            signs.transform.SetParent(prefabs.transform, false);
            signs.meshRenderer.materials = new[] { Blank<Material>(), Blank<Material>() };
            signs.progressText.transform.SetParent(signs.progressSign.transform, false);
            town.buildingControllers = Buildings.Select(type => Building(town.transform, type, signs)).ToArray();
            Citizens(town.environment.citizens, prefabs.transform);
            var fighter = Fighter(prefabs.transform);
            TrainingGround(town.environment.citizens.tgfc, fighter);
            var fill = town.battleController.fillFighters.transform;
            var spots = new[] { FillFighterGenerator.CharacterType.Viking, FillFighterGenerator.CharacterType.Saxon }.Select((type, i) => {
                var spot = Point<battle.visualization.FillFighterSpot>(fill, "spot" + i, i * 4);
                spot.characterType = type;
                spot.fillFighterPrefabs = new[] { fighter.GetComponent<FillFighterGenerator>() };
                return spot;
            }).ToArray();
            spots[0].targetSpot = spots[1];
            spots[1].targetSpot = spots[0];
            // Shown only while a battle in town sets them up (EnableFillFighters).
            fill.gameObject.SetActive(false);
            town.cameraController.camera.gameObject.AddComponent<CameraShaker>();
            Portship(town.environment.transform);
            var events = Controllers.specialEvents;
            foreach (var (handler, name) in new (Component, string)[] { (events.easter, "easter"), (events.xmas, "xmas"), (events.halloween, "halloween") })
                foreach (var kind in new[] { "Event", "Boss" })
                {
                    var go = (GameObject)handler.GetType().GetField(kind.ToLower() + "Object").GetValue(handler);
                    // Unity throws when a tag that is not defined in the project's Tag Manager is
                    // assigned, so there these names would have to be defined first; here each
                    // event and boss object simply gets its name as its tag.
                    go.name = go.tag = name + kind;
                    go.AddComponent<BoxCollider>();
                }

            var ui = SceneLoader.Create<UiController>("UiController");
            var hud = ui._headUpDisplay;
            hud.battleStart = ui._battleStart.gameObject;
            hud.battlePlay = ui._battlePlay.gameObject;
            hud.battleDefence = ui._battleDefense.gameObject;
            hud.Show(scene.ui.HUDView.NONE);
            On(hud.main.resources, "moneyButton", "OnMoneyClick");
            On(hud, "main/sidebar/defenseButton", "ShowDefense");
            var flyer = SceneLoader.Create<prefabs.ui.hud.HudTransferWaresAni>("transferWares");
            flyer.transform.SetParent(hud.main.transform, false);
            flyer.flyer.gameObject.SetActive(false);
            // Made under the hidden HUD, so its rows are made from the template only once it is wired.
            var menuObject = new GameObject("buildMenu");
            menuObject.transform.SetParent(hud.main.transform, false);
            var menu = menuObject.AddComponent<prefabs.ui.hud.HudBuildMenuScroller>();
            SceneLoader.Wire(menu);
            var item = (prefabs.ui.hud.HudBuildMenuItem)menu.prefab;
            item.requirementText.transform.SetParent(item.infoContainer.transform, false);
            item.money.transform.SetParent(item.costsContainer.transform, false);
            item.countdown.transform.SetParent(item.upgradeContainer.transform, false);
            On(menu.prefab, "upgradeButton", "OnUpgradeClick");
            On(menu.prefab, "completeButton", "OnCompleteClick");
            On(menu.prefab, "infoButton", "OnInfoClick");
            GameController.instance.switcher.mainHud = hud.main.gameObject.AddComponent<CanvasGroup>();
            var window = Program.Find("Window").GetComponent<Window>();
            On(window, "closeButton", "OnCloseClick");
            On(window.pages.OfType<BuildingUpgradePage>().First(), "upgradeButton/button", "OnUpgradeClick");
            var money = window.pages.OfType<MoneyPage>().First();
            On(money, "fetchAllButton", "OnFetchAllClick");
            money.moneyInfoPrefab.gameObject.SetActive(false);
            On(window.pages.OfType<prefabs.specialEvents.EasterEventPage>().First(), "claimReward", "OnClaimRewardClick");
            On(window.pages.OfType<prefabs.specialEvents.XmasEventPage>().First(), "claimReward", "OnClaimRewardClick");
            var halloween = window.pages.OfType<prefabs.specialEvents.HalloweenEventPage>().First();
            On(halloween, "batClaimReward", "OnClaimBatRewardClick");
            On(halloween, "pumpkinClaimReward", "OnClaimPumpkinRewardClick");
            On(halloween, "spiderClaimReward", "OnClaimSpiderRewardClick");
            // A boss page's progress is the percentage freed.
            window.pages.OfType<prefabs.specialEvents.EasterBossDetailsPage>().First().progress.maxValue = 100;
            window.pages.OfType<prefabs.specialEvents.XmasBossDetailsPage>().First().progress.maxValue = 100;
            window.pages.OfType<prefabs.specialEvents.HalloweenBossDetailsPage>().First().progress.maxValue = 100;
            var fullscreen = Program.Find("Fullscreen").GetComponent<Fullscreen>();
            On(fullscreen.pages.OfType<OutpostsPageController>().First().transport, "startButton", "OnStartClick");
            var training = fullscreen.pages.OfType<Training>().First();
            On(training, "saveButton", "OnSaveClick");
            training.unitPrefab.gameObject.SetActive(false);
            training.unitPrefab.unitRenderTextures = new[] { "trooper", "engineer", "support", "assault", "recon", "specops" }.Select(type => {
                var texture = Blank<RenderTexture>();
                texture.name = type;
                return texture;
            }).ToArray();
        }

        /// <summary>
        /// One walk through the town: a spawn point, a way point and a despawner, 10 units apart,
        /// and one citizen prefab; a citizen comes every 2 to 4 seconds.
        /// </summary>
        private static void Citizens(town.citizens.CitizenSystemController citizens, Transform prefabs)
        {
            var citizen = new GameObject("citizen").AddComponent<town.citizens.CitizenController>();
            citizen.transform.SetParent(prefabs, false);
            citizens.citizenPrefabs = new[] { citizen };
            var spawn = Point<town.citizens.CitizenSpawnPoint>(citizens.transform, "spawn", 0);
            var way = Point<town.citizens.CitizenWayPoint>(citizens.transform, "way", 5);
            var end = Point<town.citizens.CitizenDespawner>(citizens.transform, "despawner", 10);
            spawn.nextWayPoints = new town.citizens.ACitizenWayPoint[] { way };
            way.nextWayPoints = new town.citizens.ACitizenWayPoint[] { end };
            citizens.otherSpawnPoints = new[] { spawn };
            citizens.otherDespawners = new[] { end };
            citizens.minSpawnTime = 2;
            citizens.maxSpawnTime = 4;
        }

        private static T Point<T>(Transform parent, string name, float x) where T : Component
        {
            var point = new GameObject(name).AddComponent<T>();
            point.transform.SetParent(parent, false);
            point.transform.position = new Vector3(x, 0, 0);
            if (point is town.citizens.ACitizenWayPoint way) way.nextWayPoints = new town.citizens.ACitizenWayPoint[0];
            return point;
        }

        /// <summary>
        /// A fighter prefab for the training ground and the fill spots: one placeholder part per
        /// body slot for each character, its animator and agent.
        /// </summary>
        private static GameObject Fighter(Transform prefabs)
        {
            var go = new GameObject("fighter");
            go.transform.SetParent(prefabs, false);
            var generator = go.AddComponent<FillFighterGenerator>();
            generator.animator = go.AddComponent<Animator>();
            go.AddComponent<UnityEngine.AI.NavMeshAgent>();
            go.AddComponent<battle.visualization.TrainingGroundFighter>();
            SceneLoader.Wire(generator);
            foreach (var character in new[] { generator.viking, generator.saxon })
                foreach (var slot in new[] { "heads", "torsos", "legs", "shoes", "varItems" })
                {
                    var part = Child(go.transform, slot + character.GetHashCode());
                    part.SetActive(false);
                    typeof(FillFighterGenerator.Character).GetField(slot).SetValue(character, new[] { part });
                }
            return go;
        }

        /// <summary>Two walks of two way points toward the middle of the training ground.</summary>
        private static void TrainingGround(battle.visualization.TrainingGroundFighterController controller, GameObject fighter)
        {
            Set(controller, "_fighterPrefabs", new[] { fighter.GetComponent<battle.visualization.TrainingGroundFighter>() });
            Set(controller, "_fighterContainer", Child(controller.transform, "fighters").transform);
            Set(controller, "_spawnPoint", Child(controller.transform, "spawn").transform);
            Set(controller, "_waypointsLeft", new[] { Point<Transform>(controller.transform, "left0", -6), Point<Transform>(controller.transform, "left1", -1) });
            Set(controller, "_waypointsRight", new[] { Point<Transform>(controller.transform, "right0", 6), Point<Transform>(controller.transform, "right1", 1) });
        }

        /// <summary>
        /// The port ship: a model per type and action, an animator whose states Enter, Wait, Leave
        /// and Despawn follow each other and call the ship's listeners; on arriving it sounds its
        /// horn and shakes the camera (animation events). The port brings it back after a while.
        /// </summary>
        private static void Portship(Transform environment)
        {
            var go = new GameObject("portship");
            go.SetActive(false);
            go.transform.SetParent(environment, false);
            var ship = go.AddComponent<Portship>();
            ship.modelContainer = Child(go.transform, "models");
            ship.models = (from PortshipType type in System.Enum.GetValues(typeof(PortshipType))
                           from PortshipAction action in System.Enum.GetValues(typeof(PortshipAction))
                           select Model(ship.modelContainer.transform, type, action)).ToArray();
            // Unity's Animator has no defaultState or State method. There, the states, their order
            // and their StateMachineBehaviours come from an Animator Controller asset, and a
            // state's length comes from its clip. Here the animator holds four states with a
            // length of 20, set in code, each naming the next and the last naming none.
            var animator = go.AddComponent<Animator>();
            animator.defaultState = "Enter";
            string[] states = { "Enter", "Wait", "Leave", "Despawn" };
            for (int i = 0; i < states.Length; i++)
            {
                var state = animator.State(states[i]);
                state.length = 20;
                state.next = i + 1 < states.Length ? states[i + 1] : null;
                state.behaviours.Add(ScriptableObject.CreateInstance<drataVio.animations.AnimationEnterStateMachine>());
                state.behaviours.Add(ScriptableObject.CreateInstance<drataVio.animations.AnimationExitStateMachine>());
            }
            // In Unity an AnimationEvent belongs to an AnimationClip (AnimationClip.AddEvent), not
            // to an animator state; at its time it calls the named method on the components of the
            // animated object, here passing the string "horn".
            animator.State("Enter").events.Add(new AnimationEvent { time = 1, functionName = "PlaySfxSound", stringParameter = "horn" });
            animator.State("Enter").events.Add(new AnimationEvent { time = 1, functionName = "ShakeCam", stringParameter = "horn" });
            var sound = go.AddComponent<animationExtensions.AnimationSoundExtension>();
            sound.sfxAudio = Child(go.transform, "sfx").AddComponent<AudioSource>();
            sound.vocalAudio = sound.sfxAudio;
            sound.sounds = new[] { new animationExtensions.AnimationSound { name = "horn", clips = new[] { Blank<AudioClip>() }, minVolume = 1000 } };
            go.AddComponent<animationExtensions.AnimationCamShakeExtension>().shakeEffects = new[] {
                new animationExtensions.AnimationCamShake { name = "horn", magnitude = 0.05f, duration = 0.5f, speed = 10 } };
            go.SetActive(true);
            environment.gameObject.AddComponent<Port>().ship = go;
        }

        /// <summary>
        /// The port's animation: a ship that has despawned comes again after 30 seconds, its animator
        /// back at its first state as Unity's is on enable, once the town's own camera, which its
        /// horn shakes, is on (a battle in the town turns it off).
        /// </summary>
        public sealed class Port : MonoBehaviour
        {
            public GameObject ship;
            private float _away;

            private void Update()
            {
                if (ship.activeSelf) _away = 0;
                else if ((_away += Time.deltaTime) >= 30 && Controllers.town.cameraController.camera.gameObject.activeInHierarchy)
                {
                    ship.SetActive(true);
                    ship.GetComponent<Animator>().Play("Enter");
                }
            }
        }

        private static PortshipModel Model(Transform container, PortshipType type, PortshipAction action)
        {
            var model = Child(container, type + "" + action).AddComponent<PortshipModel>();
            model.type = type;
            model.action = action;
            model.gameObject.SetActive(false);
            return model;
        }

        private static BuildingController Building(Transform town, string type, BuildingSignsHandler signs)
        {
            var go = new GameObject(type);
            go.transform.SetParent(town, false);
            var stage = new GameObject("stage");
            stage.transform.SetParent(go.transform, false);
            SceneLoader.Wire(stage.AddComponent<RenderCamDefinition>());
            var building = go.AddComponent<BuildingController>();
            building.buildingSignsPrefab = signs;
            go.AddComponent<BuildingStageHandler>().stages = new Renderer[] { stage.AddComponent<MeshRenderer>() };
            var construction = go.AddComponent<BuildingConstructionHandler>();
            SceneLoader.Wire(construction);
            construction.stages = new Renderer[] { Child(construction.transform, "scaffolding1").AddComponent<MeshRenderer>(), Child(construction.transform, "scaffolding2").AddComponent<MeshRenderer>() };
            if (Producers.Contains(type)) SceneLoader.Wire(go.AddComponent<BuildingWaresHandler>());
            if (Shops.Contains(type)) SceneLoader.Wire(go.AddComponent<BuildingTransportHandler>());
            return building;
        }

        /// <summary>
        /// Activator.CreateInstance with true calls a parameterless constructor even when it is not
        /// public, and throws MissingMethodException if there is none; Unity's Material has none,
        /// being made from a shader or another material, so there this call would throw for it.
        /// </summary>
        private static T Blank<T>() => (T)System.Activator.CreateInstance(typeof(T), true);
    }
}
