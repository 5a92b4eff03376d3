using System;
using drataVio.models;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
    /// <summary>
    /// One booster of the booster bar, named by its type: a tap switches it on or off while the
    /// player has charges of it, else opens the purchase.
    /// </summary>
    public class BoosterButtonController : MonoBehaviour
    {
        /// <summary>
        /// Raised whenever any booster is switched.
        /// </summary>
        public static event Action Changed;

        public BoosterController controller;
        public Button button;
        public Text charges;
        public GameObject activeMark;

        public bool active { get; private set; }

        private void Awake()
        {
            button.onClick.AddListener(OnClick);
        }

        private void OnEnable()
        {
            Refresh();
        }

        public int GetCharges()
        {
            int n;
            return Models.user.boosters.TryGetValue(name, out n) ? n : 0;
        }

        public void Refresh()
        {
            charges.text = GetCharges().ToString("N0");
            // A booster without charges can't stay on.
            if (active && GetCharges() <= 0) SetActive(false);
        }

        public void SetActive(bool on)
        {
            active = on;
            activeMark.SetActive(on);
            Changed?.Invoke();
        }

        private void OnClick()
        {
            if (GetCharges() > 0)
                SetActive(!active);
            else
                controller.ShowPurchase(name);
        }
    }
}
