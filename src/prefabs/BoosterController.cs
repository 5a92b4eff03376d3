using System.Linq;
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using UnityEngine;
using UnityEngine.UI;
using static drataVio.models.Constants;

namespace prefabs
{
    /// <summary>
    /// The booster bar of a battle HUD: which boosters go into the battle (or the saved defence)
    /// and their purchase through the popup.
    /// </summary>
    public class BoosterController : MonoBehaviour
    {
        public BoosterButtonController[] buttons = new BoosterButtonController[0];
        public BattleBoosterPopup popup;

        private string[] _saved = new string[0];

        /// <summary>
        /// True when the switched-on boosters differ from the last saved ones.
        /// </summary>
        public bool dirty => !new System.Collections.Generic.HashSet<string>(GetActiveBoosters()).SetEquals(_saved);

        private void OnEnable()
        {
            Models.AddListener(Models.Types.user, Refresh);
        }

        private void OnDisable()
        {
            Models.RemoveListener(Refresh);
        }

        private void Refresh()
        {
            foreach (var b in buttons) b.Refresh();
        }

        public string[] GetActiveBoosters()
        {
            return buttons.Where(b => b.active).Select(b => b.name).ToArray();
        }

        /// <summary>
        /// Switches on exactly the given boosters and takes them as the saved state.
        /// </summary>
        public void SetSaved(string[] boosters)
        {
            _saved = boosters ?? new string[0];
            foreach (var b in buttons) b.SetActive(_saved.Contains(b.name));
        }

        public void ShowPurchase(string type)
        {
            popup.SetData(this, Models.con.boosterItems[type]);
            popup.Show();
        }

        public void OnBoosterPageSubmit(Button button, BoosterItem booster, int num)
        {
            new BuyBooster(new ActionButton(button), booster.type, num).Run(r => popup.Hide());
        }
    }
}
