/*
 * A popup for choosing how many of one booster to buy, from 1 to 10. SetData stores the controller
 * and booster, takes the framed icon from ResourceHolder by booster type, and resets the slider to
 * its minimum. Show and Hide switch the popup and its close pane together. Buying sends the slider
 * value, cast to int, to the controller's OnBoosterPageSubmit.
 */
using drataVio.core;
using static drataVio.models.Constants;
using scene;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
    public class BattleBoosterPopup : MonoBehaviour
    {
        private const int MIN_NUM = 1;
        private const int MAX_NUM = 10;
        
        public Text description;
        public Image boosterIcon;
        public Text num;
        public Slider slider;
        public Button btnSubmit;
        public Button closePopupPane;

        private BoosterController _controller;
        private BoosterItem _booster;

        public void SetData(BoosterController controller, BoosterItem booster)
        {
            _controller = controller;
            _booster = booster;
            description.text = _booster.description;
            boosterIcon.sprite = ResourceHolder.framedBoosterIconsNamed[_booster.type];

            slider.minValue = MIN_NUM;
            slider.maxValue = MAX_NUM;
            slider.value = MIN_NUM;

            OnSliderChange();
        }

        public void Show()
        {
            closePopupPane.SetActive(true);
            this.SetActive(true);
        }

        public void Hide()
        {
            closePopupPane.SetActive(false);
            this.SetActive(false);
        }

        // ======================================= //
        // Navigation Calls from Buttons or Events //
        // ======================================= //

        public void OnCloseClick()
        {
            Sound.BUTTON.Play();
            Hide();
        }

        public void OnSliderChange()
        {
            num.text = slider.value.ToString("N0");
            // The number label aligns left once the value passes half the maximum, e.g. above 5
            // with a max of 10, and right otherwise, so at exactly 5 it stays right-aligned.
            num.alignment = slider.value > (slider.maxValue / 2) ? TextAnchor.MiddleLeft : TextAnchor.MiddleRight;
        }

        public void OnBuyBoosterClick()
        {
            Sound.BUTTON.Play();
            _controller.OnBoosterPageSubmit(btnSubmit, _booster, (int) slider.value);
        }
    }
}
