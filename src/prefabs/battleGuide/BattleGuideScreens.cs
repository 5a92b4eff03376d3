using System.Linq;
using drataVio.core;
using drataVio.models;
using scene;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.battleGuide {
    /// <summary>
    /// Pages for battle Guide in "unit" guide. Some pages shows additional information about units
    /// </summary>
    public class BattleGuideScreens : MonoBehaviour {

        /// <summary>
        /// All pages for guide
        /// </summary>
        [SerializeField]
        private GameObject[] guideScreens;
        
        /// <summary>
        /// Matrix for assault unit
        /// </summary>
        [SerializeField]
        private DamageMatrix matrixForAssault;

        /// <summary>
        /// Matrix for recon unit
        /// </summary>
        [SerializeField]
        private DamageMatrix matrixForRecon;

        /// <summary>
        /// Every text for each booster
        /// </summary>
        [SerializeField]
        private Text[] boosterHints;

        /// <summary>
        /// Button, by clicking should open skins pool
        /// </summary>
        [SerializeField]
        private Button shopSkinsButton;

        /// <summary>
        /// Text for medEvac for guide always set to 40%
        /// </summary>
        [SerializeField]
        private Text medEvac;

        private GameObject _currentGuideScreen;

        #region Initialize
        /// <summary>
        /// Fills the matrices, booster texts and medEvac once per instance; the config keys
        /// "assault" and "recon" must exist.
        /// </summary>
        private void Awake() {
            matrixForAssault.ShowWith(Models.con.units["assault"]);
            matrixForRecon.ShowWith(Models.con.units["recon"]);
            InitBoosterInfo();

            this.shopSkinsButton.onClick.AddListener(() => {
                Fullscreen.Show<prefabs.shop.Shop>((p) => {
                    p.ShowPage("skins");
                });
            });

            // always show fix 40% medEvac, because its set so in server
            this.medEvac.text = Models.i18n.Get("battle.result.medEvac.text", "num",
                40.ToString("N0").Color("#01ADEF"));
        }
        #endregion
        
        /// <summary>
        /// Sets new screen to any given. Not every page should have any screen
        /// </summary>
        public void Refresh(string chapterStepGuideScreen) {
            // The previous screen is always hidden, so a null name leaves no screen showing.
            if (_currentGuideScreen != null) _currentGuideScreen.SetActive(false);
            if (chapterStepGuideScreen == null) return;

            // Throws if no screen GameObject has this exact name.
            _currentGuideScreen = guideScreens.First(e => e.name == chapterStepGuideScreen);
            _currentGuideScreen.SetActive(true);
        }

        /// <summary>
        /// Displays infos from every booster into text
        /// </summary>
        private void InitBoosterInfo() {
            // Each hint Text's name doubles as the booster key and part of the i18n key, e.g.
            // "booster_<name>_short"; only the first effect value is shown.
            foreach (var text in boosterHints) {
                var booster = Models.con.boosterItems[text.name];
                text.text = Models.i18n.Get("booster_" + text.name + "_short", "bonus", booster.effects.First().Value);
            }
        }
    }
}
