/*
 * Controls a unit preview rendered by a child camera. Awake applies a supported format to that
 * camera's render texture. Enable freezes or plays the animation and toggles the glow. Colorize
 * swaps team materials. Both return this so calls can be chained.
 */
using battle;
using models;
using drataVio.core;
using prefabs;
using UnityEngine;

namespace scene.ui
{
    public class RenderUnit : MonoBehaviour
    {
        public Animator animator;
        public ParticleSystem glow;
        public Renderer colorRenderer;

        public Material playerMat;
        public Material opponentMat;

        void Awake()
        {
            // GetComponentInChildren returns the first Camera on this object or its children, so
            // the unit needs exactly the camera meant for the preview.
            this.SetSupportedRenderTextureFormat(GetComponentInChildren<Camera>().targetTexture);
        }

        public RenderUnit Enable(bool enable = true, bool enableGlow = true)
        {
            // A speed of 0 freezes the animation on its current frame instead of stopping it.
            animator.speed = (enable) ? 1f : 0f;
            // The glow shows only when the unit is enabled and glow is requested.
            glow.SetActive(enable && enableGlow);
            return this;
        }

        public RenderUnit Colorize(BattlePartyType partyType)
        {
            Material mat = partyType == BattlePartyType.OWN ? playerMat : opponentMat;

            // Reading sharedMaterials gives a copy of the array, so the slots are edited and then
            // assigned back. Using shared materials avoids making a material copy per renderer.
            Material[] mats = colorRenderer.sharedMaterials;
            for (int i = 0, l = mats.Length; i < l; i++)
            {
                // Every slot whose material name contains "Colored" gets the team material. Other
                // slots are kept.
                if (mats[i].name.Contains("Colored"))
                    mats[i] = mat;
            }

            colorRenderer.sharedMaterials = mats;
            return this;
        }
    }

}
