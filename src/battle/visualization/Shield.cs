/*
 * Plays the owner's hit reaction when a weapon from another character enters this trigger, at most
 * once per 2.7 seconds of real time.
 */
using drataVio.core;
using UnityEngine;

namespace battle.visualization
{
    public class Shield : MonoBehaviour
    {
        private const float HIT_COOLDOWN = 2.7f;

        public Animator character;

        private float _lastHit;

        private void OnTriggerEnter(Collider other)
        {
            // Real time since startup ignores Time.timeScale, so the cooldown still runs during
            // slow motion or pause.
            if (_lastHit + HIT_COOLDOWN >= Time.realtimeSinceStartup)
            {
                return;
            }

            var weapon = other.GetComponent<Weapon>();
            if (!weapon)
            {
                Debug.LogError($"shield ({gameObject.GetPath()}) hit by a non-weapon ({other.GetPath()})");
                return;
            }

            if (weapon.character == character)
            {
                // no signs of flesh wounds
                return;
            }
            
            character.SetTrigger("hit");
            _lastHit = Time.realtimeSinceStartup;
        }
    }
}
