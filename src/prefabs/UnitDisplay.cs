/*
 * Shows one training unit through the render texture named after its type. Init builds the
 * name-to-texture map once, on the first Enable; Enable then sets the type and texture, activates
 * the object and refreshes the unit with the current training, while Disable only deactivates it.
 */
using System.Collections.Generic;
using drataVio.models;
using static drataVio.models.Town;
using UnityEngine;

namespace prefabs
{
    public class UnitDisplay : MonoBehaviour
    {
        public TrainingUnit unit;
        public RenderTexture[] unitRenderTextures;

        private bool _initialized;

        private Dictionary<string, RenderTexture> _unitRenders;

        private void Init()
        {
            if (_initialized)
            {
                return;
            }

            _unitRenders = new Dictionary<string, RenderTexture>();

            foreach (var unitRender in unitRenderTextures)
            {
                // Add throws if two textures share a name.
                _unitRenders.Add(unitRender.name, unitRender);
            }

            _initialized = true;
        }

        public void Enable(string unitType, UnitTraining currentTraining)
        {
            Init();

            unit.SetUnitType(unitType);
            unit.SetRenderTexture(_unitRenders[unitType]);
            gameObject.SetActive(true);
            unit.Refresh(currentTraining);
        }

        public void Disable()
        {
            gameObject.SetActive(false);
        }
    }
}
