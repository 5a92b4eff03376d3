/*
 * Scene marker that spawns one background fill fighter at its spot. On Start it creates a random
 * prefab from the list as a child and calls Generate with its character type and target spot. In
 * the editor it draws an icon named after the character type, plus a flat yellow square when the
 * spot is selected.
 */
using System;
using UnityEngine;

namespace battle.visualization
{
    public class FillFighterSpot : MonoBehaviour
    {
        public scene.FillFighterGenerator.CharacterType characterType;
        public FillFighterSpot targetSpot;
        public scene.FillFighterGenerator[] fillFighterPrefabs;

        private void Start()
        {
            // The integer Random.Range excludes its upper bound, so any index from 0 to Length - 1
            // can be picked; the list needs at least one prefab.
            var instance = Instantiate(
                fillFighterPrefabs[UnityEngine.Random.Range(0, fillFighterPrefabs.Length)],
                transform
            );
            instance.Generate(characterType, targetSpot);
        }

        private void OnDrawGizmos()
        {
            // Unity looks this icon up under the project's Gizmos folder, using the lowercased
            // type name, and draws it slightly above the spot so it is not hidden in the ground.
            Gizmos.DrawIcon(transform.position + Vector3.up * .05f, "Battlegrounds/" + characterType.ToString().ToLower());
        }

        private void OnDrawGizmosSelected()
        {
            Gizmos.color = Color.yellow;
            // A 1 by 1 square, nearly flat, showing the spot's footprint.
            Gizmos.DrawWireCube(transform.position, new Vector3(1, .01f, 1));
        }
    }
}
