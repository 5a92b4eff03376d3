/*
 * Controller for battles in a player town, used for revenge and duel. It adds a defense view to
 * the start and play views, and HideViews hides all three so each Show method leaves exactly one
 * active. IsActive is true while any of the three is shown. Fill fighters are switched explicitly
 * through EnableFillFighters rather than by the Show methods. ResetCamera returns to the town
 * camera's default state.
 */
using drataVio.core;
using drataVio.models;
using scene;
using scene.transitions;
using UnityEngine;
using battle;
using drataVio.town;
using battle.defense;
using battle.play;
using battle.start;
using drataVio.models.profiles;

namespace battle
{
    public class TownBattleController : ABattleController
    {
        [Header("TownBattleController specific")]
        public BattleDefenseController battleDefense;
        public GameObject fillFighters;

        public override BattleStartController ShowStart()
        {
            HideViews();

            battleStart.SetActive(true);

            return battleStart;
        }

        public override BattlePlayController ShowPlay()
        {
            HideViews();

            battlePlay.SetActive(true);

            return battlePlay;
        }

        /// <summary>
        /// Like the other Show methods it hides every view first, so defense never shows alongside
        /// start or play.
        /// </summary>
        public BattleDefenseController ShowDefense()
        {
            HideViews();

            battleDefense.gameObject.SetActive(true);

            return battleDefense;
        }

        public void EnableFillFighters(bool enable)
        {
            fillFighters.SetActive(enable);
        }

        public override void HideViews()
        {
            battlePlay.SetActive(false);
            battleStart.SetActive(false);
            // The defense view is hidden too, since this controller has three views instead of
            // two.
            battleDefense.SetActive(false);
        }

        public override void Clear()
        {
            RemoveAllUnits();
        }

        public override bool IsActive()
        {
            return battlePlay.gameObject.activeSelf
                   || battleStart.gameObject.activeSelf
                   || battleDefense.gameObject.activeSelf;
        }

        public override void ResetCamera()
        {
            view.GetCamera().SetState(TownCameraController.STATE_DEFAULT);
        }
    }
}
