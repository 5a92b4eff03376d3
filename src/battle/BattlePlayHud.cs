/*
 * Drives the on-screen controls during battle playback: two nameplates, a unit face-off panel and
 * the close and skip buttons. Init binds the playback controller and resets the face-off panel and
 * skip state, so it must run before a click can do anything. Both buttons go to the same handler.
 * That handler either jumps to the battle report or leaves the screen, depending on the flag that
 * SetSkipToBattleReport sets. The SetPlayer and SetOpponent calls forward the party data to the
 * nameplates. Show binds the two face-off actors to the units currently fighting.
 */
using System.Collections.Generic;
using drataVio.core.actions;
using drataVio.models.profiles;
using prefabs;
using scene;
using scene.audio;
using scene.transitions;
using UnityEngine;
using UnityEngine.UI;
using Action = System.Action;
using drataVio.core;
using battle.play;
using drataVio.models;

namespace battle
{
    public class BattlePlayHud : MonoBehaviour
    {
        [SerializeField]
        private Button closeButton;
        [SerializeField]
        private Button skipButton;

        [Header("Nameplates")]
        [SerializeField]
        private BattlePartyOverlayController myNamePlate;
        [SerializeField]
        private BattlePartyOverlayController opponentNameplate;

        [Header("Damage")]
        [SerializeField]
        private GameObject unitFaceOff;
        [SerializeField]
        private BattleUIActor player;
        [SerializeField]
        private BattleUIActor opponent;

        private BattlePlayController _controller;
        /// <summary>
        /// When true, clicking leads to the battle report instead of leaving the screen.
        /// </summary>
        private bool _skipToBattleReport;

        private void Awake()
        {
            closeButton.onClick.AddListener(OnCloseButtonClick);
            // The skip button shares the close handler, so what it does is set by the same flag.
            skipButton.onClick.AddListener(OnCloseButtonClick);
        }

        public void Init(BattlePlayController battlePlayController)
        {
            _controller = battlePlayController;
            unitFaceOff.SetActive(false);
            _skipToBattleReport = false;
            // The skip button is only visible while the flag is set, and SetSkipToBattleReport
            // keeps the two in step.
            skipButton.SetActive(false);
        }

        public void SetPlayer(IProfile profile, ICollection<UnitController> units,
            GetBattleInfo.BattleTeam team)
        {
            myNamePlate.SetData(profile, units, team);
        }

        public void SetOpponent(IProfile profile, ICollection<UnitController> units,
            GetBattleInfo.BattleTeam team)
        {
            opponentNameplate.SetData(profile, units, team);
        }

        /// <summary>
        /// Shows the face-off panel and rebinds both actors, each of which drops its previous
        /// unit's damage subscription.
        /// </summary>
        public void Show(UnitModel player, UnitModel opponent)
        {
            unitFaceOff.SetActive(true);
            this.player.SetData(player);
            this.opponent.SetData(opponent);
        }

        public void EnableUnitFaceOff(bool enable)
        {
            unitFaceOff.SetActive(enable);
        }

        public void SetCloseButtonInteractable(bool interactable)
        {
            closeButton.interactable = interactable;
        }

        public void SetSkipToBattleReport(bool skipToBattleReport)
        {
            _skipToBattleReport = skipToBattleReport;
            skipButton.SetActive(skipToBattleReport);
        }

        private void OnCloseButtonClick()
        {
            // Unity's object truthiness also counts a destroyed controller as missing, so a click
            // before Init only logs an error.
            if(!_controller)
            {
                Debug.LogError("controller not set");
                return;
            }
            
            Debug.Log($"controller = {_controller}, skipToBattleReport = {_skipToBattleReport}");
            
            // The two paths differ in both sound and destination: a button sound and the report,
            // or a window-close sound and an instant step back.
            if (_skipToBattleReport)
            {
                Sound.BUTTON.Play();
                _controller.ShowBattleReport();
            }
            else
            {
                Sound.WINDOW_CLOSE.Play();
                Transitions.BackInstant();
            }
        }
    }
}
