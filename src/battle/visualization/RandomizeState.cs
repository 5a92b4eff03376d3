/*
 * On each entry into the owning animator state, picks one state by weight and cross-fades to it
 * over 0.1 seconds. Awake turns the weights into cumulative keys once. On first entry a seeded
 * System.Random is built from the Animator's battleID and the unit or fill fighter it drives, so
 * the same inputs repeat the same picks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using drataVio.models;
using UnityEngine;
using UnityEngine.Assertions;

namespace battle.visualization
{
    public class RandomizeState : StateMachineBehaviour
	{
		private readonly Dictionary<int, WeightedState> _states = new Dictionary<int, WeightedState>();
		public WeightedState[] states;
		
		private int _maxWeight;
		private int _battleID;
		private System.Random _random;

		private static int FF_COUNTER;

		/// <summary>
		/// Keys are running totals: weights [2, 3, 5] give keys 2, 5, 10 and a _maxWeight of 10. A
		/// zero weight repeats the previous key, which Dictionary.Add rejects with an exception.
		/// </summary>
		private void Awake()
		{
			foreach (var weightedState in states)
			{
				_maxWeight += weightedState.weight;
				_states.Add(_maxWeight, weightedState);
			}
		}

		public override void OnStateEnter(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
		{
			if (_random == null)
			{
				MaybePrepareRng(animator);
			}
			
			var weightedState = GetRandomWeightedState();
			if (weightedState.layerIndex < 0)
			{
				animator.CrossFade(weightedState.stateName, 0.1f);
			}
			else
			{
				animator.CrossFade(weightedState.stateName, 0.1f, weightedState.layerIndex);
			}
		}

		private void MaybePrepareRng(Animator anim)
		{
			var battleId = anim.GetInteger("battleID");
			if (_random != null && _battleID == battleId)
			{
				return;
			}

			_battleID = battleId;

			int seed;

			var unitController = anim.GetComponent<UnitController>();
			if (unitController)
			{
				if (unitController.model == null)
				{
					// prefab idle positions
					_random = new System.Random(UnityEngine.Random.Range(0, 100000000));
					return;
				}
				
				// e.g. battleID 7, party value 1 and type value 3 give the seed 713.
				seed = battleId * 100;
				seed += (int) unitController.model.partyType * 10;
				seed += Models.con.units[unitController.model.type].GetTypeValue();
			}
			else
			{
				scene.FillFighterGenerator fillFighterGenerator = anim.GetComponent<scene.FillFighterGenerator>();
				if (fillFighterGenerator)
				{
					// $FF
					seed = battleId * 10000;
					// Each fill-fighter generator seeded here takes the next FF_COUNTER value, so
					// seeds depend on the order in which generators first enter the state since
					// the last ResetCounter.
					seed += (int) fillFighterGenerator.Type * 1000;
					seed += FF_COUNTER++;
				}
				else
				{
					// safety net for states outside of the classes above
					seed = UnityEngine.Random.Range(1, 100000000);
				}
			}
			
			_random = new System.Random(seed);
		}

		private WeightedState GetRandomWeightedState()
		{
			var weight = _random.Next(_maxWeight);
			// A draw from 0 to 9 picks the first key above it; e.g. 4 selects the entry keyed 5.
			// This relies on the entries being enumerated in insertion order.
			return _states.First(x => weight < x.Key).Value;
		}

		public static void ResetCounter()
		{
			FF_COUNTER = 1;
		}
		
		[Serializable]
		public struct WeightedState
		{
			public string stateName;
			public int layerIndex;
			public int weight;

			public static readonly WeightedState DEFAULT = new WeightedState
			{
				stateName = string.Empty,
				weight = 1,
				layerIndex = -1
			};
		}
	}
}
