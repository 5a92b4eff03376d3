/*
 * Ties one building's model state to its visuals. On enable it wires sibling handlers and a signs
 * instance once, then subscribes to Town, Wares and Map change events. Each Town change re-reads
 * the building's level and pending upgrade, refreshes the stage, construction and signs, and
 * starts a timer that pushes progress until the upgrade's end time. SetSimple instead shows a
 * fixed level with no subscriptions, timer or signs. Clicks and hover only react while the
 * building is registered.
 */
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using drataVio.models.profiles;

using prefabs;
using prefabs.ui;

using System;

using System.Diagnostics;

using UnityEngine;
using UnityEngine.EventSystems;

namespace town.building {

	public class BuildingController : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler {
		public BuildingSignsHandler buildingSignsPrefab;
		public Vector3 buildingSignsPosition;

		public BuildingSignsHandler Signs { get; private set; }

		private BuildingStageHandler _stage;
		private BuildingConstructionHandler _construction;
		private BuildingWaresHandler _wares;
		private BuildingTransportHandler _transport;

		private int _level;
		/// <summary>
		/// Level the building had when the running upgrade began. Construction visuals advance only
		/// when it was 0 or below, meaning a first build.
		/// </summary>
		private int _levelBeforeNext;
		/// <summary>
		/// Full upgrade duration, used as the denominator for every progress fraction.
		/// </summary>
		private double _totalNextSeconds;
		private TimerController.Timer _timer;

		/// <summary>
		/// Pending-upgrade flags from the previous and the current Refresh. A true-to-false change
		/// at level 1 marks a finished first build.
		/// </summary>
		private bool _hadNext;
		private bool _hasNext;

		/// <summary>
		/// `_initialized` guards the one-time wiring in Init. `_registered` tracks event
		/// subscriptions and gates pointer input.
		/// </summary>
		private bool _initialized;
		private bool _registered;

		////

		private void OnEnable() {
			Register();
		}

		private void OnDisable() {
			Unregister();
		}

		////

		public void OnPointerClick(PointerEventData eventData) {
			// Ignored while unregistered, for example after SetSimple, so fixed-level displays
			// open no upgrade page.
			if (!_registered) { return; }

			Window.Show<BuildingUpgradePage>(p => p.SetType(name));
		}

		public void OnPointerEnter(PointerEventData eventData) {
			if (!_registered) { return; }

			Hover();
		}

		public void OnPointerExit(PointerEventData eventData) {
			if (!_registered) { return; }

			Unhover();
		}

		private void Hover() {
			DoHoverOrUnhover(true);
		}

		public void Unhover() {
			DoHoverOrUnhover(false);
		}

		/// <summary>
		/// Calls to this method are compiled only when one of these symbols is defined. On other
		/// builds, Hover and Unhover do nothing.
		/// </summary>
		[Conditional("UNITY_WEBGL")]
		[Conditional("UNITY_STANDALONE")]
		[Conditional("UNITY_EDITOR")]
		private void DoHoverOrUnhover(bool hover) {
			// Only buildings with a construction handler have area and stage renderers to
			// highlight.
			if (_construction) {
				BuildingHighlighter.UpdateMaterial(_construction.area, hover);
				BuildingHighlighter.UpdateMaterial(_construction.stages, hover);
			}
			BuildingHighlighter.UpdateMaterial(_stage.stages, hover);
		}

		////

		public void Register() {
			if (_registered) { return; }

			// Init must run first so that _wares and _transport are resolved. Otherwise their sign
			// handlers would never be subscribed.
			Init();

			ChangeEventSource<Town>.Changed += Refresh;

			if (_wares) { ChangeEventSource<Wares>.Changed += _wares.AdjustSign; }
			if (_transport) { ChangeEventSource<Map>.Changed += _transport.AdjustSign; }

			_registered = true;
		}

		private void Unregister() {
			if (!_registered) { return; }

			// Removes the same delegates that Register added. _wares and _transport do not change
			// after Init, so the removal matches.
			ChangeEventSource<Town>.Changed -= Refresh;

			if (_wares) { ChangeEventSource<Wares>.Changed -= _wares.AdjustSign; }
			if (_transport) { ChangeEventSource<Map>.Changed -= _transport.AdjustSign; }

			_registered = false;
		}

		////

		public void SetSimple(int level) {
			// Init ensures Signs and _stage exist. Unregister stops later Town changes from
			// overwriting the fixed level.
			Init();
			Unregister();

			ClearTimer();

			_level = level;

			Signs.HideAll();
			_stage.Refresh(_level);

			if (_construction) {
				// Passing false for hasNext hides the construction stages and effect. Level 0
				// still shows the empty lot.
				_construction.Refresh(_level == 0, false);
			}

			if (_wares) {
				_wares.Hide();
			}

			if (_transport) {
				_transport.Hide();
			}
		}

