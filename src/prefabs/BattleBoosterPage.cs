/*
 * A page for buying some number of one booster. SetData must run first, because it stores the
 * controller and booster that every other member reads; it fills the description and icon and
 * resets the slider to 1. The slider and the input field mirror each other, and each change
 * recomputes the coin total. The buy button sends the slider value, truncated to an int, to the
 * controller's OnBoosterPageSubmit together with the submit button.
 */
using static drataVio.models.Constants;
using scene.audio;
using UnityEngine;

namespace prefabs
{
    public class BattleBoosterPage : Page
    {
        public UnityEngine.UI.Text description;
        public UnityEngine.UI.Image boosterIcon;
        public UnityEngine.UI.Text coinAmount;
        public UnityEngine.UI.InputField input;
        public UnityEngine.UI.Slider slider;
        public UnityEngine.UI.Button btnSubmit;

        private BoosterController _controller;
        private BoosterItem _booster;

        public void SetData(BoosterController controller, BoosterItem booster)
        {
            _controller = controller;
            _booster = booster;
            description.text = _booster.description;
            boosterIcon.sprite = booster.icon;
            slider.value = 1f;
            OnSliderChange();
        }

        public override string GetTitle()
        {
            return _booster.title;
        }

        // ======================================= //
        // Navigation Calls from Buttons or Events //
        // ======================================= //

        public void OnInputChange()
        {
            float val;
            if (!string.IsNullOrEmpty(input.text) && float.TryParse(input.text, out val))
            {
                slider.value = val;
                UpdateCoins();
            }
        }

        public void OnSliderChange()
        {
            input.text = slider.value.ToString();
            UpdateCoins();
        }

        private void UpdateCoins()
        {
            // The price is the booster's coin value times the truncated slider value; e.g. coin 50
            // with the slider at 2.7 shows 100.
            coinAmount.text = (_booster.coin * (int) slider.value).ToString();
        }

        public void OnBuyBoosterClick()
        {
            Sound.BUTTON.Play();
            _controller.OnBoosterPageSubmit(btnSubmit, _booster, (int) slider.value);
        }
    }
}
