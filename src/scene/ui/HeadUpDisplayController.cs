/*
 * Shows and hides the HUD panels from a set of HUDView flags. Show stores the set and turns each
 * panel on or off by testing its flag. Hide clears the given flags from the stored set, and
 * HideAll passes NONE. Both go back through Show, so the stored set and the panels stay in step.
 * ShowDefense pans to a new defense view state.
 */
using drataVio.core;
using drataVio.scene.ui;
using drataVio.town;
using prefabs.ui.hud;
using scene.transitions;
using UnityEngine;

namespace scene.ui
{
    internal static class HUDViewExtensions
    {
        public static bool Has(this HUDView v, HUDView f)
        {
            // True when v and f share any bit. With a multi-flag f, one overlapping flag is
            // enough.
            return (v & f) > 0;
        }
    }

    public class HeadUpDisplayController : MonoBehaviour
    {
        public MainHUD main;
        public GameObject battlePlay;
        public GameObject battleStart;
        public GameObject battleDefence;
        public GameObject map;
        public GameObject exitTown;
        public GameObject introUi;
        
        /// <summary>
        /// The last requested set. The panels are only changed when Show runs.
        /// </summary>
        private HUDView _views = HUDView.MAIN;

        public HUDView GetViews()
        {
            return _views;
        }

        public void Show(HUDView viewsToShow)
        {
            _views = viewsToShow;

            main.SetActive(viewsToShow.Has(HUDView.MAIN));
            battlePlay.SetActive(viewsToShow.Has(HUDView.PLAY));
            battleStart.SetActive(viewsToShow.Has(HUDView.START));
            battleDefence.SetActive(viewsToShow.Has(HUDView.DEFENSE));
            map.SetActive(viewsToShow.Has(HUDView.MAP));
            exitTown.SetActive(viewsToShow.Has(HUDView.EXIT_TOWN));
            introUi.SetActive(viewsToShow.Has(HUDView.INTRO));
        }

        public void Hide(HUDView viewsToHide)
        {
            // For example, with MAIN|MAP stored, Hide(MAP) shows only MAIN. Hiding a flag that is
            // not set changes nothing.
            Show(_views & (~viewsToHide));
        }

        public void HideAll()
        {
            Show(HUDView.NONE);
        }

        public void ShowDefense()
        {
            Transitions.PanTo(new TownController.BattleDefenseState());
        }

        public void SetToggleMapButton(ToggleMapButtonTarget state)
        {
            main.steady.SetToggleMapButtonImage(state);
        }
    }
}
