/*
 * Paints a unit's team colour onto its mesh once, when the object starts. It picks the player
 * material for the own party and the opponent material otherwise. It then puts that material into
 * every renderer slot whose current material name contains "Colored" and leaves the other slots
 * alone.
 */
using System;
using UnityEngine;

namespace battle
{
    public class UnitColorizer : MonoBehaviour
    {
        [SerializeField] 
        private UnitController _controller;
        [SerializeField]
        private Renderer _targetRenderer;
        [SerializeField]
        private Material _playerMat;
        [SerializeField]
        private Material _opponentMat;

        private void Start()
        {
            // The unit's model must already be set, through UnitController.SetData, before this
            // Start runs.
            var mat = _controller.model.partyType == BattlePartyType.OWN ? _playerMat : _opponentMat;

            // Unity returns a copy of the materials array, so the edited array has to be written
            // back below for the change to apply.
            var materials = _targetRenderer.sharedMaterials;
            for (var i = 0; i < materials.Length; i++)
            {
                if (materials[i].name.Contains("Colored"))
                {
                    materials[i] = mat;
                }
            }

            _targetRenderer.sharedMaterials = materials;
        }
    }
}
