/*
 * Top-level map view that turns touches into region, sector and transport actions and keeps the
 * region display in step with user, map and group changes. Two flags track whether the current
 * iteration region or the group war region is zoomed to its sectors; ProcessTouch checks those
 * first, and any other tap while zoomed pans back to MapState.Default. Only the Show and Hide
 * details methods write these flags. The transport lookups built in DoInit must exist before
 * Update first calls PlaceTransports, which it does at most about once a second.
 */
using System.Linq;
using scene;
using UnityEngine;
using UnityEngine.UI;
using scene.transitions;
using prefabs;
using UnityEngine.Assertions;

using models;
using drataVio.models;
using drataVio.models.profiles;
using drataVio.core;
using drataVio.tutorial;

namespace drataVio.map {
    public class MapController : AView {

        public HappeningRegionController happeningRegion;
        public GroupHappeningRegionController groupHappeningRegion;
        public GroupWarRegionController groupWarRegion;
        public ChallengeRegionController challengeRegion;
        public MapCameraController camera;

        public MapRegions mapRegions;
        public MapOutposts mapOutposts;
        public MapTransports mapTransports;

        private bool _regionMarkerShown;
        private Vector3 _regionMarkerPosition;
        /// <summary>
        /// True while the current iteration region's sectors are shown; it can only become true if
        /// a current region exists.
        /// </summary>
        private bool _iterationRegionShown;
        /// <summary>
        /// True while the group war sectors are shown.
        /// </summary>
        private bool _groupWarRegionShown;
        /// <summary>
        /// Time.time of the last transport placement, used by Update's throttle.
        /// </summary>
        private float _lastTransportUpdate;

        /// <summary>
        /// Sets the iteration from a slider and asks the user change source to fire, so that
        /// OnUserChanged can recolor the regions.
        /// </summary>
        public void DBG_SetUserIteration(Slider slider) {
            Models.user.iteration = (int) slider.value;
            ChangeEventSource<User>.MaybeFire();
        }

        protected override void DoInit() {
            mapTransports.Init();
            camera.SetState(MapCameraStates.DEFAULT);
        }

        private void OnEnable() {
            ChangeEventSource<Group>.Changed += OnGroupChanged;
            ChangeEventSource<Map>.Changed += OnMapChanged;
            ChangeEventSource<User>.Changed += OnUserChanged;
        }

        private void OnDisable() {
            ChangeEventSource<Group>.Changed -= OnGroupChanged;
            ChangeEventSource<Map>.Changed -= OnMapChanged;
            ChangeEventSource<User>.Changed -= OnUserChanged;
        }

        private void OnUserChanged() {
            // Stops here unless the iteration moved to another region, which is when Refresh
            // returns false.
            if (!mapRegions.Refresh())
                return;

            // Uses the same threshold as the click check in ProcessTouch: iteration 21 gets the
            // challenge color, 20 the default one.
            challengeRegion.region.SetColor(Models.user.iteration > 20 ? MapColors.challengeRegion : MapColors.defaultRegion);

            GameController.instance.UpdateView(new MapState.Default(),
                typeof(MapState.Iteration),
                typeof(MapState.Default)
            );
        }

        private void OnMapChanged() {
            mapOutposts.AdjustIcons();

            // Only visible sectors are recolored; hidden ones are redrawn on their next
            // ShowSectors, which calls UpdateSectors.
            if (_iterationRegionShown)
                mapRegions.CurrentRegion.UpdateSectors();
        }

        private void OnGroupChanged() {
            // Losing the group or the war closes the group war zoom, whether or not it was open.
            if (!Models.user.hasGroup || Models.group.groupWar == null) {
                HideGroupWarRegionDetails();
                return;
            }

            // Refresh the open war sectors only; closed ones are redrawn when shown again.
            if (_groupWarRegionShown)
                groupWarRegion.UpdateSectors();
        }

        void Update() {
            // Throttle: if the last update was at 10.0 s, nothing moves until Time.time passes
            // 11.0.
            if (Time.time - _lastTransportUpdate <= 1f)
                return;

            mapTransports.PlaceTransports();
            _lastTransportUpdate = Time.time;
        }

        public void ProcessTouch(Transform hitTransform) {
            var iteration = Models.user.iteration;

            // While a region is zoomed, it takes every touch, and only its sector tags do anything
            // other than zooming out.
            if (_iterationRegionShown) {
                if (hitTransform.CompareTag("sector")) // process sector clicks
                    ShowSectorDetails(hitTransform);
                else // return from iteration map to region map
                    Transitions.PanReplace(new MapState.Default());
                return;
            }

            if (_groupWarRegionShown) {
                if (hitTransform.CompareTag("groupWarSector"))
                    ShowGroupWarSectorDetails(hitTransform);
                else
                    Transitions.PanReplace(new MapState.Default());
                return;
            }

            // The tag picks the action; unlisted tags do nothing, and a challenge tap at iteration
            // 20 or below matches no case.
            switch (hitTransform.tag) {
                case "transportIcon":
                    hitTransform.GetComponent<TransportIcon>().OnClick();
                    break;
                case "happeningRegion":
                    happeningRegion.HandleClick();
                    break;
                case "challengeRegion" when iteration > 20:
                    challengeRegion.HandleClick();
                    break;
                case "groupWarRegion":
                    OpenGroupWarRegion();
                    break;
                case "groupHappeningRegion":
                    groupHappeningRegion.HandleClick();
                    break;
                case "region":
                    // The hit collider sits on a child, so the controller is read from its parent.
                    var currentRegion = hitTransform.parent.GetComponent<RegionController>();
                    var outpostRegion = currentRegion as OutpostRegionController;
                    // Tapping the current region zooms into its sectors.
                    if (currentRegion == mapRegions.CurrentRegion) {
                        Transitions.PanReplace(new MapState.Iteration(currentRegion));
                    } else if (outpostRegion != null && outpostRegion.regionID < iteration) {
                        var transport = Models.map.TransportOrDefault(outpostRegion.regionID);
                        var outpostSector = Models.map.OutpostSectorOrDefault(outpostRegion.regionID);

                        if (outpostSector != null) {
                            Window.Show<OutpostDetailsPage>(p => p.SetData(outpostSector));
                        } else if (transport != null) {
                            Fullscreen.Show<OutpostsPageController>(p => p.SetType(transport.wareType));
                        } else {
                            Fullscreen.Show<OutpostsPageController>(p => p.SetType(Models.map.GetFirstUnassignedOutpostType()));
                        }
                    } else if (outpostRegion != null) {
                        Dialog.Ok(
                            Models.i18n.Get("map.outpost.title"),
                            Models.i18n.Get("map.outpost.text2", "regionName", Models.map.GetRegionName(outpostRegion.regionID).Color(VikColor.BLUE))
                        );
                    }
                    break;
            }
        }

