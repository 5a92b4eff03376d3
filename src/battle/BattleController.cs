/*
 * Picks which battle scene and view state to open for a battle, by its sector category.
 * ShowBattlePlay fetches the battle info asynchronously and fades to the state that GetBattlePlay
 * returns. GetBattleStart does the same routing for a target that has not yet been fought, using
 * its sectorID. Both routers test the categories in one fixed order: challenge, group war, revenge
 * or duel, town, then outpost. The first match wins, and a sector matching none of them throws.
 * IsActive tells whether any of the five battle scenes currently shows a view.
 */
using System;
using scene;
using scene.transitions;
using UnityEngine;
using drataVio.town;
using Action = System.Action;
using drataVio.core.actions;
using drataVio.models;
using Constants = drataVio.models.Constants;

namespace battle
{
    public sealed class BattleController : MonoBehaviour
    {
        /// <summary>
        /// Read only by IsActive here; revenge and duel states are built through TownController's
        /// static factories instead of from this reference.
        /// </summary>
        public TownBattleController townBattle;
        public GenericBattleController npcBattle;
        public GenericBattleController challengeBattle;
        public GenericBattleController groupWarBattle;
        public GenericBattleController outpostBattle;

        public void ShowBattlePlay(int battleID)
        {
            // The fade happens inside the callback, so nothing changes on screen until the battle
            // info has arrived.
            new GetBattleInfo(battleID).Run(result =>
            {
                Transitions.FadeTo(GetBattlePlay(result), null);
            });
        }

        /// <summary>
        /// Matches GetBattleStart branch for branch, so a battle starts and replays in the same
        /// scene; change both together.
        /// </summary>
        public IViewState GetBattlePlay(GetBattleInfo.Result result)
        {
            if (result.IsChallenge())
            {
                return new GenericTownController.BattlePlayState(challengeBattle, result);
            }

            if (result.IsGroupWar())
            {
                return new GenericTownController.BattlePlayState(groupWarBattle, result);
            }

            // Revenge and duel share the player-town scene, so they skip the generic state and use
            // TownController's own state type.
            if (result.IsRevenge() || result.IsDuel())
            {
                return TownController.BattlePlayState.Town(result);
            }

            if (result.IsTown())
            {
                return new GenericTownController.BattlePlayState(npcBattle, result);
            }

            if (result.IsOutpost())
            {
                return new GenericTownController.BattlePlayState(outpostBattle, result);
            }

            // Reached for any sector that none of the checks above accepts, for example an unknown
            // or zero sectorID.
            throw new InvalidOperationException("unkown battle play location for sectorID = " + result.sectorID);
        }

        /// <summary>
        /// A revenge target built from a Revenge carries the revenge sector, so it takes the town
        /// branch below.
        /// </summary>
        public IViewState GetBattleStart(BattleTargetModel target)
        {
            if (Constants.Sector.IsChallenge(target.sectorID))
            {
                return new GenericTownController.BattleStartState(challengeBattle, target);
            }

            if (Constants.Sector.IsGroupWar(target.sectorID))
            {
                return new GenericTownController.BattleStartState(groupWarBattle, target);
            }

            if (Constants.Sector.IsRevenge(target.sectorID) || Constants.Sector.IsDuel(target.sectorID))
            {
                return TownController.BattleStartState.Town(target);
            }

            if (Constants.Sector.IsTown(target.sectorID))
            {
                return new GenericTownController.BattleStartState(npcBattle, target);
            }
            
            if (Constants.Sector.IsOutpost(target.sectorID))
            {
                return new GenericTownController.BattleStartState(outpostBattle, target);
            }

            throw new InvalidOperationException("unkown battle start location for sectorID = " + target.sectorID);
        }

        public bool IsActive()
        {
            // Short-circuits at the first active scene, so it is true while any one of the five
            // shows a start, play or defense view.
            return townBattle.IsActive()
                   || npcBattle.IsActive()
                   || challengeBattle.IsActive()
                   || groupWarBattle.IsActive()
                   || outpostBattle.IsActive();
        }
    }
}
