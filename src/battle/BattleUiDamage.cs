/*
 * A single floating damage number: SetData writes the damage negated with digit grouping, for
 * example 1500 as -1,500 in an English culture. The animator trigger fades it out, and SelfDestroy
 * removes the whole GameObject.
 */
using UnityEngine;
using Action = System.Action;
using UnityEngine.UI;
using Constants = drataVio.models.Constants;
using scene;

namespace battle
{
    public class BattleUiDamage : MonoBehaviour
    {
        public Animator animator;
        public Text text;

        public void SetData(int damage)
        {
            text.text = (-damage).ToString("N0");
        }

        public void FadeOut()
        {
            animator.SetTrigger("DamageFadeOut");
        }

        public void SelfDestroy()
        {
            Destroy(gameObject);
        }
    }
}
