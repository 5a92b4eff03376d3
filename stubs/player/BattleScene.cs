// Host program (Unity's part): what the battle scenes hold beyond the fields the loader fills: the
// battle views hidden until shown, the slots, the focus cameras, one unit prefab per unit type with
// its animation states, the HUDs' unit selectors and booster buttons and which method each calls.
using System.Linq;
using battle;
using battle.play;
using drataVio.animations;
using drataVio.town;
using prefabs;
using prefabs.battle;
using scene;
using scene.ui;
using UnityEngine;
using UnityEngine.UI;

namespace player
{
    public static class BattleScene
    {
        private static readonly string[] BattleUnits = { "trooper", "engineer", "support", "assault", "recon", "specops" };
        private static readonly string[] DefenseUnits = { "trooper2", "gunner", "support2", "assault2", "sniper", "response" };
        private static readonly string[] Boosters = { "power", "health" };

        /// <summary>
        /// The scene's controllers, wired while inactive so that the battle views, which the scene
        /// keeps hidden, wake only when first shown.
        /// </summary>
        public static void Controllers()
        {
            var go = new GameObject("Controllers");
            go.SetActive(false);
            SceneLoader.Wire(go.AddComponent<scene.Controllers>());
            foreach (var battle in go.GetComponentsInChildren<ABattleController>(true))
            {
                battle.battlePlay.gameObject.SetActive(false);
                battle.battleStart.gameObject.SetActive(false);
                (battle as TownBattleController)?.battleDefense.gameObject.SetActive(false);
            }
            go.SetActive(true);
        }

