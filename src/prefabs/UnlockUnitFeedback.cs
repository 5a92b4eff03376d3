/*
 * Presents a newly unlocked unit. InitFromEvent looks up the unit constants by type, and SetData
 * shows the unit's icon twice, its uppercased title and a render texture picked by the unit type.
 * Unit rendering is switched on while the object is enabled and off when it is disabled. The guide
 * button opens the battle guide on the stored unit's chapter and moves on via Feedback.Next.
 */
using System.Collections.Generic;
using drataVio.core.serverEvent;
using drataVio.models;
using scene;
using scene.audio;
using scene.ui;
using UnityEngine;
using UnityEngine.UI;
using prefabs.battleGuide;

namespace prefabs
{
    public sealed class UnlockUnitFeedback : AbstractFeedback<UnlockUnitEvent>
    {
        public Image iconImage;
        public Image mirroredIcon;
        public Text titleText;
        public RawImage unitImage;
        public RenderTexture[] unitRenderTextures;
        public Button guideButton;

        /// <summary>
        /// Built lazily from unitRenderTextures and keyed by each texture's name, which must equal
        /// a unit type.
        /// </summary>
        private Dictionary<string, RenderTexture> _unitRenders;
        private string _unitType;

        private void Awake()
        {
            guideButton.onClick.AddListener(() =>
            {
                Sound.BUTTON.Play();
                Fullscreen.Show<BattleGuide>(p => p.ShowUnitChapter(_unitType));
                Feedback.Next();
            });
        }

        private void Init()
        {
            // Runs once; later calls reuse the dictionary. Two textures with the same name would
            // make Add throw.
            if (_unitRenders != null) return;

            _unitRenders = new Dictionary<string, RenderTexture>();
            foreach (RenderTexture renderTexture in unitRenderTextures)
                _unitRenders.Add(renderTexture.name, renderTexture);
        }

        private void OnEnable()
        {
            UiController.EnableRenderUnits(true);
        }

        private void OnDisable() => UiController.EnableRenderUnits(false);

        public override AbstractFeedback InitFromEvent(UnlockUnitEvent e)
        {
            SetData(Models.con.units[e.unitType]);
            return this;
        }

        private void SetData(drataVio.models.Constants.Unit unit)
        {
            _unitType = unit.type;
            Init();
            iconImage.sprite = mirroredIcon.sprite = unit.typeIcon;
            titleText.text = unit.GetTitle().ToUpper();
            // A unit type with no texture of that name makes this indexer throw.
            unitImage.texture = _unitRenders[_unitType];
            Sound.VICTORY.Play();
        }
    }
}