        /// <summary>
        /// Queues both group war tutorial steps before routing; without a group nothing else
        /// happens, and with a group but no war the registration page opens.
        /// </summary>
        public void OpenGroupWarRegion() {
            Feedback
                .AddTutorialStep(Tutorial.GroupWarSectorSoloStep())
                .AddTutorialStep(Tutorial.GroupWarSectorGroupedStep())
                .MaybeShowTutorial();

            if (Models.user.hasGroup) {
                if (Models.group.groupWar != null) {
                    Transitions.PanReplace(new MapState.GroupWar());
                } else
                    Window.Show<GroupWarRegistrationPage>();
            }
        }

        private void ShowGroupWarSectorDetails(Transform hitTransform) {
            int sectorIndex = groupWarRegion.GetSectorIndex(hitTransform);
            // -1 means the transform is not a war sector, and the tap is ignored.
            if (sectorIndex != -1)
                ShowGroupWarSectorDetails(sectorIndex);
        }

        private void ShowGroupWarSectorDetails(int sectorIndex) {
            // The group or war may be gone by now; in that case the registration page is shown
            // instead.
            if (!Models.user.hasGroup || Models.group.groupWar == null) {
                Window.Show<GroupWarRegistrationPage>();
                return;
            }

            // The index is the same position-based pairing that GroupWarRegionController uses to
            // color sectors.
            var sector = Models.group.groupWar.sectors[sectorIndex];
            var activeBattle = sector.GetActiveBattle();
            // A running battle opens its play screen only for the sector's owner; everyone else
            // gets an under-attack dialog.
            if (activeBattle != null) {
                // remote battle
                if (sector.owner is UserProfile owner && owner.IsMyUser())
                    Controllers.battle.ShowBattlePlay(activeBattle.battleID);
                else {
                    Dialog.Ok(Models.i18n.Get("groupWar.sectors.ongoingBattle.title"), Models.i18n.Get("groupWarSectorIsUnderAttack"));
                    return;
                }
            } else {
                Window.Show<GroupWarSectorDetailsPage>(p => p.SetData(sectorIndex));
            }
        }

        private void ShowSectorDetails(Transform hitTransform) {
            int sectorIndex = mapRegions.CurrentRegion.GetSectorIndex(hitTransform);
            if (sectorIndex != -1)
                ShowSectorDetails(sectorIndex);
        }

        /// <summary>
        /// Liberated sectors ignore taps; otherwise a running battle opens straight into play and
        /// any other sector opens its details page.
        /// </summary>
        public void ShowSectorDetails(int sectorIndex) {
            var sector = Models.map.sectors[sectorIndex];

            if (!sector.isLiberated) {
                if (sector.IsBattleActive()) {
                    Controllers.battle.ShowBattlePlay(sector.GetActiveBattle().battleID);
                } else {
                    Window.Show<SectorDetailsPage>(p => p.SetData(sectorIndex));
                }
            }
        }

        public void ShowGroupWarRegionDetails() {
            groupWarRegion.ShowSectors();
            _groupWarRegionShown = true;
        }

        public void HideGroupWarRegionDetails() {
            groupWarRegion.HideSectors();
            _groupWarRegionShown = false;
        }

        public void ShowIterationRegionDetails() {
            // The flag follows the result, so it stays false without a current region; outpost
            // icons hide while sectors show.
            _iterationRegionShown = mapRegions.ShowCurrentSectors();
            mapOutposts.SetIconsActive(!_iterationRegionShown);
        }

        public void HideIterationRegionDetails() {
            // The flag is cleared even with no current region (past the last one), whose sectors
            // Refresh has hidden already.
            mapRegions.HideCurrentSectors();
            // The flag is cleared even when HideCurrentSectors had no region to hide, and the
            // outpost icons come back.
            _iterationRegionShown = false;
            mapOutposts.SetIconsActive(!_iterationRegionShown);
        }

        public override ACameraController GetCamera() {
            return camera;
        }

        /// <summary>
        /// ToggleMap is called only while this view is inactive, so the map is visible before the
        /// pan to the current region.
        /// </summary>
        public void ShowIterationRegion() {
            if (!isActiveAndEnabled)
                GameController.instance.ToggleMap();

            Transitions.PanReplace(new MapState.Iteration(mapRegions.CurrentRegion));
        }
    }
}