        public static void Build()
        {
            var battles = scene.Controllers.battle;
            var town = scene.Controllers.town;
            Object.Destroy(battles.townBattle.gameObject);
            battles.townBattle = town.battleController;
            town.battleController.view = town;
            // The game controller's object holds the performance switches (water) that a battle in the town turns off.
            var game = GameController.instance.gameObject;
            game.SetActive(false);
            SceneLoader.Wire(game.AddComponent<PerformanceController>());
            game.SetActive(true);
            var generic = SceneLoader.Create<GenericTownController>("GenericTown");
            generic.gameObject.SetActive(false);
            MainCamera(town.cmBrain.gameObject, false);
            // The town camera sways by hand while the defence is shown.
            town.cameraController.camera.gameObject.AddComponent<UnityStandardAssets.Cameras.HandHeldCam>().enabled = false;
            MainCamera(generic.cameraController.camera.gameObject, true);

            var prefabs = new GameObject("UnitPrefabs");
            prefabs.SetActive(false);
            var units = BattleUnits.Select(type => Unit(prefabs.transform, type)).ToArray();
            var all = new ABattleController[] { battles.townBattle, battles.npcBattle, battles.challengeBattle, battles.groupWarBattle, battles.outpostBattle };
            foreach (var battle in all)
            {
                if (battle != battles.townBattle) battle.view = generic;
                battle.unitPrefabs = battle.unitNpcPrefabs = units;
                battle.battleStart.attackerPositions = Slots<PositionController>(battle.battleStart.transform, "attacker");
                battle.battleStart.defenderPositions = Slots<PositionController>(battle.battleStart.transform, "defender");
                battle.battlePlay.actionPositions = Slots<PlayPositionController>(battle.battlePlay.transform, "action");
                foreach (var p in battle.battlePlay.actionPositions) p.targetPosition = Child(p.transform, "target");
                battle.battlePlay.cmFocusCams = Enumerable.Range(0, 3).Select(i => SceneLoader.Create<Cinemachine.CinemachineVirtualCamera>("focusCam" + i)).ToArray();
                foreach (var cam in new Component[] { battle.battleStart.cmStateCam, battle.battlePlay.cmStateCam })
                    if (!cam.GetComponent<Animator>()) cam.gameObject.AddComponent<Animator>();
            }
            var defense = battles.townBattle.battleDefense;
            defense.battleController = battles.townBattle;
            defense.defenderPositions = Slots<PositionController>(defense.transform, "defender");

            var ui = Object.FindObjectOfType<UiController>();
            // One fader, hidden until a fade, for the cameras that fade to and from a battle.
            generic.cameraController.fader = ui._fader;
            ui._fader.gameObject.SetActive(false);
            var start = ui._battleStart;
            var selectors = Selectors(start.transform, "_attackers", BattleUnits);
            typeof(BattleStartHud).GetField("_unitSelectors", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(start, selectors);
            foreach (var s in selectors) s.button.onClick.AddListener(() => start.OnUnitSelectorClick(s));
            // The refill's amount and the icon of what it spends sit on its button.
            foreach (var part in new[] { "_recruitsNum", "_inventoryImg", "_coinsImg" }) start.transform.Find(part).SetParent(start.transform.Find("_refillButton"), false);
            var amount = start.GetComponentInChildren<UnitAmountSelector>(true);
            AmountSelector(amount, start, BattleUnits);
            Booster(start.GetComponentInChildren<BoosterController>(true));

            var damage = new GameObject("damage");
            damage.transform.SetParent(prefabs.transform, false);
            SceneLoader.Wire(damage.AddComponent<BattleUiDamage>());
            foreach (var actor in ui._battlePlay.GetComponentsInChildren<BattleUIActor>(true)) actor.damagePrefab = damage;

            var hud = ui._battleDefense;
            hud.unitSelectors = Selectors(hud.transform, "defenders", DefenseUnits);
            foreach (var s in hud.unitSelectors) s.button.onClick.AddListener(() => hud.OnUnitSelectorClick(s));
            AmountSelector(hud.unitAmountSelector, hud, DefenseUnits);
            hud.saveButton.onClick.AddPersistentListener(hud, "OnSaveDefenseClick");
            hud.closeButton.onClick.AddPersistentListener(GameController.instance, "OnLastViewInstantClick");
            var report = Program.Find("Fullscreen").GetComponent<Fullscreen>().pages.OfType<BattleReport>().First();
            SceneWiring.On(report, "closeButton", "OnCloseClick");
            // Popups wait until the report is closed.
            report.tag = "noFeedback";
            Booster(hud.booster);
            Guide(ui, prefabs.transform);

            // The under-attack popup's button opens the battle; a report, as popup or as a row of
            // the reports page, opens the battle's report or replays it, and the popup goes on.
            var popups = drataVio.App.instance.feedback.popups;
            SceneWiring.On(popups.OfType<UnderAttackFeedback>().First(), "showButton", "ShowBattle");
            var reportPopup = popups.OfType<BattleReportFeedback>().First();
            foreach (var button in ReportsEntry(reportPopup.report)) button.onClick.AddPersistentListener(reportPopup, "OnDetailsOrProfileClick");
            var reports = Program.Find("Fullscreen").GetComponent<Fullscreen>().pages.OfType<prefabs.battleReports.BattleReportsPageController>().First();
            ReportsEntry(reports.entryPrefab);
            SceneWiring.On(reports, "closeButton", "OnCloseClick");
            SceneWiring.On(Program.Find("Window").GetComponent<Window>().pages.OfType<PvPDetailsPage>().First(), "attackButton", "OnAttackClick");
        }

        private static Button[] ReportsEntry(prefabs.battleReports.ReportsEntry entry)
        {
            SceneWiring.On(entry, "detailsButton", "OnDetailsClick");
            SceneWiring.On(entry, "replayButton", "OnReplayClick");
            return entry.GetComponentsInChildren<Button>(true);
        }

        private static readonly string[] GuideScreens = { "assault2", "assault3", "engineer3", "recon2", "specops2", "support3", "trooper3", "trainingGrounds1", "trainingGrounds2", "trainingGrounds3", "booster", "skins" };

        /// <summary>
        /// The battle guide: a render unit and its texture per unit type, the mini-fight's units, the
        /// info screens by name (with their own script where they have one) and the booster hints.
        /// </summary>
        private static void Guide(UiController ui, Transform prefabs)
        {
            var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            var textures = BattleUnits.Select(type => new RenderTexture(256, 256, 16) { name = type }).ToArray();
            foreach (var texture in textures)
            {
                var go = new GameObject(texture.name);
                go.SetActive(false);
                go.transform.SetParent(ui.renderUnitsContainer, false);
                Child(go.transform, "camera").gameObject.AddComponent<Camera>().targetTexture = texture;
                var unit = go.AddComponent<RenderUnit>();
                SceneLoader.Wire(unit);
                go.SetActive(true);
                UiController.GetRenderUnits().Add(texture.name, unit);
            }
            UiController.EnableRenderUnits(false);

            var guide = Program.Find("Fullscreen").GetComponent<Fullscreen>().pages.OfType<prefabs.battleGuide.BattleGuide>().First();
            typeof(prefabs.battleGuide.BattleGuideContent2D).GetField("unitRenderTextures", flags).SetValue(guide.content2D, textures);
            Program.Find("App").GetComponent<drataVio.App>().feedback.popups.OfType<UnlockUnitFeedback>().First().unitRenderTextures = textures;
            typeof(prefabs.battleGuide.BattleGuideContent3D).GetField("unitPrefabs", flags).SetValue(guide.content3D, BattleUnits.Select(type =>
            {
                var go = Unit(prefabs, type + "Guide");
                go.name = type;
                var unit = go.AddComponent<prefabs.battleGuide.BattleGuideUnit>();
                unit.animator = go.GetComponent<Animator>();
                return unit;
            }).ToArray());
            var screens = (prefabs.battleGuide.BattleGuideScreens)typeof(prefabs.battleGuide.BattleGuideContent2D).GetField("guideScreens", flags).GetValue(guide.content2D);
            var scripts = new System.Collections.Generic.Dictionary<string, System.Type>
            {
                ["assault2"] = typeof(prefabs.ui.BattleGuideScreenAssault2), ["engineer3"] = typeof(prefabs.ui.BattleGuideScreenEngineer3),
                ["recon2"] = typeof(prefabs.ui.BattleGuideScreenRecon2), ["specops2"] = typeof(prefabs.ui.BattleGuideScreenSpecops2),
            };
            typeof(prefabs.battleGuide.BattleGuideScreens).GetField("guideScreens", flags).SetValue(screens, GuideScreens.Select(name =>
            {
                var go = new GameObject(name);
                go.SetActive(false);
                go.transform.SetParent(screens.transform, false);
                if (scripts.TryGetValue(name, out var script)) go.AddComponent(script);
                return go;
            }).ToArray());
            typeof(prefabs.battleGuide.BattleGuideScreens).GetField("boosterHints", flags).SetValue(screens, Boosters.Select(type =>
                Child(screens.transform, type).gameObject.AddComponent<Text>()).ToArray());
        }

        /// <summary>
        /// The camera that films a battle, with the death overlay the units flash on it.
        /// </summary>
        private static void MainCamera(GameObject go, bool hasCamera)
        {
            if (!hasCamera) go.AddComponent<Camera>();
            go.tag = "MainCamera";
            go.AddComponent<DeathOverlay>().enabled = false;
        }

        /// <summary>
        /// A unit with its animator; the states come with each copy (UnitAnimations).
        /// </summary>
        private static GameObject Unit(Transform parent, string type)
        {
            var go = new GameObject(type);
            go.transform.SetParent(parent, false);
            var animator = go.AddComponent<Animator>();
            go.AddComponent<UnitAnimations>();
            var unit = go.AddComponent<UnitController>();
            SceneLoader.Wire(unit);
            unit.animator = animator;
            return go;
        }

        /// <summary>
        /// The units' animator controller: "attack" hits the target half-way and reports its end;
        /// "die" sinks the unit once played through; "hit" and "cheer" just play.
        /// </summary>
        public sealed class UnitAnimations : MonoBehaviour
        {
            private void Awake()
            {
                var animator = GetComponent<Animator>();
                var attack = animator.State("attack");
                attack.events.Add(new AnimationEvent { functionName = "HitTargetWithDamage", time = 0.5f });
                attack.behaviours.Add(ScriptableObject.CreateInstance<AnimationExitStateMachine>());
                var die = animator.State("die");
                die.next = "dead";
                die.behaviours.Add(ScriptableObject.CreateInstance<AnimationUpdateStateMachine>());
                animator.State("dead").loop = true;
                animator.transitions["die=true"] = "die";
            }
        }

        private static T[] Slots<T>(Transform parent, string name) where T : PositionController =>
            Enumerable.Range(0, 6).Select(i =>
            {
                var go = new GameObject(name + i);
                go.transform.SetParent(parent, false);
                go.transform.position = new Vector3(i, 0, name == "attacker" ? -5 : 5);
                return go.AddComponent<T>();
            }).ToArray();

        private static Transform Child(Transform parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent, false);
            return go.transform;
        }

