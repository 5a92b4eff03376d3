using System;
using UnityEngine;

namespace scene
{
	/// <summary>
	/// Where a view's camera stands; a pan to it takes 1 / animationSpeed seconds.
	/// </summary>
	[Serializable]
	public class CameraState
	{
		public Vector3 position;
		public Vector3 rotation;
		public float zoom;
		public double animationSpeed = 1;
	}
}
