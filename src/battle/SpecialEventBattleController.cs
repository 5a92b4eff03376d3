/*
 * Battle scene controller that switches between the start and play views the same way as the
 * generic one. It toggles no fill fighters, and it resets the camera to the town camera's default
 * state.
 */
using drataVio.core;
using drataVio.models;
using scene;
using scene.transitions;
using UnityEngine;
using battle;
using battle.start;
using drataVio.town;
using battle.play;

namespace battle
{
    public class SpecialEventBattleController : ABattleController
    {

        public override BattlePlayController ShowPlay()
        {
            HideViews();
            
            // HideViews ran first, so only the play view is left active.
            battlePlay.gameObject.SetActive(true);

            return battlePlay;
        }

        public override BattleStartController ShowStart()
        {
            HideViews();

            battleStart.gameObject.SetActive(true);
            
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
            return battlePlay.gameObject.activeSelf
                   || battleStart.gameObject.activeSelf;
        }

        public override void ResetCamera()
        {
            view.GetCamera().SetState(TownCameraController.STATE_DEFAULT);
        }
    }
}
