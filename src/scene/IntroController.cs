using System;
using System.Collections;
using UnityEngine;

namespace scene
{
	/// <summary>
	/// The new player's intro: it runs for its length, then calls back once.
	/// </summary>
	public class IntroController : MonoBehaviour
	{
		public float length = 3f;

		private bool _running;

		public bool IsRunning()
		{
			return _running;
		}

		public void Run(Action onDone)
		{
			_running = true;
			StartCoroutine(Play(onDone));
		}

		private IEnumerator Play(Action onDone)
		{
			yield return new WaitForSeconds(length);
			_running = false;
			onDone();
		}
	}
}
