/*
 * Tags a weapon collider with the Animator of the character wielding it.
 */
using UnityEngine;

namespace battle.visualization
{
    public class Weapon : MonoBehaviour
    {
        public Animator character;
    }
}
