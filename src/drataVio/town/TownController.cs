/*
 * Runs the town scene view. Nested states built on AViewState each reconfigure the shared
 * TownController in DoEnter and undo that in DoLeave: cameras, building and environment display,
 * HUD view and the current battle controller. VisitTown shows another profile's town in a
 * simplified form, and ResetTownVisit returns buildings and environment to their registered state,
 * so every state that visits also resets on leave. DoInit does the first registration, and Update
 * turns clicks on tagged objects into special event windows.
 */
using System;
using Cinemachine;
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using drataVio.models.profiles;
using prefabs;
using scene;
using scene.ui;
using town;
using town.building;
using town.environment;
using UnityEngine;

namespace drataVio.town {
    public class TownController : AView {
        [Header("Cameras")] public TownCameraController cameraController;
        public CinemachineBrain cmBrain;

        [Header("Buildings")] public BuildingController[] buildingControllers;
        public Transform signsFocusPoint;

        [Header("Environment")] public EnvironmentController environment;

        [Header("Battle Controllers")] public battle.TownBattleController battleController;
        /// <summary>
        /// Set by the battle state constructors, so it changes when a state object is created, not
        /// when it is entered.
        /// </summary>
        private battle.ABattleController _currentBattleController;
        /// <summary>
        /// Last profile passed to VisitTown. ResetTownVisit leaves it set, so GetOwner keeps
        /// returning it until the next visit, and null before any visit.
        /// </summary>
        private IUserProfileable _owner;

        public abstract class BaseState : AViewState {
            protected readonly TownController town;

            /// <summary>
            /// Every state binds to Controllers.town; town is that view cast to TownController.
            /// </summary>
            protected BaseState(CameraState cameraState) : base(Controllers.town, cameraState) {
                town = view as TownController;
            }

            /// <summary>
            /// Clears windows (fullscreen keeps its history) and citizens before a battle view.
            /// UnprepareBattle hides and clears the current battle controller and shows the user's
            /// citizens again.
            /// </summary>
            protected void PrepareBattle() {
                Window.HideSilently();
                Fullscreen.HideKeepingHistory();
                town.environment.HideCitizens();
            }

            protected void UnprepareBattle() {
                town.GetBattleController().HideViews();
                town.GetBattleController().Clear();
                town.environment.ShowCitizens(Models.user);
            }
        }

        public sealed class DefaultState : BaseState {
            public DefaultState() : base(TownCameraController.STATE_DEFAULT) { }

            protected override void DoEnter(IViewState origin) {
                // Back in the normal town: main HUD, map toggle pointing to the map, and the
                // energy tutorial step queued for MaybeShowTutorial.
                UiController.headUpDisplay.Show(HUDView.MAIN);
                UiController.headUpDisplay.SetToggleMapButton(prefabs.ui.hud.ToggleMapButtonTarget.MAP);
                prefabs.Feedback.AddTutorialStep(tutorial.Tutorial.EnergyStep()).MaybeShowTutorial();
            }

            protected override void DoLeave(IViewState target) { }
        }


        public sealed class Intro : BaseState {
            public Intro(CameraState camState) : base(camState) { }

            protected override void DoEnter(IViewState origin) { }

            protected override void DoLeave(IViewState target) { }
        }

        public sealed class BattleDefenseState : BaseState {
            public BattleDefenseState() : base(TownCameraController.STATE_BATTLE_DEFENSE) {
                // Runs at construction and also refreshes special events, because this is the town
                // battle controller.
                town.SetCurrentBattleController(town.battleController);
            }

            protected override void DoEnter(IViewState origin) {
                PrepareBattle();
                town.battleController.EnableFillFighters(false);

                // The environment is unregistered and buildings show the simple view of the user's
                // own town; DoLeave registers both again.
                town.environment.Unregister();
                // The handheld cam starts after 1/animationSpeed seconds; for example,
                // animationSpeed 2 gives 0.5 s.
                town.cameraController.Invoke("EnableHandheldCam", 1f / (float) cameraState.animationSpeed);
                town.cameraController.IgnoreLayers(new[] { "ignoreDuringVisit", "ignoreDuringVisitAndIntro" });

                Array.ForEach(town.buildingControllers, e => {
                    e.SetSimple(Models.user);
                });

                UiController.headUpDisplay.Show(HUDView.DEFENSE);
                town.battleController.ShowDefense();
                
            }

