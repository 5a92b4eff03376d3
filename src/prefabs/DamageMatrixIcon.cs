using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
    public class DamageMatrixIcon : MonoBehaviour
    {
        public string unitType;
        public Image unitIcon;
        public Text ratioText;

        public void SetRatio(float ratio, float min, float max)
        {
            // A ratio below 1 is written as "1 : x"; 0.5 reads "1 : 2.0".
            if (ratio < 1f)
            {
                // Goes from red at min to yellow just below 1; min is at most the ratio here, so
                // the divisor is never zero.
                unitIcon.color = Color.Lerp(Color.red, Color.yellow, (ratio - min) / (1 - min));

                ratioText.text = "1 : " + (1 / ratio).ToString("N1");
            }
            else if (ratio > 1f)
            {
                // Goes from yellow just above 1 to green at max; max is above 1 here, so the
                // divisor is never zero.
                unitIcon.color = Color.Lerp(Color.yellow, Color.green, (ratio - 1) / (max - 1));

                ratioText.text = ratio.ToString("N1") + " : 1";
            }
            else
            {
                unitIcon.color = Color.white;
                ratioText.text = "1 : 1";
            }
        }
    }
}
