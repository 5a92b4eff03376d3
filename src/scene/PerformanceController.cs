using System.Collections.Generic;
using UnityEngine;

namespace scene
{
	/// <summary>
	/// Graphics features the game can do without. A view may override a feature while it is shown;
	/// each override needs its revert.
	/// </summary>
	public class PerformanceController : MonoBehaviour
	{
		public enum FeatureType
		{
			Water
		}

		/// <summary>
		/// A feature's object is on unless an override says otherwise.
		/// </summary>
		public sealed class Feature
		{
			private readonly GameObject _target;

			public Feature(GameObject target)
			{
				_target = target;
			}

			public void OverrideWith(bool on)
			{
				_target.SetActive(on);
			}

			public void RevertOverride()
			{
				_target.SetActive(true);
			}
		}

		public GameObject water;

		private Dictionary<FeatureType, Feature> _features;

		void Awake()
		{
			_features = new Dictionary<FeatureType, Feature> { { FeatureType.Water, new Feature(water) } };
		}

		public Feature GetFeature(FeatureType type)
		{
			return _features[type];
		}
	}
}
