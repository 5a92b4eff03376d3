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
            signs.meshRenderer.materials = new[] { Blank(), Blank() };
            signs.progressText.transform.SetParent(signs.progressSign.transform, false);
            town.buildingControllers = Buildings.Select(type => Building(town.transform, type, signs)).ToArray();
            Citizens(town.environment.citizens, prefabs.transform);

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
            On(Program.Find("Fullscreen").GetComponent<Fullscreen>().pages.OfType<OutpostsPageController>().First().transport, "startButton", "OnStartClick");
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

        private static T Point<T>(Transform parent, string name, float x) where T : town.citizens.ACitizenWayPoint
        {
            var point = new GameObject(name).AddComponent<T>();
            point.transform.SetParent(parent, false);
            point.transform.position = new Vector3(x, 0, 0);
            point.nextWayPoints = new town.citizens.ACitizenWayPoint[0];
            return point;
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

        private static Material Blank() => (Material)System.Activator.CreateInstance(typeof(Material), true);
    }
}
