/*
 * Replays a recorded battle as an animated sequence. SetData stores the battle info, places the
 * attacker and defender units at the action positions, fills the overlay UI and then starts the
 * nested BattlePlay. BattlePlay turns each turn's subturn records into shooting steps, reorders
 * them so kills and counterattacks read sensibly, and chains them as promises on a PromiseTimer
 * that Update ticks. Camera shots are chosen through animator parameters on a state-driven
 * Cinemachine camera. Battle report events refresh the stored info, which the final wait step
 * polls; live battles end on the battle report screen and finished ones transition straight back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cinemachine;
using drataVio;
using drataVio.core.actions;
using drataVio.core.serverEvent;
using drataVio.models;
using drataVio.models.profiles;
using prefabs;
using RSG;
using RSG.Promises;
using scene.ui;
using UnityEngine;

namespace battle.play {
	public class BattlePlayController : MonoBehaviour {
		/// <summary>
		/// Animator parameter names on the state-driven camera: CAM_MODE selects the camera state,
		/// and CAM_FOCUS toggles between the focus and wide shots.
		/// </summary>
		private const string CAM_MODE = "cameraMode";
		private const string CAM_FOCUS = "isFocussing";

		public ABattleController battleController;

		[Header("Positions")]
		public PlayPositionController[] actionPositions;

		[Header("Camera")]
		public CinemachineStateDrivenCamera cmStateCam;

		public CinemachineVirtualCamera[] cmFocusCams;
		public CinemachineVirtualCamera cmCheerCam;

		/// <summary>
		/// Seeded with the battle id in SetData, so replaying the same battle picks the same
		/// sequence of focus cameras.
		/// </summary>
		private System.Random _random;
		private GetBattleInfo.Result _bi;
		private bool _isAttacker;
		private bool _isLiveBattle;
		/// <summary>
		/// Every wait in the play chain is scheduled on this timer, so playback only advances while
		/// Update runs.
		/// </summary>
		private PromiseTimer _promiseTimer = new PromiseTimer();

		private Promise _cmPromise;
		/// <summary>
		/// Remembers the last camera index, player position and opponent, so repeated exchanges
		/// between the same pair keep the current shot instead of cutting.
		/// </summary>
		private int _cmLastCamIndex;
		private UnitController _cmLastOpponent;
		private int _cmLastPosition;
		/// <summary>
		/// Lets EnableBattleSound start or restore tracks only when the state actually changes.
		/// </summary>
		private bool _isBattleSoundActive;


		private BattlePlayHud PlayUi { get { return UiController.battlePlay; } }

		#region Lifecycle

		/// <summary>
		/// Each action position receives its own array index as its position number, so position
		/// values in the battle data index straight into actionPositions.
		/// </summary>
		private void Awake() {
			for (var i = 0; i < actionPositions.Length; i++) {
				actionPositions[i].SetData(new Constants.UnitPosition {effectValue = 0, position = i});
			}
		}

		private void OnEnable() {
			EnableBattleSound(true);
			BattleReportEvent.On += OnBattleReportEvent;
		}

		private void OnDisable() {
			EnableBattleSound(false);
			BattleReportEvent.On -= OnBattleReportEvent;
		}

		private void Update() {
			_promiseTimer.Update(Time.deltaTime);
		}

		private void OnBattleReportEvent(BattleReportEvent e) {
			// Reports about other battles are ignored.
			if (_bi.battleID != e.battle.battleID) return;

			// The info is replaced even for non-live battles, so WaitForBattleEnd sees the new
			// winner and end time.
			_bi = e.battle;

			// The skip-to-report control is only offered in live battles and never while the intro
			// is running.
			if (!_isLiveBattle || scene.Controllers.intro.IsRunning()) return;

			PlayUi.SetSkipToBattleReport(true);
		}

		private void EnableBattleSound(bool enable) {
			if (enable && !_isBattleSoundActive) {
				scene.audio.MusicTrack.BATTLE.Play();
				scene.audio.AmbientSound.BATTLE.Play();

				_isBattleSoundActive = enable;
			} else if (!enable && _isBattleSoundActive) {
				scene.audio.MusicTrack.DEFAULT.Play();
				scene.audio.AmbientSound.DEFAULT.Play();

				_isBattleSoundActive = false;
			}
		}
		#endregion

		public void SetData(GetBattleInfo.Result bi) {
			battle.visualization.RandomizeState.ResetCounter();
			// A fresh timer means waits created from now on are ticked by this timer only; waits
			// still registered on the previous one are no longer updated.
			_promiseTimer = new PromiseTimer();

			_bi = bi;

			_random = new System.Random(_bi.battleID);
			_cmLastCamIndex = 0;

			_isAttacker = (_bi.attacker as IUserProfile).userID == Models.user.userID;

			// A battle counts as live while it has no winner yet or its end time is still ahead of
			// server time.
			_isLiveBattle = _bi.winner == "none" || _bi.dtEnd > App.ServerNow;

			SetupAttacker();
			SetupDefender();
			SetupOverlayUi();

			// A cancelled promise exits quietly; any other rejection, including the
			// WaitForBattleEnd timeout, shows the timeout dialog and leaves.
			new BattlePlay(this, _bi.battle.turns).Run()
				.Then(OnFinishBattlePlay)
				.Catch(ex => {
					if (ex is PromiseCancelledException) { // commit battle transition
						return;
					}
					Dialog.Error(Models.i18n.Get("battleTimedOut"), () => {
						_isLiveBattle = false;
						scene.transitions.Transitions.BackInstant();
					});
				})
				.Done();
		}

		private void SetUI(UnitModel player, UnitModel opponent) {
			PlayUi.Show(player, opponent);
		}

		private void SetupAttacker() {
			// The attacking side is OWN only when the local user is the attacker.
			var partyType = _isAttacker ? BattlePartyType.OWN : BattlePartyType.OPPONENT;
			var prefabType = battleController.GetUnitPrefabType(_bi.attacker);

			foreach (var t in _bi.battle.attacker.startUnits) {
				var u = new UnitModel(partyType, t.Key, t.Value);
				// positions maps a unit type to an action position index; a type missing from it
				// throws here.
				var p = actionPositions[_bi.battle.attacker.positions[u.type]];
				var unitController = battleController.PlaceBattleUnit(prefabType, u, p);
				// Every unit starts parked at the shared waiting position.
				unitController.WarpTo(battleController.waitingPosition.transform.position);
				unitController.animator.SetInteger("battleID", _bi.battleID);
			}
		}

		private void SetupDefender() {
			var partyType = _isAttacker ? BattlePartyType.OPPONENT : BattlePartyType.OWN;
			var prefabType = battleController.GetUnitPrefabType(_bi.defender);

			if (_bi.defender is IUserProfile) { // battleController.defenseUnits might contain defense units from a battle event, that aren't necessary opponents present. -> remove
				var removeUnits = new List<UnitController>();
				foreach (var unit in battleController.defenseUnits) {
					int amount;
					// Types missing from the battle's start units get -1, so their amount can
					// never match.
					var battleAmount = _bi.battle.defender.startUnits.TryGetValue(unit.model.type, out amount) ? amount : -1;
					// Position is only looked up for a positive amount; otherwise it is -1. Any
					// unit whose start amount or position differs from the battle data is removed
					// below.
					var battlePosition = battleAmount > 0 && _bi.battle.defender.positions.TryGetValue(unit.model.type, out amount) ? amount : -1;
					if (unit.model.startAmount != battleAmount
							|| unit.position.con.position != battlePosition) {
						removeUnits.Add(unit);
					}
				}

				foreach (var unit in removeUnits) {
					battleController.RemoveDefenseUnit(unit);
				}
			}

			foreach (var t in _bi.battle.defender.startUnits) {
				var u = new UnitModel(partyType, t.Key, t.Value);
				var p = actionPositions[_bi.battle.defender.positions[u.type]];
				var unitController = battleController.PlaceDefenseUnit(prefabType, u, p);
				unitController.WarpTo(battleController.waitingPosition.transform.position);
				unitController.animator.SetInteger("battleID", _bi.battleID);
			}
		}

		private void SetupOverlayUi() {
			PlayUi.Init(this);
			PlayUi.SetPlayer(_bi.attacker, battleController.battleUnits, _bi.battle.attacker);
			PlayUi.SetOpponent(_bi.defender, battleController.defenseUnits, _bi.battle.defender);
		}

		private IPromise OnFinishBattlePlay() {
			if (_isLiveBattle) {
				ShowBattleReport();
			} else {
				scene.transitions.Transitions.BackInstant();
			}

			// Resolving lets the play chain complete normally after either branch.
			return Promise.Resolved();
		}

		public void ShowBattleReport() {
			Feedback.DiscardBattleReport(_bi.battleID); // since we will see the battle report...

			Fullscreen.Show<BattleReport>(p => {
				p.InitWithAnimation(_bi);
			});

			// The report is opened before the transition back.
			scene.transitions.Transitions.BackInstant();
		}

		#region Prepare Play

		public void PrepareForIntro(bool introRunning) {
			PlayUi.SetCloseButtonInteractable(!introRunning);
		}
		#endregion // Prepare Play

		#region Camera Functions

		/// <summary>
		/// Redraws until the index differs from the last one, unless only one camera exists.
		/// Example: with 3 cameras and last index 1, draws repeat until 0 or 2; the result is
		/// stored and returned.
		/// </summary>
		private int GetRandomCamIndex() {
			int i;

			do {
				i = _random.Next(0, cmFocusCams.Length);
			} while (i == _cmLastCamIndex && cmFocusCams.Length > 1);

			return _cmLastCamIndex = i;
		}

		/// <summary>
		/// All focus cameras are retargeted on the opponent first. A final blow always uses mode 1
		/// and leaves the remembered pair untouched; the same player position against the same
		/// opponent keeps the current camera; otherwise a new random index, which doubles as the
		/// mode value, is chosen.
		/// </summary>
		private void SetCamera(UnitController player, UnitController opponent, bool finalBlow) {
			var animator = cmStateCam.GetComponent<Animator>();

			cmFocusCams.Each(vCam => { vCam.m_Follow = vCam.LookAt = opponent.transform; });

			if (finalBlow) {
				animator.SetBool(CAM_FOCUS, true);
				animator.SetInteger(CAM_MODE, 1);

				return;
			}

			if (player.position.con.position == _cmLastPosition && opponent == _cmLastOpponent) {
				var vCam = cmFocusCams[_cmLastCamIndex];
				if (vCam.m_Follow != opponent.transform) {
					vCam.m_Follow = vCam.LookAt = opponent.transform;
				}

				return;
			}

			var i = GetRandomCamIndex();

			animator.SetBool(CAM_FOCUS, true);
			animator.SetInteger(CAM_MODE, i);

			_cmLastOpponent = opponent;
			_cmLastPosition = player.position.con.position;
		}

		private void SetCheerCam(UnitController player, UnitController opponent) {
			// Follows the side with more units left; a tie picks the opponent.
			cmCheerCam.m_Follow = cmCheerCam.m_LookAt = player.model.amount > opponent.model.amount ? player.transform : opponent.transform;
			var animator = cmStateCam.GetComponent<Animator>();
			animator.SetBool(CAM_FOCUS, false);
			animator.SetInteger(CAM_MODE, -1);
		}

		private void ResetCamera() {
			var animator = cmStateCam.GetComponent<Animator>();
			// Play forces the Idle state at once, and the parameters then keep the state machine
			// there.
			animator.Play("Idle");
			animator.SetBool(CAM_FOCUS, false);
			animator.SetInteger(CAM_MODE, (int) CameraMode.Idle);
		}
		#endregion // Camera Functions

		#region InternalClasses

		/// <summary>
		/// Builds and runs the promise chain for one battle replay, reading the controller's timer,
		/// units and battle info.
		/// </summary>
		private class BattlePlay {
			/// <summary>
			/// Weights are added per unit type in the prio dictionary, and ReorderAttackPlays sorts
			/// by them, highest first. Example: a type that kills once scores -1, a type that dies
			/// scores +10, and types never scored count as -99, so the order is the dying type,
			/// then the killer, then the rest.
			/// </summary>
			private const int ACTION_WEIGHT_DIE = 10;
			private const int ACTION_WEIGHT_KILL = -1;
			private const int ACTION_WEIGHT_DEFAULT = -99;

			private readonly BattlePlayController _controller;
			private readonly GetBattleInfo.TurnStruct[] _turns;

			public BattlePlay(BattlePlayController controller, GetBattleInfo.TurnStruct[] turns) {
				_controller = controller;
				_turns = turns;
			}

			public IPromise Run() {
				_controller.ResetCamera();
				// Finished battles wait 2 seconds before the first shot; live battles start
				// immediately.
				return _controller._promiseTimer.WaitFor(_controller._isLiveBattle ? 0f : 2f)
						.Then(GenerateBattleTurnSequence)
						.Then(WaitForBattleEnd)
						.Then(MakeWinnersCheer);
			}

			/// <summary>
			/// Captures the attack now and returns a step that runs it later, when the sequence
			/// reaches it.
			/// </summary>
			private Func<IPromise> Shoot(BattlePlayAttack attack) {
				var shooter = attack.attacker;
				var target = attack.defender;

				var damage = attack.damage;
				var finalBlow = attack.finalBlow;

				return () => {
					// player is whichever unit is on the OWN side and opponent the other, whatever
					// the shot's direction.
					var player = shooter.model.partyType == BattlePartyType.OWN ? shooter : target;
					var opponent = target.model.partyType == BattlePartyType.OPPONENT ? target : shooter;

					_controller.SetCamera(player, opponent, finalBlow);
					_controller.SetUI(player.model, opponent.model);

					return shooter.Shoot(target, damage)
							.Then(ResetUnitPositions(player, opponent));
				};
			}

			/// <summary>
			/// When either side is wiped out, the surviving units cheer and stay in place;
			/// otherwise any unit still alive is warped back to the waiting position.
			/// </summary>
			private Func<IPromise> ResetUnitPositions(UnitController player, UnitController opponent) {
				return () => {
					// finito: Done when all units of attacker or defender dead
					if (_controller.battleController.battleUnits.All(x => x.model.amount <= 0)
							|| _controller.battleController.defenseUnits.All(x => x.model.amount <= 0)) {
						_controller.SetCheerCam(player, opponent);
						_controller.battleController.battleUnits.Concat(_controller.battleController.defenseUnits).Where(x => x.model.amount > 0).Each(x => x.Cheer());
						return Promise.Resolved();
					}

					if (!player.dead) {
						player.WarpTo(_controller.battleController.waitingPosition.transform.position);
					}

					if (!opponent.dead) {
						opponent.WarpTo(_controller.battleController.waitingPosition.transform.position);
					}

					return Promise.Resolved();
				};
			}

			/// <summary>
			/// Repeated calls for one type add up, for example a type dying twice scores 20.
			/// </summary>
			private static void Prioritize(ref Dictionary<string, int> prioDict, string unitType, int prio) {
				if (prioDict.ContainsKey(unitType)) {
					prioDict[unitType] += prio;
					return;
				}
				prioDict.Add(unitType, prio);
			}

			/// <summary>
			/// Gets the playbook index where attack.attacker dies or -1 when he won't die
			/// </summary>
			/// <returns></returns>
			private static int GetAttackerDeathIndex(BattlePlayAttack attack, List<BattlePlayAttack> playbook) {
				// Searches the whole playbook, so the kill can come before or after the given
				// attack.
				return playbook.FindIndex(x => x.defender == attack.attacker && x.killStrike);
			}

			/// <summary>
			/// Gets the attack the attacker of BattlePlayAttack <code>attack</code> would fight back after the attack. Also gets the index.
			/// </summary>
			/// <param name="playbook"></param>
			/// <param name="startIndex"></param>
			/// <param name="attack"></param>
			/// <param name="index">Set to -1 if no counter attack possible.</param>
			/// <returns></returns>
			private static BattlePlayAttack GetCounterAttack(List<BattlePlayAttack> playbook, int startIndex, BattlePlayAttack attack, out int index) {
				// Matches by unit type in the reverse direction. FindIndex returns the first match
				// from the start, so only a first match after startIndex counts; otherwise index
				// is -1 and an empty struct with null units is returned.
				index = playbook.FindIndex(x => x.attacker.model.type == attack.defender.model.type && x.defender.model.type == attack.attacker.model.type);

				if (index > startIndex) {
					return playbook[index];
				}

				index = -1;
				return new BattlePlayAttack();
			}

			private BattlePlayAttack SubturnToBattlePlayAttack(int[] subturnData, UnitController[] attackerUnitsByIndex, UnitController[] defenderUnitsByIndex, ref Dictionary<string, int> monitor, ref Dictionary<string, int> prio) {
				// A subturn is laid out as attacker index, defender index and damage.
				var attacker = attackerUnitsByIndex[subturnData[0]];
				var defender = defenderUnitsByIndex[subturnData[1]];
				var damage = subturnData[2];

				// monitor carries the remaining count per type across all turns. Example: 5 left
				// and damage 7 gives -2, which scores a kill and a death.
				if ((monitor[defender.model.type] -= damage) <= 0) {
					Prioritize(ref prio, attacker.model.type, ACTION_WEIGHT_KILL);
					Prioritize(ref prio, defender.model.type, ACTION_WEIGHT_DIE);
				}

				var unitNumbers = monitor.ToDictionary(x => x.Key, x => x.Value);
				// Sums the defending side's remaining counts; negatives are included, so 0 and -2
				// give -2 and mark a final blow.
				var unitsLeft = defenderUnitsByIndex.Where(x => x != null).Sum(x => unitNumbers[x.model.type]);

				return new BattlePlayAttack {
					attacker = attacker,
					defender = defender,
					damage = damage,
					killStrike = unitNumbers[defender.model.type] <= 0,
					finalBlow = unitsLeft <= 0,
				};
			}

			private IPromise GenerateBattleTurnSequence() {
				// Index order follows Models.con; types absent from this battle become null and
				// are filtered out below.
				var battleUnitsByIndex = Array.ConvertAll(Models.con.battleUnits, u => _controller.battleController.battleUnits.FirstOrDefault(v => v.model.type == u.type));
				var defenseUnitsByIndex = Array.ConvertAll(Models.con.defenseUnits, u => _controller.battleController.defenseUnits.FirstOrDefault(v => v.model.type == u.type));

				var monitor = battleUnitsByIndex.Concat(defenseUnitsByIndex).Where(x => x != null).ToDictionary(x => x.model.type, x => x.model.startAmount);
				var sequences = new List<Func<IPromise>>(_turns.Length);

				foreach (var turn in _turns) {
					var prio = new Dictionary<string, int>();
					// Zero-damage subturns are dropped. The attacker's subturns are processed
					// before the defender's, and ToList forces the evaluation, so monitor and prio
					// change in that order.
					var playbook = turn.a.Where(x => x[2] >0).Select(e => SubturnToBattlePlayAttack(e, battleUnitsByIndex, defenseUnitsByIndex, ref monitor, ref prio)).ToList();

					// playbook of defenders attacks
					playbook.AddRange(turn.d.Where(x => x[2] >0).Select(e => SubturnToBattlePlayAttack(e, defenseUnitsByIndex, battleUnitsByIndex, ref monitor, ref prio)));

					// Reordering is deferred until this turn plays, by which point playbook and
					// prio are complete.
					sequences.Add(() => Promise.Sequence(ReorderAttackPlays(playbook, prio)));
				}

				// Turns play one after another, and the unit face-off UI is switched off after the
				// last one.
				return Promise.Sequence(sequences).Then(() => { _controller.PlayUi.EnableUnitFaceOff(false); });
			}

			/// <summary>
			/// Orders attack plays according to priorities in prio dicitionary while trying to optimally display counter attacks in playbook.
			/// </summary>
			/// <param name="playbook"></param>
			/// <param name="prio"></param>
			/// <returns></returns>
			private List<Func<IPromise>> ReorderAttackPlays(List<BattlePlayAttack> playbook, Dictionary<string, int> prio) {
				// The sort is stable, so attacks with equal weight keep their subturn order.
				playbook = playbook.OrderByDescending(x => prio.ContainsKey(x.attacker.model.type) ? prio[x.attacker.model.type] : ACTION_WEIGHT_DEFAULT).ToList();
				var orderedPlaybook = new List<Func<IPromise>>(playbook.Count);
				var skipIndices = new List<int>();

				for (var i = 0; i < playbook.Count; i++) {
					// Skips counterattacks that an earlier attack already placed.
					if (skipIndices.Contains(i)) continue;

					int counterAttackIndex;
					var attack = playbook[i];

					var deathIndex = GetAttackerDeathIndex(attack, playbook);
					// The counter search starts after i, clamped to the last index.
					var counterAttack = GetCounterAttack(playbook, Math.Min(i + 1, playbook.Count - 1), attack, out counterAttackIndex);
					var counterAttackDeathIndex = GetAttackerDeathIndex(counterAttack, playbook);

					// A counterattack that ends the battle marks the pair's first shot as a final
					// blow too, so it gets the final camera framing.
					if (counterAttack.finalBlow) {
						attack.finalBlow = true;
					}

					if ((deathIndex >= 0 && deathIndex < i)
							|| (counterAttackDeathIndex >= 0 && counterAttackDeathIndex < i)) {
						// Example: deathIndex 2 and counterAttackDeathIndex -1 give 2; indices 2
						// and 4 give 2.
						var insertAt = deathIndex == -1 || counterAttackDeathIndex == -1 ? Math.Max(deathIndex, counterAttackDeathIndex) : Math.Min(deathIndex, counterAttackDeathIndex); // we have to insert playbooks earlier, thus we insert at the earlier play
						// Inserting twice at the same index puts the later insert first, so this
						// branch plays the attack before the counter and the else branch plays the
						// counter first.
						if (counterAttackDeathIndex == -1 || (deathIndex > 0 && deathIndex < counterAttackDeathIndex)) { // we swap playbook and counter attack
							if (counterAttackIndex >= 0) {
								orderedPlaybook.Insert(insertAt, Shoot(counterAttack));
							}

							orderedPlaybook.Insert(insertAt, Shoot(attack));
						} else { // or we do not swap
							orderedPlaybook.Insert(insertAt, Shoot(attack));

							if (counterAttackIndex >= 0) {
								orderedPlaybook.Insert(insertAt, Shoot(counterAttack));
							}
						}

						if (counterAttackIndex >= 0) {
							skipIndices.Add(counterAttackIndex);
						}
					} else {
						orderedPlaybook.Add(Shoot(attack));

						if (counterAttackIndex > 0) {
							skipIndices.Add(counterAttackIndex);
							orderedPlaybook.Add(Shoot(counterAttack));
						}
					}
				}
				return orderedPlaybook;
			}

			private IPromise WaitForBattleEnd() {
				// Polls on each timer tick until the report shows a winner and a passed end time;
				// the throw rejects the chain, and that rejection is handled in SetData.
				return _controller._promiseTimer.WaitUntil(td => { // do timeout after 10 sec
					if (td.elapsedTime >= 10) throw new Exception("WaitForBattleEnd() timed out");
					return _controller._bi.winner != "none" && _controller._bi.dtEnd <= App.ServerNow;
				});
			}

			private IPromise MakeWinnersCheer() {
				// Holds the cheer for 3.7 seconds before returning the camera to idle.
				return _controller._promiseTimer.WaitFor(3.7f)
						.Then(() => {
							_controller.ResetCamera();
						});
			}

			private struct BattlePlayAttack {
				public UnitController attacker;
				public UnitController defender;
				public int damage;
				public bool killStrike;
				public bool finalBlow;

				/// <summary>
				/// Equality compares only attacker, defender and damage. Equals and GetHashCode
				/// throw, so this struct must not be used as a dictionary key or with Equals-based
				/// lookups.
				/// </summary>
				public static bool operator ==(BattlePlayAttack left, BattlePlayAttack right) {
					return left.attacker == right.attacker && left.defender == right.defender && left.damage == right.damage;
				}

				public static bool operator !=(BattlePlayAttack left, BattlePlayAttack right) {
					return left.attacker != right.attacker || left.defender != right.defender || left.damage != right.damage;
				}

				public override bool Equals(object obj) { throw new NotImplementedException("Equals not supported. use == or != instead"); }
				public override int GetHashCode() { throw new NotImplementedException("struct not intended for use in hash tables"); }
			}
		}
		#endregion // InternalClasses
	}
}
