using drataVio.models;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.ui {
    /// <summary>
    /// SKin view with little bonus assignment to different components
    /// </summary>
    public sealed class BattleGuideSkin : MonoBehaviour {

        /// <summary>
        /// Which skin root represents
        /// </summary>
        public string skinType;
        
        /// <summary>
        /// Stars were reflects rarity of the skin
        /// </summary>
        public Image starsImage;

        /// <summary>
        /// Text for unit power bonus. 
        /// Should be if effects contains "power.all" > 0
        /// </summary>
        public Text powerText;

        /// <summary>
        /// Text for unit health bonus. 
        /// Should be if effects contains "health.all" > 0
        /// </summary>
        public Text healthText;

        /// <summary>
        /// Text for unit med evac bonus.
        /// Should be always 40%
        /// </summary>
        public Text medEvacText;

        // control

        void Awake() {
            // Throws if skinType is not a key in the skin config.
            var skin = Models.con.skinItems[this.skinType];
            this.starsImage.sprite = skin.icon;

            PrepareEffects(skin.effects);
        }

        /// <summary>
        /// Reads effect information from constant into UI
        /// </summary>
        private void PrepareEffects(System.Collections.Generic.Dictionary<string, double> effects) {
            // A missing key leaves 0, which shows "--". Values are percent numbers: 15 becomes
            // 0.15 and "P0" prints "15%".
            effects.TryGetValue("power.all", out var power);
            this.powerText.text = power > 0 ? "+" + (power * 0.01).ToString("P0") : "--";

            effects.TryGetValue("health.all", out var health);
            this.healthText.text = health > 0 ? "+" + (health * 0.01).ToString("P0") : "--";
                
            effects.TryGetValue("medEvac", out var medEvac);
            this.medEvacText.text = medEvac > 0? "+" + (medEvac * 0.01).ToString("P0") : "--";
        }
    }
}
