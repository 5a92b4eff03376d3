/*
 * Marker above a defending unit before battle. Every frame it turns to face the main camera, and
 * it shows the unit type's icon and a slider of this unit's count against the total.
 */
using drataVio.core;
using UnityEngine;
using UnityEngine.UI;
using drataVio.models;

namespace battle
{
    public class DefenderStartUi : MonoBehaviour
    {

        public Image icon;
        public Slider ratioDisplay;

        private void Update()
        {
            // LookAt points this object's forward axis at the camera each frame, so the marker
            // stays readable as the camera moves.
            transform.LookAt(Camera.main.transform);
        }

        public void Enable(int unitNum, int totalUnits, string type)
        {
            this.SetActive(true);
            // The maximum is set before the value, so the slider does not cap the value to a
            // smaller old maximum.
            ratioDisplay.maxValue = totalUnits;
            ratioDisplay.value = unitNum;
            icon.sprite = Models.con.units[type].typeIcon;
        }

        public void Disable()
        {
            this.SetActive(false);
        }

    }
}
