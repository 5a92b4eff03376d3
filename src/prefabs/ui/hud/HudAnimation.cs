/*
 * Drives two sliding HUD panels through Animator triggers, and each click plays the button sound
 * before firing its trigger. On disable, each panel records the tag hash of its Animator's current
 * state. On the next enable, it fires the trigger that leads back to that state.
 */
using scene.audio;
using UnityEngine;

namespace prefabs.ui.hud
{
	public sealed class HudAnimationLeft : MonoBehaviour
	{
		public Animator animator;

		private static readonly int OpenHash = Animator.StringToHash("Open");
		private static readonly int HalfOpenHash = Animator.StringToHash("HalfOpen");
		private static readonly int ClosedHash = Animator.StringToHash("Closed");

		/// <summary>
		/// Holds a state tag hash and starts at Closed, so the first enable fires no trigger.
		/// </summary>
		private int _prevState = ClosedHash;

		/// <summary>
		/// Open is restored through ShowMainMenu and HalfOpen through Slide; any other tag, Closed
		/// included, fires nothing.
		/// </summary>
		void OnEnable()
		{
			if (_prevState == OpenHash)
			{
				animator.SetTrigger("ShowMainMenu");
			}
			else if (_prevState == HalfOpenHash)
			{
				animator.SetTrigger("Slide");
			}
		}

		/// <summary>
		/// Static entry point that fires Slide on the first active HudAnimationLeft found in the
		/// scene, and does nothing when there is none.
		/// </summary>
		public static void MakeHalfOpen()
		{
			HudAnimationLeft hudAnimation = FindObjectOfType<HudAnimationLeft>();
			if (hudAnimation)
			{
				hudAnimation.animator.SetTrigger("Slide");
			}
		}

		void OnDisable()
		{
			// Reads the tag of layer 0's current state; a state tagged with none of the three
			// names matches nothing on the next enable.
			_prevState = animator.GetCurrentAnimatorStateInfo(0).tagHash;
		}

		public void OnClick()
		{
			Sound.BUTTON.Play();
			animator.SetTrigger("Slide");
		}

		public void OnMainMenuClick()
		{
			Sound.BUTTON.Play();
			animator.SetTrigger("ShowMainMenu");
		}

		public void OnMainMenuBackClick()
		{
			Sound.BUTTON.Play();
			animator.SetTrigger("HideMainMenu");
		}
	}

	public sealed class HudAnimationRight : MonoBehaviour
	{
		public Animator animator;

		private static readonly int OpenHash = Animator.StringToHash("Open");
		private static readonly int ClosedHash = Animator.StringToHash("Closed");

		/// <summary>
		/// Only Open is remembered here, and it is restored by firing Slide.
		/// </summary>
		private int _prevState = ClosedHash;

		void OnEnable()
		{
			if (_prevState == OpenHash)
			{
				animator.SetTrigger("Slide");
			}
		}

		void OnDisable()
		{
			_prevState = animator.GetCurrentAnimatorStateInfo(0).tagHash;
		}

		public void OnClick()
		{
			Sound.BUTTON.Play();
			animator.SetTrigger("Slide");
		}
	}
}