            protected override void DoLeave(IViewState target) {
                UnprepareBattle();
                town.environment.Register();

                town.cameraController.UnignoreLayers(new[] { "ignoreDuringVisit", "ignoreDuringVisitAndIntro" });
                // Handheld camera is switched off directly because it was enabled by a delayed
                // Invoke in DoEnter, which is cancelled if it has not run yet.
                town.cameraController.CancelInvoke("EnableHandheldCam");
                town.cameraController.camera.GetComponent<UnityStandardAssets.Cameras.HandHeldCam>().enabled = false;

                Array.ForEach(town.buildingControllers, e => {
                    e.Register();
                });
            }
        }

        public sealed class BattleStartState : BaseState {
            private readonly battle.BattleTargetModel _target;

            /// <summary>
            /// Starts an attack on the town, using the defense camera state and the town battle
            /// controller.
            /// </summary>
            public static BattleStartState Town(battle.BattleTargetModel target) {
                return new BattleStartState(target, TownCameraController.STATE_BATTLE_DEFENSE, Controllers.town.battleController);
            }

            private BattleStartState(battle.BattleTargetModel target, CameraState camState, battle.ABattleController battleController) : base(camState) {
                _target = target;
                town.SetCurrentBattleController(battleController);
            }

            protected override void DoEnter(IViewState origin) {
                town.battleController.EnableFillFighters(true);
                // The town camera object is switched off and the Cinemachine brain on, so the
                // battle is seen through Cinemachine cameras.
                town.cameraController.camera.gameObject.SetActive(false);
                town.cmBrain.SetActive(true);
                PrepareBattle();
                // A target profile that is null or not IUserProfileable makes the as-cast yield
                // null, so ?? falls back to the user's own town.
                town.VisitTown(_target.profile as IUserProfileable ?? Models.user, false);
                UiController.headUpDisplay.Show(HUDView.START);
                town.GetBattleController().ShowStart().SetData(_target);
            }

            protected override void DoLeave(IViewState target) {
                // Battle setup is kept when moving straight to BattlePlayState, which skips its
                // own setup when its origin is BattleStartState. Any other target gets a full
                // teardown.
                if (!(target is BattlePlayState)) {
                    town.battleController.EnableFillFighters(false);
                    town.cmBrain.SetActive(false);
                    town.cameraController.camera.gameObject.SetActive(true);
                    UnprepareBattle();
                }

                // Runs in both cases; BattlePlayState then calls VisitTown again with the
                // defender.
                town.ResetTownVisit();
            }
        }

        public sealed class BattlePlayState : BaseState {
            private readonly GetBattleInfo.Result _result;

            public static BattlePlayState Town(GetBattleInfo.Result result) {
                // Uses the default camera state, unlike BattleStartState.
                return new BattlePlayState(result, TownCameraController.STATE_DEFAULT, Controllers.town.battleController);
            }

            private BattlePlayState(GetBattleInfo.Result result, CameraState camState, battle.ABattleController battleController) : base(camState) {
                _result = result;
                town.SetCurrentBattleController(battleController);
            }

            protected override void DoEnter(IViewState origin) {
                if (!(origin is BattleStartState)) {
                    town.battleController.EnableFillFighters(true);
                    town.cameraController.camera.gameObject.SetActive(false);
                    town.cmBrain.SetActive(true);
                    PrepareBattle();
                }

                // The water feature is forced off for the battle; DoLeave reverts the override.
                GameController.instance.GetComponent<PerformanceController>().GetFeature(PerformanceController.FeatureType.Water).OverrideWith(false);

                // Same fallback: a defender that is not IUserProfileable shows the user's own
                // town.
                town.VisitTown(_result.defender as IUserProfileable ?? Models.user, false);
                UiController.headUpDisplay.Show(HUDView.PLAY);
                town.GetBattleController().ShowPlay().SetData(_result);
            }

            protected override void DoLeave(IViewState target) {
                // Always a full teardown, whether the setup came from this state's DoEnter or from
                // BattleStartState.
                town.battleController.EnableFillFighters(false);
                town.cmBrain.SetActive(false);
                town.cameraController.camera.gameObject.SetActive(true);
                GameController.instance.GetComponent<PerformanceController>().GetFeature(PerformanceController.FeatureType.Water).RevertOverride();

                UnprepareBattle();
                town.ResetTownVisit();
            }
        }

        public sealed class VisitState : BaseState {
            private readonly IProfile _owner;

            public VisitState(IProfile owner) : base(TownCameraController.STATE_DEFAULT) {
                _owner = owner;
            }

            protected override void DoEnter(IViewState origin) {
                Window.HideSilently();
                Fullscreen.HideKeepingHistory();
                // A visit shows citizens. An owner that does not implement IUserProfileable
                // becomes null here, and VisitTown throws.
                town.VisitTown(_owner as IUserProfileable, true);
                UiController.headUpDisplay.Show(HUDView.EXIT_TOWN);
            }