        private static UnitSelector[] Selectors(Transform hud, string panel, string[] types)
        {
            var parent = hud.Find(panel) ?? Child(hud, panel);
            return types.Select(type =>
            {
                var go = new GameObject(type);
                go.transform.SetParent(parent, false);
                var selector = go.AddComponent<UnitSelector>();
                SceneLoader.Wire(selector);
                return selector;
            }).ToArray();
        }

        private static void AmountSelector(UnitAmountSelector amount, Component hud, string[] types)
        {
            amount.confirmButton.onClick.AddPersistentListener(hud, "OnConfirmUnitSelectionClick");
            amount.removeButton.onClick.AddPersistentListener(hud, "OnRemoveUnitClick");
            amount.closingPane.onClick.AddPersistentListener(hud, "OnCancelUnitSelectionClick");
            amount.slider.onValueChanged.AddPersistentListener(amount, "OnSliderChange");
            Child(amount.transform, "helpButton").gameObject.AddComponent<Button>().onClick.AddPersistentListener(amount, "OnUnitHelpClick");
            amount.damageMatrix.icons = BattleUnits.Select(type =>
            {
                var icon = SceneLoader.Create<DamageMatrixIcon>(type);
                icon.transform.SetParent(amount.damageMatrix.transform, false);
                icon.unitType = type;
                return icon;
            }).ToArray();
            amount.gameObject.SetActive(false);
        }

        private static void Booster(BoosterController booster)
        {
            booster.buttons = Boosters.Select(type =>
            {
                var go = new GameObject(type);
                go.SetActive(false);
                go.transform.SetParent(booster.transform, false);
                var button = go.AddComponent<BoosterButtonController>();
                SceneLoader.Wire(button);
                // The loader gave the bar's own field a bar of its own; the button belongs to this one.
                Object.Destroy(button.controller.gameObject);
                button.controller = booster;
                button.activeMark.SetActive(false);
                go.SetActive(true);
                return button;
            }).ToArray();
            var popup = booster.popup;
            popup.btnSubmit.onClick.AddPersistentListener(popup, "OnBuyBoosterClick");
            popup.closePopupPane.onClick.AddPersistentListener(popup, "OnCloseClick");
            popup.slider.onValueChanged.AddPersistentListener(popup, "OnSliderChange");
            popup.Hide();
        }
    }
}
