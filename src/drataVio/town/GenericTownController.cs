using battle;
using drataVio.core.actions;
using prefabs;
using scene;
using scene.ui;

namespace drataVio.town {
    /// <summary>
    /// The view of a battle scene other than the player's town (sector, outpost, challenge, clan
    /// war); its states show the set-up or the playback of that scene's battle controller.
    /// </summary>
    public class GenericTownController : AView {
        public TownCameraController cameraController;

        public override ACameraController GetCamera() {
            return cameraController;
        }

        protected override void DoInit() { }

        /// <summary>
        /// A generic scene's own start camera, the town default for the others.
        /// </summary>
        private static CameraState CamState(ABattleController battle) {
            var generic = battle as GenericBattleController;
            return generic ? generic.camStartState : TownCameraController.STATE_DEFAULT;
        }

        public sealed class BattleStartState : AViewState {
            private readonly ABattleController _battle;
            private readonly BattleTargetModel _target;

            public BattleStartState(ABattleController battle, BattleTargetModel target) : base(battle.view, CamState(battle)) {
                _battle = battle;
                _target = target;
            }

            protected override void DoEnter(IViewState origin) {
                Window.HideSilently();
                Fullscreen.HideKeepingHistory();
                UiController.headUpDisplay.Show(HUDView.START);
                _battle.ShowStart().SetData(_target);
            }

            /// <summary>
            /// Going on to the playback keeps the placed units.
            /// </summary>
            protected override void DoLeave(IViewState target) {
                if (!(target is BattlePlayState)) {
                    _battle.HideViews();
                    _battle.Clear();
                }
            }
        }

        public sealed class BattlePlayState : AViewState {
            private readonly ABattleController _battle;
            private readonly GetBattleInfo.Result _result;

            public BattlePlayState(ABattleController battle, GetBattleInfo.Result result) : base(battle.view, CamState(battle)) {
                _battle = battle;
                _result = result;
            }

            protected override void DoEnter(IViewState origin) {
                Window.HideSilently();
                Fullscreen.HideKeepingHistory();
                UiController.headUpDisplay.Show(HUDView.PLAY);
                _battle.ShowPlay().SetData(_result);
            }

            protected override void DoLeave(IViewState target) {
                _battle.HideViews();
                _battle.Clear();
            }
        }
    }
}
