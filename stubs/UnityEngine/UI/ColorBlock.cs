// Stand-in for UnityEngine.UI's ColorBlock.
namespace UnityEngine.UI
{
    /// <summary>The tints a Selectable shows per state.</summary>
    public struct ColorBlock
    {
        /// <summary>
        /// This lacks the selectedColor that Unity's ColorBlock has.
        /// </summary>
        public Color normalColor, highlightedColor, pressedColor, disabledColor;
        public float colorMultiplier, fadeDuration;

        public static ColorBlock defaultColorBlock => new ColorBlock
        {
            normalColor = Color.white,
            highlightedColor = new Color(0.96f, 0.96f, 0.96f),
            pressedColor = new Color(0.78f, 0.78f, 0.78f),
            disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f),
            colorMultiplier = 1f,
            fadeDuration = 0.1f,
        };
    }
}
