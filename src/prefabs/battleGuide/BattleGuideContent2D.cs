/*
 * Drives the 2D side of the battle guide for one chapter step. Refresh switches between the unit
 * and building previews and shows the 3D overlay only for steps that carry both sides. It also
 * sets the navigation buttons from the step's position, loads the localized text and passes the
 * step's screen name to the guide screens. The 3D stage feeds back through SetNumbers and
 * SetDamage, which update the counters and spawn fading damage labels. InitButtons routes button
 * clicks to the caller's callbacks.
 */
using System;
using battle;
using drataVio.core;
using drataVio.models;
using scene;
using scene.ui;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.battleGuide {
    /// <summary>
    ///     Main Content for Battle guide as 2D-HUD
    /// </summary>
    public class BattleGuideContent2D : MonoBehaviour {
        /// <summary>
        ///     View about which should overlay 3D playfield, like damage and unit renders
        /// </summary>
        [Header("Areas")]
        [SerializeField]
        private Transform overlay3D;

        /// <summary>
        /// Shown and hidden together with the 3D overlay, so it is visible only for steps with both
        /// a unit and an enemy.
        /// </summary>
        [SerializeField] private GameObject center;

        /// <summary>
        ///     Represents guide information for some cases like early battles
        /// </summary>
        [SerializeField]
        private BattleGuideScreens guideScreens;


        /// <summary>
        /// SetDamage instantiates this once per call, under the left or right damage container.
        /// </summary>
        [Header("3D overlay")] [Tooltip("for damage and unit type display")] [SerializeField]
        private BattleUiDamage damagePrefab;

        ///Left

        [SerializeField] private Image leftIcon;
        /// <summary>
        /// Written by SetNumbers with the left side's current count.
        /// </summary>
        [SerializeField] private Text leftNumber;
        [SerializeField] private Transform leftDamageContainer;

        ///Right

        [SerializeField] private Image rightIcon;
        [SerializeField] private Text rightNumber;
        [SerializeField] private Transform rightDamageContainer;


        /// <summary>
        ///     Main text about the theme
        /// </summary>
        [Header("Text and Matrix")]
        [SerializeField]
        private Text text;

        /// <summary>
        ///     Matrix part, which could be activated for unit chapter
        /// </summary>
        [SerializeField]
        private DamageMatrix damageMatrix;

        /// <summary>
        ///     Render textures for units
        /// </summary>
        [Header("Navigation")]
        [SerializeField]
        private RenderTexture[] unitRenderTextures;

        /// <summary>
        ///     Rendered unit as 2D part
        /// </summary>
        [SerializeField]
        private RawImage currentUnit;

        /// <summary>
        ///     Part, where current building is displayed if we chapter 2D
        /// </summary>
        [SerializeField]
        private Image currentBuilding;

        /// <summary>
        ///     Buttons for Guide control, like "Next" and "Previous"
        /// </summary>
        [SerializeField]
        private Button enterButton, backButton;

        /// <summary>
        /// Render textures keyed by asset name and built on the first Refresh. For unit chapters,
        /// the chapter type must match one of these names.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, RenderTexture> _unitRenders;

        /// <summary>
        /// Pairs with the EnableRenderUnits call in Refresh, so the unit renders stop when this HUD
        /// is hidden.
        /// </summary>
        private void OnDisable() {
            UiController.EnableRenderUnits(false);
        }

        #region InitButtons
        /// <summary>
        /// Each call adds another listener, so a second call makes every click run the callbacks
        /// twice. The clicked button is passed back to the caller.
        /// </summary>
        public void InitButtons(Action<Button> enterAction, Action<Button> backAction) {
            this.enterButton.onClick.AddListener(() => {
                enterAction(this.enterButton);
            });

            this.backButton.onClick.AddListener(() => {
                backAction(this.backButton);
            });
        }
        #endregion

        public void Refresh(BattleGuideScenario.Chapter chapter, BattleGuideScenario.Chapter.Step chapterStep) {
            // Built once only. Dictionary.Add throws if two textures in unitRenderTextures share a
            // name.
            if (_unitRenders == null) {
                _unitRenders = new System.Collections.Generic.Dictionary<string, RenderTexture>();
                foreach (var renderTexture in unitRenderTextures) {
                    _unitRenders.Add(renderTexture.name, renderTexture);
                }
            }

            // Both previews start hidden, and the switch below reveals the one that matches the
            // chapter class.
            currentUnit.SetActive(false);
            currentBuilding.SetActive(false);
            overlay3D.SetActive(chapterStep.Is3D);
            center.SetActive(chapterStep.Is3D);
            
            // IndexOf uses the struct's value equality, so the step is found by its field values.
            // If the step is not in the chapter, the result is -1, which hides Back and shows
            // Next. In a three-step chapter, index 0 shows only Next, 1 shows both and 2 shows
            // only Back.
            var index = Array.IndexOf(chapter.steps, chapterStep);
            this.backButton.SetActive(index > 0);
            this.enterButton.SetActive(index < chapter.steps.Length-1);

            // At this point, unit renders run only for unit chapters.
            UiController.EnableRenderUnits(chapter.clazz == "unit");
            Controllers.battleGuideArea.SetActive(chapterStep.Is3D);
            switch (chapter.clazz) {
                case "unit":
                    UiController.GetRenderUnits()[chapter.type].Enable();
                    currentUnit.SetActive();

                    // The indexer throws KeyNotFoundException unless a render texture is named
                    // exactly like the chapter type.
                    currentUnit.texture = _unitRenders[chapter.type];

                    // Screen-only steps in a unit chapter skip the icons and the damage matrix.
                    if (chapterStep.Is3D) {
                        RefreshForUnits(chapter.type, chapterStep);
                    }

                    break;

                case "building":
                    UiController.EnableRenderUnits(true);
                    currentBuilding.SetActive();

                    currentBuilding.sprite = ResourceHolder.buildingsNamed[chapter.type];
                    break;

                // Any class other than "unit" or "building" throws, after the visibility changes
                // above have already been applied.
                default:
                    throw new ArgumentOutOfRangeException();
            }


            // The step's text field is a localization key, not display text.
            text.text = Models.i18n.Get(chapterStep.text);

            // Screen-only steps pass a screen name. 3D steps pass null, which only hides the
            // previous screen.
            guideScreens.Refresh(chapterStep.screen);
        }

        /// <summary>
        /// Sets the left icon from the own unit's type and the right icon from the red set for the
        /// enemy, then shows the matrix for the chapter unit. Matrix icons are walked in order:
        /// every icon up to and including the chapter unit stays opaque, and every later one fades
        /// to 0.25. With icons trooper, engineer, support and chapter engineer, trooper and
        /// engineer get alpha 1 and support gets 0.25.
        /// </summary>
        private void RefreshForUnits(string chapterUnit, BattleGuideScenario.Chapter.Step step) {
            leftIcon.sprite = ResourceHolder.unitIconsNamed[step.GetUnit().type];
            rightIcon.sprite = ResourceHolder.unitIconsRedNamed[step.GetEnemy().type];

            damageMatrix.ShowWith(Models.con.units[chapterUnit]);
            var haveToFade = false;
            foreach (var icon in damageMatrix.icons) {
                // Each matrix icon needs a CanvasGroup for this alpha to apply.
                icon.GetComponent<CanvasGroup>().alpha = haveToFade ? .25f : 1f;
                if (icon.unitType == chapterUnit) {
                    haveToFade = true;
                }
            }
        }

        /// <summary>
        /// "N0" formats with group separators and no decimals under the current culture, so 1234
        /// becomes "1,234" in English cultures.
        /// </summary>
        public void SetNumbers(int left, int right) {
            this.leftNumber.text = left.ToString("N0");
            this.rightNumber.text = right.ToString("N0");
        }

        /// <summary>
        ///     Props up new damage object and sets text to given damage
        /// </summary>
        public void SetDamage(int damage, bool isLeft) {
            // Each call creates a new label, so several hits stack in the container. FadeOut
            // starts right after the value is set.
            var container = isLeft ? leftDamageContainer : rightDamageContainer;
            var newObject = Instantiate(this.damagePrefab, container);
            newObject.SetData(damage);
            newObject.FadeOut();
        }
    }
}
