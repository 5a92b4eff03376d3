/*
 * Battle scene controller for challenge, group war, NPC town and outpost fights. ShowStart and
 * ShowPlay first hide both views and then show one, so at most one is active at a time. The
 * inherited fillFightersToIgnore objects are shown during play and hidden at start. ResetCamera
 * moves the view camera to the start state set in the inspector.
 */
using drataVio.core;
using drataVio.models;
using scene;
using scene.transitions;
using UnityEngine;
using battle;
using battle.start;
using town;
using scene.audio;
using battle.play;

namespace battle
{
    public class GenericBattleController : ABattleController
    {

        /// <summary>
        /// The camera state ResetCamera returns to, chosen per scene in the inspector.
        /// </summary>
        public CameraState camStartState;

        public override BattlePlayController ShowPlay()
        {
            HideViews();
            foreach (var obj in fillFightersToIgnore)
            {
                obj.SetActive(true);
            }
            
            battlePlay.SetActive(true);

            return battlePlay;
        }

        public override BattleStartController ShowStart()
        {
            HideViews();
            foreach (var obj in fillFightersToIgnore)
            {
                obj.SetActive(false);
            }
            
            battleStart.SetActive(true);

            return battleStart;
        }

        public override void HideViews()
        {
            battlePlay.SetActive(false);
            battleStart.SetActive(false);
        }

        public override void Clear()
        {
            RemoveAllUnits();
        }

        public override bool IsActive()
        {
            // Uses each view's own active flag, not its state in the hierarchy, so a view counts
            // even when a parent is inactive.
            return battlePlay.gameObject.activeSelf
                   || battleStart.gameObject.activeSelf;
        }

        public override void ResetCamera()
        {
            view.GetCamera().SetState(camStartState);
        }
    }
}