		public void SetSimple(IUserProfileable userProfileable) {
			// When the building is absent, TryGetValue leaves level at 0, so the building shows as
			// unbuilt.
			userProfileable.builtBuildings.TryGetValue(name, out int level);
			SetSimple(level);
		}

		////

		private void Init() {
			// Both Register and SetSimple call Init, so the guard keeps the signs instance from
			// being created twice.
			if (_initialized) {
				return;
			}

			_initialized = true;

			Signs = Instantiate(buildingSignsPrefab, transform);
			Signs.Init(name, buildingSignsPosition);

			_stage = GetComponent<BuildingStageHandler>();

			_construction = GetComponent<BuildingConstructionHandler>();

			_wares = GetComponent<BuildingWaresHandler>();
			_transport = GetComponent<BuildingTransportHandler>();

			// A wares handler takes precedence: its sign shows the "money" sprite and a click
			// transfers wares. Otherwise a transport building uses its own name as the sprite key
			// and a click unloads. This wiring also fills the handler's sign fields.
			if (_wares) {
				Signs.SetResourceTexture("money");
				Signs.SetResourceClickCallback(_wares.TransferWares);
				_wares.sign = Signs.resourceSign;
				_wares.signRenderer = Signs.meshRenderer;
			} else if (_transport) {
				Signs.SetResourceTexture(name);
				Signs.SetResourceClickCallback(_transport.UnloadTransport);
				_transport.sign = Signs.resourceSign;
				_transport.signRenderer = Signs.meshRenderer;
			}
		}

		public void Refresh() {
			ClearTimer();

			Town.Building building = Models.town.buildings[name];

			_level = building.level;

			Town.NextEntry next = building.GetNext();
			// Saves the previous flag before overwriting it, so a just-ended upgrade can be
			// detected below.
			_hadNext = _hasNext;
			_hasNext = next != null;

			_stage.Refresh(building.level);

			if (_construction) {
				_construction.Refresh(building.level <= 0, _hasNext);

				// Fires only on the Refresh where a pending upgrade disappears and the level is
				// now 1, that is, a first build just completed.
				if (_hadNext && !_hasNext && building.level == 1) {
					_construction.Finish();
				}
			}

			// At level 0 with the upgrade allowed, the buildable sign shows. At level 3 with the
			// upgrade allowed and no coins needed, the upgradable sign shows.
			bool mayUpgrade = Models.town.MayUpgrade(building) == Town.FailureReason.None;
			bool mayConstruct = building.level <= 0 && mayUpgrade;
			bool mayUpgradeWithoutCoins = building.level > 0 && mayUpgrade
				&& Models.town.IsCoinlessUpgrade(building);
			Signs.Refresh(mayConstruct, mayUpgradeWithoutCoins, _hasNext);

			if (!_hasNext) { return; }

			BeginNext(building.level, building.GetNext());
		}

		private void BeginNext(int oldLevel, Town.NextEntry next) {
			// A two-minute upgrade gives 120. ProgressNext divides by this value.
			_totalNextSeconds = (next.dtEnd - next.dtStart).TotalSeconds;

			if (_construction && oldLevel <= 0) {
				_construction.Begin();

				// A first build shows progress at once from server time. With 30 s left of 120 the
				// fraction is 0.75. Plain upgrades wait for the first timer tick.
				TimeSpan timeLeft = (next.dtEnd - drataVio.App.ServerNow);
				double progress = 1.0 - timeLeft.TotalSeconds / _totalNextSeconds;
				Signs.Progress(progress);
			}

			// Drops any earlier timer so that only one ever reports progress.
			ClearTimer();

			_levelBeforeNext = oldLevel;
			// Ticks once per second, passing the seconds remaining to ProgressNext. On completion,
			// ClearTimer drops the reference.
			_timer = TimerController.RegisterTimer(
				next.dtEnd,
				ProgressNext,
				tickRate: 1,
				done: ClearTimer);
		}

		private void ProgressNext(double remaining) {
			// Ignores ticks once the latest Refresh found no pending upgrade.
			if (!_hasNext) { return; }

			// Remaining 30 of 120 seconds gives 0.75.
			double progress = 1.0 - remaining / _totalNextSeconds;

			Signs.Progress(progress);

			if (_construction && _levelBeforeNext <= 0) {
				_construction.Progress(progress);
			}
		}

		private void ClearTimer() {
			if (_timer == null) { return; }

			TimerController.DeregisterTimer(_timer);
			_timer = null;
		}

		public RenderCamDefinition GetCurrentRenderCamDefinition() {
			return _stage.GetCurrentRenderCamDefinition();
		}

		public GameObject GetStage(int level) {
			// Stage choice depends on the building's configured maximum level.
			return _stage.GetStage(level, Models.con.buildings[name].maxLevel);
		}
	}
}
