/*
 * Builds a group logo from three selector layers, sign, sign colour and shield colour, and
 * converts them to and from a dotted image string such as "3.0.5". SetImage parses the string into
 * the selectors and redraws the preview. The selectors call OnLayerUpdated after each step, so the
 * preview follows the user's clicks.
 */
using System;
using drataVio;
using drataVio.models;
using UnityEngine;

namespace prefabs.group
{
    public class GroupLogoEditor : MonoBehaviour
    {
        public SimpleLogo preview;
        public LogoSignSelector groupSignLayer;
        public LogoColorSelector shieldColorLayer;
        public LogoColorSelector signColorLayer;

        private bool _init;

        public void InitForMyGroup()
        {
            SetImage(Models.group.image);
        }
        
        public string GetCurrentImage()
        {
            // The part order sign.signColor.shieldColor must match the parsing in SetImage.
            return groupSignLayer.index + "." + signColorLayer.index + "." + shieldColorLayer.index;
        }

        public void OnLayerUpdated()
        {
            preview.SetData(groupSignLayer.index, signColorLayer.index, shieldColorLayer.index);
        }

        public void SetImage(string imageString)
        {
            // A missing part or a non-numeric part surfaces as one ArgumentException that quotes
            // the input string, and so does any exception thrown by SetIndex. Parts beyond the
            // third are ignored.
            try
            {
                var indexes = imageString.Split('.');
                groupSignLayer.SetIndex(int.Parse(indexes[0]));
                signColorLayer.SetIndex(int.Parse(indexes[1]));
                shieldColorLayer.SetIndex(int.Parse(indexes[2]));
            }
            catch (Exception ex)
            {
                throw new ArgumentException("cannot parse '" + imageString + "' - " + ex.Message);
            }
            
            preview.SetData(groupSignLayer.index, signColorLayer.index, shieldColorLayer.index);
        }
    }
}
