using drataVio.core;
using prefabs;
using UnityEngine;
using UnityEngine.UI;
using battle;
using models;
using drataVio.models;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using RSG;
using scene.audio;

namespace scene.ui
{
    /// <summary>
    /// Gives static access to the UI sub-controllers held by the single scene instance, and keeps
    /// the render units by name. Awake stores the instance and fills the render unit map from the
    /// children of renderUnitsContainer. Every static member reads through instance, so Awake must
    /// run before any of them is used.
    /// </summary>
    public class UiController : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake. The static getters dereference it without a check.
        /// </summary>
        private static UiController instance;
        public static readonly ColorBlock DEFAULT_COLORS = Utilities.SimpleColorBlock(VikColor.BUTTON_NORMAL_COLOR, VikColor.BUTTON_HIGHLIGHTED_COLOR, VikColor.BUTTON_PRESSED_COLOR);

        // Controllers
        public HeadUpDisplayController _headUpDisplay;
        public BattleStartHud _battleStart;
        public BattlePlayHud _battlePlay;
        public BattleDefenseHud _battleDefense;
        public OverlayController _overlay;
        public ContentController _content;
        public ScreenFader _fader;

        public Transform renderUnitsContainer;
        private Dictionary<string, RenderUnit> _renderUnits;

        public static HeadUpDisplayController headUpDisplay
        {
            get { return instance._headUpDisplay; }
        }
        
        public static BattleDefenseHud battleDefense
        { 
            get { return instance._battleDefense; }
        }

        public static BattleStartHud battleStart
        {
            get { return instance._battleStart; }
        }

        public static BattlePlayHud battlePlay
        {
            get { return instance._battlePlay; }
        }

        public static OverlayController overlay
        {
            get { return instance._overlay; }
        }

        public static ContentController content
        {
            get { return instance._content; }
        }

        public static ScreenFader fader
        {
            get { return instance._fader; }
        }

        void Awake()
        {
            instance = this;
            // The map is sized to the child count. Add throws on duplicate child names, and a
            // child without a RenderUnit is stored with a null value.
            _renderUnits = new Dictionary<string, RenderUnit>(renderUnitsContainer.childCount);
            foreach (Transform child in renderUnitsContainer)
                _renderUnits.Add(child.name, child.GetComponent<RenderUnit>());
        }

        public static void EnableRenderUnits(bool enable)
        {
            // Applies one flag to the whole container, so every render unit is shown or hidden
            // together.
            instance.renderUnitsContainer.SetActive(enable);
        }
        
        public static Dictionary<string, RenderUnit> GetRenderUnits()
        {
            // Returns the live dictionary, so changes made by a caller affect later lookups.
            return instance._renderUnits;
        }
    }

}