            protected override void DoLeave(IViewState target) {
                town.ResetTownVisit();
            }
        }

        protected override void DoInit() {
            // At startup the camera takes its default state, and buildings and environment are
            // registered.
            cameraController.SetState(TownCameraController.STATE_DEFAULT);

            Array.ForEach(buildingControllers, e => {
                e.Register();
            });

            environment.Register();

            foreach (var item in buildingControllers) {
                // LookAt turns each sign's forward axis toward signsFocusPoint.
                item.Signs.transform.LookAt(signsFocusPoint);
            }
        }

        /// <summary>
        /// Hands a touch on the town to ProcessTouch, unless a window or fullscreen page covers it.
        /// </summary>
        void Update() {
            // GetMouseButtonDown(0) is true only in the frame the primary button or touch begins.
            if (Input.GetMouseButtonDown(0) && !Window.IsVisible() && !Fullscreen.IsVisible())
                ProcessTouch(Input.mousePosition);
        }

        private void ProcessTouch(Vector2 pos) {
            var ray = Camera.main.ScreenPointToRay(pos);
            RaycastHit hit;

            // Only the nearest collider within 100 units counts. Tags are tested in order and at
            // most one page opens; no hit, or a hit with none of these tags, does nothing.
            if (Physics.Raycast(ray, out hit, 100)) {
                if (hit.transform.CompareTag("xmasEvent")) {
                    Window.Show<prefabs.specialEvents.XmasEventPage>();
                }

                else if (hit.transform.CompareTag("xmasBoss")) {
                    Window.Show<prefabs.specialEvents.XmasBossDetailsPage>();
                }
                else if (hit.transform.CompareTag("easterEvent")) {
                    Window.Show<prefabs.specialEvents.EasterEventPage>();
                }

                else if (hit.transform.CompareTag("easterBoss")) {
                    Window.Show<prefabs.specialEvents.EasterBossDetailsPage>();
                }
                else if (hit.transform.CompareTag("halloweenEvent")) {
                    Window.Show<prefabs.specialEvents.HalloweenEventPage>();
                }

                else if (hit.transform.CompareTag("halloweenBoss")) {
                    Window.Show<prefabs.specialEvents.HalloweenBossDetailsPage>();
                }
            }
        }

        private void VisitTown(IUserProfileable userProfileable, bool withCitizens) {
            // Throws on null before changing anything. The two visit layers stay hidden from the
            // town camera until ResetTownVisit.
            if (userProfileable == null) throw new ArgumentNullException("userProfileable");
            cameraController.IgnoreLayers(new[] { "ignoreDuringVisit", "ignoreDuringVisitAndIntro" });

            _owner = userProfileable;
            Array.ForEach(buildingControllers, e => {
                e.SetSimple(userProfileable);
            });

            // withCitizens is true for VisitState and false for battles.
            environment.SetSimple(userProfileable, withCitizens, true);
            Window.HideSilently();
        }

        private void ResetTownVisit() {
            // Undoes VisitTown and the battle or intro setup: the visit layers are shown again,
            // buildings and environment are registered as in DoInit, and special events are
            // refreshed.
            cameraController.UnignoreLayers(new[] { "ignoreDuringVisit", "ignoreDuringVisitAndIntro" });
            Array.ForEach(buildingControllers, e => {
                e.Register();
            });

            environment.Register();
            Controllers.specialEvents.Refresh();
        }

        public void PrepareForIntro(bool introRunning) {
            // While the intro runs, the camera controller is inactive, the intro and UI layers are
            // hidden, and the environment shows the user's town without citizens.
            cameraController.SetActive(!introRunning);
            string[] toIgnore = { "ignoreDuringVisitAndIntro", "UI" };

            if (introRunning) {
                cameraController.IgnoreLayers(toIgnore);
                environment.SetSimple(Models.user, false, false);
            }
            else {
                // Only the intro and UI layers are listed here; ResetTownVisit then unignores the
                // two visit layers.
                cameraController.UnignoreLayers(toIgnore);
                ResetTownVisit();
            }
        }

        public drataVio.models.profiles.IUserProfileable GetOwner()
        {
            return _owner;
        }

        private void SetCurrentBattleController(battle.ABattleController bc) {
            _currentBattleController = bc;
            // Only the town battle controller triggers a refresh; both factories and
            // BattleDefenseState pass it.
            if (bc == battleController) {
                Controllers.specialEvents.Refresh();
            }
        }

        private battle.ABattleController GetBattleController() {
            return _currentBattleController;
        }

        public override ACameraController GetCamera() {
            return cameraController;
        }
    }
}
